using UnityEngine;

public class targetpractice : MonoBehaviour
{
    public Vector3 Spawn;
    public int ragne;
    public GameObject Targets;
    public lmao lul;

    // Start is called before the first frame update
    void Start()
    {
        Spawn = new Vector3(Random.Range(-ragne, ragne),Random.Range(-2, 2), Random.Range(-ragne, ragne));
        transform.position = Spawn;
    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnTriggerEnter(Collider other) {
        if (lul.timing) { 
            Spawn = new Vector3(Random.Range(-ragne, ragne), Random.Range(-2, 2), Random.Range(-ragne, ragne));
            transform.position = Spawn;
            lul.boxhit += 1;
        }
    }
}
