/*
 * Only on the master client, logs a message when a collider carrying a PhotonView enters this
 * trigger.
 */
using UnityEngine;
using Photon.Pun;

public class ontriggerenter : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (!PhotonNetwork.IsMasterClient)
        {
            return;
        }
        if (other.GetComponent<PhotonView>() != null)
        {
            Debug.Log("Yeet");
        }
    }
}
