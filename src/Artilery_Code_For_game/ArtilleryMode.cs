/*
 * Lets the local player in role 3 press G to toggle a detached aiming mode, flipping the same flag
 * here, on Playermovement and on camerafollow at once. While detached, the vertical and horizontal
 * axes turn this object directly. On reattaching, the object takes the camera's world rotation and
 * the camera's local rotation is zeroed, so the view stays where it was aimed.
 */
using UnityEngine;
using Photon.Pun;

public class ArtilleryMode : MonoBehaviour
{
    public bool detached;
    PhotonView PV;
    double rotspeed;
    public Playermovement PM;
    public camerafollow CS;
    public bool inZone;

    // Start is called before the first frame update
    void Start()
    {
        PV = GetComponent<PhotonView>();
        PM = GetComponent<Playermovement>();
        CS = GetComponent<camerafollow>();
        rotspeed = 0.1f;
        inZone = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (PV.IsMine && Input.GetKeyDown(KeyCode.G) && Playerinfo.PI.role == 3 && PM != null)
        {
            // Each flag is inverted rather than set, so the three stay in step only while they
            // start out equal.
            detached = !detached;
            PM.detached = !PM.detached;
            CS.detached = !CS.detached;
            if (detached == false)
            {
                transform.eulerAngles = GetComponent<camerafollow>().PlayerView.transform.eulerAngles;
                GetComponent<camerafollow>().PlayerView.transform.localEulerAngles = Vector3.zero;
            }
        }
        if (detached)
        {
            // A full axis input of 1 turns 0.1 degrees per frame, with no deltaTime scaling.
            transform.eulerAngles += new Vector3(-(Input.GetAxis("Vertical") * (float)rotspeed), Input.GetAxis("Horizontal")*(float)rotspeed, 0);
        }

    }

}
