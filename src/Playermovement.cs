/*
 * Moves the locally owned avatar with a CharacterController. On the ground, keyboard axes set the
 * direction; gravity builds up while airborne, and Left Shift doubles speed. Collisions record the
 * horizontal part of the surface normal, which is added when moving diagonally. When youdeadson
 * marks the avatar dead, input stops and a five-second countdown runs on AvatarCom's text before
 * health is restored to AvatarSetup's maxHP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class Playermovement : MonoBehaviour
{

    private PhotonView PV;
    private CharacterController CC;
    private AvatarSetup AS;
    public float rotatespeed;
    private bool ded;
    private bool is_Timing;
    public float movespeed;
    private Vector3 SlopeAngle;
    public bool detached;
    public float jumpSpeed = 8.0F;
    public float gravity = 17.0F;
    [SerializeField]
    private Vector3 moveDirection = Vector3.zero;
    // Start is called before the first frame update
    void Start()
    {
        PV = GetComponent<PhotonView>();
        CC = GetComponent<CharacterController>();
        AS = GetComponent<AvatarSetup>();
        detached = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Only the owning client reads input and moves this avatar.
        if (!PV.IsMine)
        {
            return;
        }
        if (!ded)
        {
            if (detached == true)
            {
                return;
            }
            // Gravity builds up only while airborne, because the grounded branch replaces
            // moveDirection each frame; at gravity 17, one airborne second adds 17 to the downward
            // component before speed scaling.
            moveDirection.y -= gravity * Time.deltaTime;

            if (CC.isGrounded)
            {
                float h = Input.GetAxis("Horizontal");
                float m = Input.GetAxis("Vertical");

                moveDirection = h * transform.right + m * transform.forward;

                // Diagonal input adds the flattened normal of the last surface hit.
                if(Input.GetAxis("Horizontal") != 0 && Input.GetAxis("Vertical") != 0)
                {
                    moveDirection = moveDirection + SlopeAngle;
                }
                // Replaces the accumulated fall with a small constant downward push while
                // grounded.
                moveDirection.y = -1.0f;
                
            }
            if (Input.GetKey(KeyCode.LeftShift))
            {
                movespeed = 4f;
            }
            else
            {
                movespeed = 2f;
            }

            // movespeed scales the whole vector, vertical part included, so holding Shift also
            // doubles falling speed.
            CC.Move(moveDirection * Time.deltaTime * movespeed);

        }
        else
        {
            // Started every frame while dead; the is_Timing guard makes every later start exit at
            // once, so only one countdown runs.
            StartCoroutine(DeathTimer());
        }

    }

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Zeroing y keeps only the horizontal direction away from the surface.
        SlopeAngle = hit.normal;
        SlopeAngle.y = 0;
        Debug.DrawRay(hit.point, SlopeAngle, Color.red);
        Debug.DrawRay(hit.point, hit.normal, Color.blue);
    }

    private void move()
    {
      
    }

    private void rotate()
    {
        
    }

    public void youdeadson(bool isdead)
    {
        ded = isdead;
    }

    /// <summary>
    /// Five one-second waits. After each of the first four, the text counts down from 4 to 1; after
    /// the fifth, ded clears, health resets, the text empties and movement resumes.
    /// </summary>
    public IEnumerator DeathTimer()
    {
        if (is_Timing == false)
        {
            is_Timing = true;
            Debug.Log("You're dead, just give it a moment");
            yield return new WaitForSeconds(1);
            GetComponent<AvatarCom>().Gametext.text = "0 Health, wait for 4 seconds";
            
            yield return new WaitForSeconds(1);
            GetComponent<AvatarCom>().Gametext.text = "0 Health, wait for 3 seconds";
       
            yield return new WaitForSeconds(1);
            GetComponent<AvatarCom>().Gametext.text = "0 Health, wait for 2 seconds";
            
            yield return new WaitForSeconds(1);
            GetComponent<AvatarCom>().Gametext.text = "0 Health, wait for 1 second";
         
            yield return new WaitForSeconds(1);
            ded = false;
            

            Debug.Log(ded);
            GetComponent<AvatarCom>().currentHealth = GetComponent<AvatarSetup>().maxHP;
            GetComponent<AvatarCom>().Gametext.text = "";
            is_Timing = false;
        }

    }
}
