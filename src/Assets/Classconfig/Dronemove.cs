using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;


public class Dronemove : MonoBehaviour
{
    public float movespeed = 1f;
    public float jumpSpeed = 8f;
    public float gravity = 30f;
    /// <summary>
    /// Looked up in Start from the same GameObject; Update reads PV and moves through CC, so both
    /// must be present before the first frame.
    /// </summary>
    PhotonView PV;
    CharacterController CC;
    AvatarSetup AS;
    public float rotatespeed;
    Vector3 moveDirection = Vector3.zero;
    private void Start()
    {
        PV = GetComponent<PhotonView>();
        CC = GetComponent<CharacterController>();
        AS = GetComponent<AvatarSetup>();

        if (Playerinfo.PI.role == 0)
        {
            Debug.Log("Yo this dude doesn't need gravity");
        }
    }
    private void Update()
    {
        // Only the owning client reads keys for this drone, and only while ded is false.
        if (PV.IsMine && !ded)
        {
            if (!ded && PV.IsMine)
            {
                CC.Move(moveDirection * Time.deltaTime);
                // Each held key makes its own Move call scaled by deltaTime, so W and D together
                // give about 1.41 times straight speed; at movespeed 1 and 60 fps each key adds
                // about 0.0167 units per frame.
                if (Input.GetKey(KeyCode.W))
                {
                    CC.Move(transform.forward * Time.deltaTime * movespeed);
                }
                if (Input.GetKey(KeyCode.A))
                {
                    CC.Move(-transform.right * Time.deltaTime * movespeed);
                }
                if (Input.GetKey(KeyCode.S))
                {
                    CC.Move(-transform.forward * Time.deltaTime * movespeed);
                }
                if (Input.GetKey(KeyCode.D))
                {
                    CC.Move(transform.right * Time.deltaTime * movespeed);
                }
                if (Input.GetKey(KeyCode.Q))
                {
                    CC.Move(transform.up * Time.deltaTime * movespeed);
                }
                if (Input.GetKey(KeyCode.E))
                {
                    CC.Move(-transform.up * Time.deltaTime * movespeed);
                }
            }
            else
            {
                float curlook = transform.eulerAngles.y;
                transform.rotation = Quaternion.Euler(30f, curlook, 0);
            }
        }
    }
    void move()
    {
    }
    /// <summary>
    /// Blocks input in Update; youdeadson sets it either way, and DeathTimer clears it.
    /// </summary>
    bool ded;
    public void youdeadson(bool isdead)
    {
        ded = isdead;
    }
    /// <summary>
    /// Must run through StartCoroutine; it waits five seconds of scaled game time, then clears ded
    /// so movement resumes.
    /// </summary>
    public IEnumerator DeathTimer()
    {
        Debug.Log("You're dead, just give it a moment");
        yield return new WaitForSeconds(5);
        ded = false;
        Debug.Log(ded);
    }
    public Transform deadlookat;
}
