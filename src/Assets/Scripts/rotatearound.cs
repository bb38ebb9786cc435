using UnityEngine;

public class rotatearound : MonoBehaviour
{
    public GameObject torot;
    public float speed;
    [Range(0, 2)] public int rotax;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // rotax picks the orbit axis: 0 forward, 1 right, 2 down. speed is degrees per second
        // around torot's position.
        if (rotax == 0)
        {
            transform.RotateAround(torot.transform.position, Vector3.forward, speed * Time.deltaTime);
        }
        else if (rotax == 1)
        {
            transform.RotateAround(torot.transform.position, Vector3.right, speed * Time.deltaTime);
        }
        else if (rotax == 2)
        {
            transform.RotateAround(torot.transform.position, Vector3.down, speed * Time.deltaTime);
        }
    }
}
