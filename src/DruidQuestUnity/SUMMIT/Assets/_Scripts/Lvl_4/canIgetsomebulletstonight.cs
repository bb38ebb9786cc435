/*
 * Lets the owning player, while touching an avatar, press U to spawn a short-lived networked
 * "Cube" at this object's position. The trigger callbacks keep the NearPlayer flag and the prompt
 * on the parent avatar's text in step.
 */
using UnityEngine;
using Photon.Pun;
public class canIgetsomebulletstonight : MonoBehaviour
{
    PhotonView PV;
    GameObject TransferCube;
    bool NearPlayer;
    void Start() {
        PV = GetComponent<PhotonView>();
        // Only the owner's copy keeps this component, so key presses are read on one client only.
        if (!PV.IsMine) {
            Destroy(this);
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.U) && NearPlayer) {
            TransferCube = PhotonNetwork.Instantiate("Cube", transform.position, transform.rotation);
            Destroy(TransferCube,0.3f);

        }
    }
    void OnTriggerEnter(Collider other) {
        if(other.tag == "Avatar") {
            GetComponentInParent<AvatarCom>().Gametext.text = "Pres U to give bullets";
            NearPlayer = true;
        }
    }
    void OnTriggerStay(Collider other) {
        
    }
    /// <summary>
    /// Unlike entry, exit checks no tag, so any collider leaving clears the prompt and the flag.
    /// </summary>
    void OnTriggerExit(Collider other) {
        GetComponentInParent<AvatarCom>().Gametext.text = "";
        NearPlayer = false;
    }
    [PunRPC]
    public void transfer(Collider other) {
        if(other.gameObject.GetComponent<AvatarCom>() != null) {
            other.gameObject.GetComponent<AvatarCom>().giveAmmo(23);
        }
    }
}
