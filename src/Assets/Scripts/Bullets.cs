/*
 * Drives player firing from a camera. Left mouse fires small rounds that drain a heat reserve
 * shown on a slider, space fires small rounds without draining it, and F fires large rounds. A
 * repeating timer refills the reserve once per second, and all three triggers share one
 * next-allowed-shot time.
 */
using UnityEngine;
using Photon.Pun;
using UnityEngine.UI;

public class Bullets : MonoBehaviour
{
    GameObject prefab;
    GameObject prefab1;
    public static int bulletheat = 10;
    public float bulletspeed;
    public float attackspeed;
    public Camera bulletsource;
    /// <summary>
    /// Holds the earliest Time.time at which the next shot may fire; with attackspeed 5, each shot
    /// pushes it 0.2 s ahead.
    /// </summary>
    private float attackrate = 0.01f;
    public lmao lul;
    public float cooldownLimit;
    public float cooldownPerSecond;
    public Slider slider;

    void Start ()
    {

        prefab = Resources.Load("17mm") as GameObject;
        prefab1 = Resources.Load("42mm") as GameObject;
        // The first refill comes 1 s after start and then repeats each second; Start then
        // overwrites the inspector values, so the reserve begins full at 240.
        InvokeRepeating("AddCooldown", 1.0f, 1.0f);
        cooldownLimit = 240f;
        cooldownPerSecond = 40f;


    }

    void Update()
    {
        setBar (cooldownLimit);
        if (lul == null)
        {
            return;
        }
        if (lul.timing){
            Cursor.lockState = CursorLockMode.Locked;
        } else if (!lul.timing){
            Cursor.lockState = CursorLockMode.None;
        }

        // From full, 24 mouse shots of 10 heat empty the reserve; the space branch is reached
        // whenever this one does not fire.
        if (Input.GetMouseButton(0) && Time.time >= attackrate && cooldownLimit > 0)
        {
            attackrate = Time.time + 1f / attackspeed;
            Shoot();
            cooldownLimit -= bulletheat;
            if (lul.timing){
                lul.totalbullets += 1f;
            }
        } 
        else if (Input.GetKey(KeyCode.Space) && Time.time >= attackrate) {
            attackrate = Time.time + 1f / attackspeed;
            Shoot();
            if (lul.timing){
                lul.totalbullets += 1f;
            }

        }

        if (Input.GetKey("f") && Time.time >= attackrate){
            attackrate = Time.time + 1f / attackspeed;
            ShootLarge();
        }

    }

    void AddCooldown()
    {
        // The refill is added before the clamp, so 230 becomes 270 and is then held at 240.
        if (cooldownLimit < 240)
        {
            cooldownLimit += cooldownPerSecond;
        }
        Debug.Log(cooldownLimit);
        cooldownLimit = Mathf.Clamp(cooldownLimit, 0, 240);
    }
    void Shoot()
    {
        GameObject bullet1 = Instantiate(prefab);
        bullet1.transform.position = transform.position + bulletsource.transform.forward;
        bullet1.GetComponent<Rigidbody>().velocity = bulletsource.transform.forward * bulletspeed;
        Destroy(bullet1, 3f);
    }

    void ShootLarge()
    {
        GameObject bullet1 = Instantiate(prefab1);
        bullet1.transform.position = transform.position + bulletsource.transform.forward;
        bullet1.GetComponent<Rigidbody>().velocity = bulletsource.transform.forward * bulletspeed;
        Destroy(bullet1, 4f);
    }

    void setBar(float num)
    {
        slider.value = num;
    }

}
