/*
 * Healing zone: each avatar that enters gets its own coroutine adding 5% of maxHP every half
 * second until full. The coroutines are kept in a dictionary so re-entry restarts the heal and
 * exit stops it. While inside, characters 1 and 5 can press O to receive 500 stock ammo after 5
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class regen : MonoBehaviour
{
    /// <summary>
    /// One flag shared by all colliders and reset whenever any avatar enters, so O works once
    /// between entries.
    /// </summary>
    private bool filled;
    private Dictionary<Collider, Coroutine> healing = new Dictionary<Collider, Coroutine>();
    void OnTriggerEnter(Collider other) {
        if(other.tag == "Avatar") {
            Debug.Log(other.tag);
            Coroutine running;
            // Stops a heal still running from an earlier entry, so one collider never has two.
            if (healing.TryGetValue(other, out running) && running != null) {
                StopCoroutine(running);
            }
            healing[other] = StartCoroutine(Healwait(other));
            filled = false;
        }
    }

    void OnTriggerExit(Collider other) {
        Coroutine running;
        if (healing.TryGetValue(other, out running)) {
            if (running != null) {
                StopCoroutine(running);
            }
            healing.Remove(other);
        }

        if (other.GetComponent<AvatarCom>() != null) {
            other.GetComponent<AvatarCom>().closetoregen(false);
        }
    }
    void OnTriggerStay(Collider other) {
        
       if(other.GetComponent<AvatarSetup>() == null) {
            return;
        }
        other.GetComponent<AvatarCom>().closetoregen(true);
        //1 corresponds with hollow
        if (other.GetComponent<AvatarSetup>().returnchar() == 1 || other.GetComponent<AvatarSetup>().returnchar() == 5) {
            if (Input.GetKeyDown(KeyCode.O) && filled == false)
            {
                StartCoroutine(StockWait(other));
                filled = true;
            }
        }
        
    }

    IEnumerator Healwait(Collider other) {
        while (other.GetComponent<AvatarCom>().currentHealth < other.GetComponent<AvatarSetup>().maxHP)
        {
            // With maxHP 200 each tick adds 10, which is 20 a second; the loop ends once health
            // reaches maxHP.
            double healHealth = other.GetComponent<AvatarSetup>().maxHP * 0.05f;
            other.GetComponent<AvatarCom>().currentHealth += healHealth;
            yield return new WaitForSeconds(.5f);
        }
    }
    IEnumerator StockWait(Collider other) {
        yield return new WaitForSeconds(5f);
        other.GetComponent<AvatarCom>().stockAmmo(500);
        Debug.Log("Done");
    }
}
