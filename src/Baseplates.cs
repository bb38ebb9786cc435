/*
 * On trigger contact, damages the parent Base according to the other collider's tag and speed,
 * using its bulletinfo AD. Bigbullets hitting the plate with isBottom 2 deal triple AD, and
 * "mycan" deals a flat 1250 at speed 2 or more. Other bigbullets deal double AD and bullets single
 * AD. Every collider with a rigidbody is destroyed afterwards, whether or not it did damage.
 */
using UnityEngine;
using Photon.Pun;

public class Baseplates : MonoBehaviour
{
    Baseplates BP;
    [SerializeField]
    int isBottom;
    // Start is called before the first frame update
    void Start()
    {
        BP = GetComponent<Baseplates>();
    }

    private void OnTriggerEnter(Collider other)
    {
     
        Debug.Log("I'm getting hit, time to take damage");
        // This test comes first, so a bigbullet slower than 1 on the bottom plate deals nothing
        // instead of double; with AD 50 it deals 150 here and 100 elsewhere.
        if (isBottom == 2 && other.tag == "bigbullets" && other.attachedRigidbody != null)
        {
            if (other.attachedRigidbody.velocity.magnitude >= 1)
            {
                BP.GetComponentInParent<Base>().TakeDamage(other.GetComponent<bulletinfo>().AD * 3);
            }
        }
        else if (other.tag == "mycan" && other.attachedRigidbody != null)
        {
            if (other.attachedRigidbody.velocity.magnitude >= 2)
            {
                BP.GetComponentInParent<Base>().TakeDamage(1250f);
            }
        }
        else if (other.tag == "bigbullets" && other.attachedRigidbody != null)
        {
            if (other.attachedRigidbody.velocity.magnitude >= 0)
            {
                BP.GetComponentInParent<Base>().TakeDamage(other.GetComponent<bulletinfo>().AD * 2);
            }
        }
        else if (other.tag == "bullets" && other.attachedRigidbody != null)
        {
            if (other.attachedRigidbody.velocity.magnitude >= 0)
            {
                BP.GetComponentInParent<Base>().TakeDamage(other.GetComponent<bulletinfo>().AD);
            }
        }


        if (other.attachedRigidbody != null) Destroy(other.gameObject);
    }
}
