/*
 * Fires a missile from the "MIsil" resource on each L key press, placed at this object and aimed
 * along the camera's facing. The missile is created with plain Instantiate.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class Missiles : MonoBehaviour
{
    private GameObject Missile;
    public Camera bulletsource;
    private int bulletspeed;
    private float spread;

    // Start is called before the first frame update
    void Start()
    {
        bulletspeed = 20;
        Missile = Resources.Load("MIsil") as GameObject;
        spread = 0.02f;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            Shoot();
        }
    }

    void Shoot()
    {
        GameObject missile = Instantiate(Missile);
        missile.transform.position = this.transform.position;
        missile.transform.rotation = bulletsource.transform.rotation;
        // Adds up to ±0.02 of random jitter on each axis to the forward vector, then scales by 20,
        // giving roughly 20 units per second with slight spread.
        missile.GetComponent<Rigidbody>().velocity = (bulletsource.transform.forward + new Vector3(Random.Range(-spread, spread), Random.Range(-spread, spread), Random.Range(-spread, spread))) * bulletspeed;


    }
}
