/*
 * Drives a player camera from mouse yaw and pitch in LateUpdate. For the owning player it either
 * follows the target at an offset, or, when detached, only aims PlayerView while the object's own
 * yaw is kept. With icon set it looks straight down from height 12 over the target, and the view
 * references are cleared at Start. Right mouse cycles ZoomView through three zoom levels and back
 * to off. youdedson freezes aiming for five seconds, then restores HP to 200 and clears the death
 * flag on AvatarCom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class camerafollow : MonoBehaviour
{

    public Transform target;
    public Vector3 offset;
    public float smoothsp = 0.8f;
    public float speedH = 2f;
    public float speedv = 2f;
    float yaw;
    float pitch;
    public bool icon;
    bool ded;
    PhotonView PV;
    public Camera PlayerView;
    public Camera ZoomView;
    int scopes;
    public bool detached;

    [SerializeField]
    private GameObject Scope;

    float sety;


    // Start is called before the first frame update
    void Start()
    {
        PV = GetComponent<PhotonView>();
        detached = false;
        if (icon)
        {
            PlayerView = null;
            Scope = null;
            ZoomView = null;
        }
        if (Playerinfo.PI.role == 3 && !icon)
        {
            // Runs once at start and raises the view 0.2 units for role 3; PlayerView must be
            // assigned whenever icon is false.
            PlayerView.transform.position = PlayerView.transform.position + new Vector3(0, 0.2f, 0);
        }
        if (Scope != null)
        {
            Scope.SetActive(false);
        }

    }

    private void Update()
    {
        if (ZoomView != null)
        {
            if (Input.GetMouseButtonDown(1))
            {
                // scopes holds the next step: clicks give 15, 10, then 7.5 degrees, then hide the
                // overlay, so after four clicks scopes is back at 0 and the field of view is left
                // at 7.5.
                switch (scopes)
                {
                    case 0:
                        ZoomView.fieldOfView = 15f;
                        Scope.SetActive(true);
                        scopes++;
                        break;
                    case 1:
                        ZoomView.fieldOfView = 10f;
                        scopes++;
                        break;
                    case 2:
                        ZoomView.fieldOfView = 7.5f;
                        scopes++;
                        break;
                    case 3:
                        Scope.SetActive(false);
                        scopes = 0;
                        break;
                }
            }
        }
    }

    private void LateUpdate()
    {

        // Objects without a PhotonView follow the mouse with no ownership check.
        if (PV == null)
        {
            yaw += speedH * Input.GetAxis("Mouse X");
            pitch -= speedv * Input.GetAxis("Mouse Y");
            transform.position = target.position + offset;
            transform.eulerAngles = new Vector3(pitch, yaw, 0);
        }
        else
        {
            if (PV.IsMine)
            {
                yaw += speedH * Input.GetAxis("Mouse X");
                pitch -= speedv * Input.GetAxis("Mouse Y");
                if (icon)
                {
                    transform.position = new Vector3(target.position.x, 12, target.position.z);
                    transform.eulerAngles = new Vector3(90, 0, 0);
                }
                else
                {
                    if (!ded)
                    {
                        if (detached) // if true
                        {
                            // pitch accumulates unclamped, so after dragging to -60 the view sits
                            // at -45 and the mouse must travel 15 back before it moves.
                            PlayerView.transform.eulerAngles = new Vector3(Mathf.Clamp(pitch, -45, 45), transform.eulerAngles.y, 0);
                            Debug.Log(sety);
                        }
                        else
                        {
                            transform.position = target.position + offset;
                            transform.eulerAngles = new Vector3(Mathf.Clamp(pitch, -45, 45), yaw, 0);
                        }
                    }

                }
            }
        }
    }

    public void youdedson()
    {
        ded = true;
        // ded blocks the non-icon branch of LateUpdate, so the camera stops following until
        // DeathTimer clears it.
        StartCoroutine(DeathTimer());
    }


    IEnumerator DeathTimer()
    {
        yield return new WaitForSeconds(5);
        ded = false;
        GetComponent<AvatarSetup>().HP = 200;
        GetComponent<AvatarCom>().ded = false;
    }
}
