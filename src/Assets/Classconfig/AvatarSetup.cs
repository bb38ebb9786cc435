/*
 * Sets each avatar's base stats. Through a buffered RPC from the owning client, it picks the
 * model, health, ammo, heat limit and movement scripts for that player's role, so every client,
 * later joiners included, builds the same avatar. Remote copies lose their camera and audio
 * listener. stopmove freezes a dead avatar's movement for AvatarCom.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;


public class AvatarSetup : MonoBehaviour
{
    PhotonView PV;
    public GameObject mychar;
    /// <summary>
    /// Role received in RPC_AddChar; AvatarCom treats 2 as immune to damage and 3 as able to toggle
    /// ammo.
    /// </summary>
    public int Charval;
    public double HP;
    public int maxHP;
    public int AD;
    public Camera cam;
    public AudioListener AL;
    Playermovement MS;
    betterrailscript MS2;
    Dronemove MS3;
    camerafollow CS;
    CharacterController CC;
    ArtilleryMode AM;
    public Slider heal;
    public Rigidbody rb;
    public GameObject EngineeringSphere;
    public int Ammo;
    /// <summary>
    /// Heat limit read by AvatarCom: overheat damage starts above this and instant damage above
    /// twice it.
    /// </summary>
    public int CooldownLimit;
    public int cooldownps;

    private void Start()
    {
        PV = GetComponent<PhotonView>();
        MS = GetComponent<Playermovement>();
        MS2 = GetComponent<betterrailscript>();
        MS3 = GetComponent<Dronemove>();
        CS = GetComponent<camerafollow>();
        rb = GetComponent<Rigidbody>();
        CC = GetComponent<CharacterController>();
        AM = GetComponent<ArtilleryMode>();
        AM.enabled = false;
        // Defaults kept unless RPC_AddChar overrides them: 100 HP, no ammo, heat limit 240.
        HP = 100;
        maxHP = 100;
        Ammo = 0;
        CooldownLimit = 240;
        cooldownps = 40;
        if (PV.IsMine)
        {
            // AllBuffered keeps the call so clients joining later also run it and build this
            // avatar's role.
            PV.RPC("RPC_AddChar", RpcTarget.AllBuffered, Playerinfo.PI.role);
        }
        else
        {
            //this is about 8 hours of my life I have y to disable to both I just cant
            Destroy(cam);
            // Each client keeps only its own avatar's camera and listener.
            Destroy(AL);
            Debug.Log("Camera and AL destory");
        }
    }
    [PunRPC]
    void RPC_AddChar(int whichr)
    {
        // Each branch spawns the role's model as a child; roles 0 and 1 spawn 0.05 higher. Role 6
        // reuses model 5 and role 7 model 6. Role 4 is the only one keeping EngineeringSphere.
        // Role 2 keeps 100 HP but gets Dronemove and 500 ammo. Other values spawn nothing.
        Charval = whichr;
        if (whichr.Equals(0))
        {
            mychar = Instantiate(Playerinfo.PI.allroles[whichr], transform.position + new Vector3(0f, 0.05f, 0f), transform.rotation, transform);
            HP = 200;
            maxHP = 200;
            Destroy(EngineeringSphere);
        }
        else if(whichr.Equals(1))
        {
            mychar = Instantiate(Playerinfo.PI.allroles[whichr], transform.position + new Vector3(0f, 0.05f, 0f), transform.rotation, transform);
            HP = 200;
            maxHP = 200;
            Destroy(EngineeringSphere);
        }
        else if(whichr.Equals(2))
        {
            Debug.Log("It's a drone niba");
            mychar = Instantiate(Playerinfo.PI.allroles[whichr], transform.position, transform.rotation, transform);
            MS.enabled = false;
            MS3.enabled = true;
            Ammo = 500;
            Destroy(EngineeringSphere);
        }
        else if(whichr.Equals(3))
        {
            Debug.Log("Hero boi");
            mychar = Instantiate(Playerinfo.PI.allroles[whichr], transform.position, transform.rotation, transform);
            HP = 300;
            maxHP = 300;
            CooldownLimit = 300;
            CC.radius = 0.9375f;
            AM.enabled = true;
            Destroy(EngineeringSphere);
        }
        else if(whichr.Equals(4))
        {
            mychar = Instantiate(Playerinfo.PI.allroles[whichr], transform.position, transform.rotation, transform);
            HP = 500;
            maxHP = 500;
            CC.radius = 1f;
        }
        else if (whichr.Equals(5)) 
        {
            mychar = Instantiate(Playerinfo.PI.allroles[whichr], transform.position, transform.rotation, transform);
            HP = 150;
            maxHP = 150;
            Destroy(EngineeringSphere);
        }
        else if(whichr.Equals(6))
        {
            mychar = Instantiate(Playerinfo.PI.allroles[5], transform.position, transform.rotation, transform);
            HP = 1000;
            maxHP = 1000;
            Ammo = 10;
            MS2.enabled = false;
            MS3.enabled = false;
            MS.enabled = false;
            Destroy(EngineeringSphere);
        }
        else if(whichr.Equals(7))
        {
            mychar = Instantiate(Playerinfo.PI.allroles[6], transform.position, transform.rotation, transform);
            MS.enabled = false;
            MS2.enabled = false;
            MS3.enabled = false;
            CS.enabled = false;
            CooldownLimit = -1;
            Destroy(EngineeringSphere);
        }
    }
    
    public void stopmove()
    {
        // Called by AvatarCom on death: tells Playermovement and the camera script the avatar died
        // and disables rail and drone movement.
        MS.youdeadson(true);
        MS2.enabled = false;
        MS3.enabled = false;
        CS.youdedson();
    }
    public int returnchar()
    {
        return Charval;
    }
}
