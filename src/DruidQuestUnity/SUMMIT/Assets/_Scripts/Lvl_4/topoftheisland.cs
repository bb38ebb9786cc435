/*
 * Ammo station: role 4 avatars get a prompt on entry. Pressing U inside starts GiveBullets, which
 * adds 8 stock ammo every 3 seconds until the avatar leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class topoftheisland : MonoBehaviour
{
    bool Started;
    void OnTriggerEnter(Collider other) {
        if (other.GetComponent<AvatarCom>() == null) {
            Debug.Log("Hello?");
            return;
        }
        if (other.GetComponent<AvatarCom>().myrole() == 4)
        {
            other.GetComponent<AvatarCom>().Gametext.text = "\n Press U to get large bullets.";
        }
        Started = false;
    }

    //uses stay bc of inputs.
    void OnTriggerStay(Collider other) {
        if (Input.GetKeyDown(KeyCode.U) && other.GetComponent<AvatarCom>() != null) {
            // StartCoroutine runs GiveBullets up to its first yield before Started is set, so its
            // check still sees false.
            StartCoroutine("GiveBullets", other);
            other.GetComponent<AvatarCom>().Gametext.text = "Leave the area to stop getting bullets";
            Started = true;
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.tag != "bullets")
        {
            if (other.GetComponent<AvatarCom>() != null)
            {
                other.GetComponent<AvatarCom>().runicTimer.text = "";
                other.GetComponent<AvatarCom>().Gametext.text = "";
            }
        }
        // Stopping by name ends every GiveBullets started on this behaviour, including those begun
        // by other colliders or by repeated U presses.
        StopCoroutine("GiveBullets");
        Started = false;
    }

    IEnumerator GiveBullets(Collider other) {
        if (Started == false) { 
            Started = false;
            while (true)
            {
                yield return new WaitForSeconds(3f);
                // 30 seconds inside give 10 ticks, which is 80 ammo.
                other.GetComponent<AvatarCom>().stockAmmo(8);
        }
        }
    }
}
