/*
 * Moves a networked turret back and forth along x and, while it has a target, fires paired bullets
 * on every client. Only the owning instance patrols and decides when to fire. Firing goes out as
 * two RPCs to all clients, and each RPC spawns a local bullet from its own side offset, so every
 * client builds its own copies. Trigger hits from bullets named 17mm(Clone) deal damage through
 * railspherecombat, while any other trigger reverses the direction.
 */
using UnityEngine;
using Photon.Pun;

public class betterrailscript : MonoBehaviour
{
    PhotonView PV;
    public float movespeed;
    Vector3 moveDirection = Vector3.zero;
    railspherecombat RS;
    CharacterController CC;
    bool LeftRight;

    GameObject prefab;
    float startZ;
    public float attackrate = 0.01f;
    public Transform bulletorg;
    public int bulletspeed;


    private bool HasTarget;
    // Start is called before the first frame update
    void Start()
    {
        PV = GetComponent<PhotonView>();
        CC = GetComponent<CharacterController>();
        RS = GetComponent<railspherecombat>();
        prefab = Resources.Load("17mm") as GameObject;
        bulletspeed = 30;
        startZ = transform.position.z;
    }

    // Update is called once per frame
    void Update()
    {
        if (!PV.IsMine)
        {
            return;
        }
        // Direction flips once x passes -3.3 going left or 0.5 going right, so the patrol spans
        // that range at 2 × movespeed units per second.
        if (transform.position.x < -3.3f && !LeftRight)
        {
            LeftRight = !LeftRight;
        }
        if (transform.position.x > 0.5f && LeftRight)
        {
            LeftRight = !LeftRight;
        }
        moveDirection = LeftRight ? Vector3.right * 2f : -Vector3.right*2f;
        if (RS.currentHealth > 0)
        {
            CC.Move(moveDirection * Time.deltaTime * movespeed);
        }
        // Targeting is set from outside through Shoot(bool); firing waits on it and on health
        // above zero, and each volley resets the timer 0.15 s ahead.
        if (Time.time >= attackrate && HasTarget && RS.currentHealth > 0)
        {
            attackrate = Time.time + 0.15f;
            PV.RPC("Networkshoot", RpcTarget.All);
            PV.RPC("Networkshoot2", RpcTarget.All);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "17mm(Clone)")
        {
            Debug.Log("of");
            if (GetComponent<railspherecombat>() !=null)
            {
                GetComponent<railspherecombat>().TakeDamage(other.GetComponent<bulletinfo>().AD);
            }

        }
        else
        {
            LeftRight = !LeftRight;
        }
    }

    public void Shoot(bool yesno)
    {
        HasTarget = yesno;
    }

    [PunRPC]
    public void Networkshoot()
    {
        GameObject bullet1 = Instantiate(prefab);
        // The offset (0.2, 0.1, 0.43) is rotated into world space by bulletorg, placing this
        // bullet to the right, slightly above and ahead; Networkshoot2 mirrors x.
        bullet1.transform.position = transform.position + bulletorg.TransformDirection(new Vector3(0.2f,0.1f,0.43f));
        bullet1.GetComponent<Rigidbody>().velocity = bulletorg.TransformDirection(Vector3.forward) * bulletspeed;
        bullet1.GetComponent<bulletinfo>().AD = 10;
        bullet1.tag = "railspherebullets";
        bullet1.GetComponent<bulletinfo>().RS = GetComponent<railspherecombat>();
        Destroy(bullet1, 3f);
    }
    [PunRPC]
    public void Networkshoot2()
    {
        GameObject bullet1 = Instantiate(prefab);
        bullet1.transform.position = transform.position + bulletorg.TransformDirection(new Vector3(-0.2f, 0.1f, 0.43f));
        bullet1.GetComponent<Rigidbody>().velocity = bulletorg.TransformDirection(Vector3.forward) * bulletspeed;
        bullet1.GetComponent<bulletinfo>().AD = 10;
        bullet1.tag = "railspherebullets";
        bullet1.GetComponent<bulletinfo>().RS = GetComponent<railspherecombat>();
        Destroy(bullet1, 3f);
    }
}
