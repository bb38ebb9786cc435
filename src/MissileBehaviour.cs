using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissileBehaviour : MonoBehaviour
{

    Rigidbody RB;
    GameObject me;
    // Start is called before the first frame update
    void Start()
    {
        RB = GetComponent<Rigidbody>();
        me = gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation = Quaternion.LookRotation(RB.velocity);
    }

    private void OnCollisionEnter(Collision collision)
    {
        StartCoroutine("yeet");
        Destroy(me);
    }

    IEnumerator yeet()
    {
        yield return new WaitForSeconds(0.2f);
    }
}
