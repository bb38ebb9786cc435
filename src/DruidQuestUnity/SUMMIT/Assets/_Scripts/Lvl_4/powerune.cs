/*
 * Drives one rune in a networked rune puzzle by changing its colour through RPCs: green means it
 * can score, red means it has been hit. A bullet hitting a green rune turns it red on every
 * client, reports the score to the parent powerunemain, sets the hit flag and asks the parent to
 * light another rune. The parent lights or resets runes through Pickone and reads the flag through
 * Returnhit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
public class powerune : MonoBehaviour
{
    MeshRenderer MS;
    bool ifImhit;
    public PhotonView PV;
    public powerunemain PM;
    Material mymat;
    [SerializeField]
    int ID;
    
    // Start is called before the first frame update
    void Start()
    {
        MS = GetComponent<MeshRenderer>();
        PV = GetComponent<PhotonView>();
        PM = GetComponentInParent<powerunemain>();
        mymat = GetComponent<Renderer>().material;
    }
    void OnTriggerEnter(Collider other)
    {
        
        // Only a green rune that has not been hit can score. The colour check reads the local
        // material, so it depends on the last colour RPC applied here.
        if (other.tag == "bullets" && ifImhit == false && MS.material.color == Color.green)
        {
            // Buffered so players who join later still see the rune red.
            PV.RPC("Turnred", RpcTarget.AllBuffered); 
            PM.UpdateScore();
            ifImhit = true;
            // Another rune is lit only while the parent's howmanyhit result is below 5.
            if (GetComponentInParent<powerunemain>().howmanyhit() < 5)
            {
                GetComponentInParent<powerunemain>().Pickone();
            }
        }

    }

    [PunRPC]
    //so that we can change color afterwards.
    void TurnbacktoWhite() {
        MS.material.color = Color.white;
    }

    [PunRPC]
    //Makes thing red
    public void Turnred()
    {
        MS.material.color = Color.red;
        mymat.SetColor("_EmissionColor", Color.red);
    }

    [PunRPC]
    public void Rune_Turned_On() {
        MS.material.color = Color.green;
        mymat.SetColor("_EmissionColor", Color.green);
    }

    /// <summary>
    /// State 1 lights the rune green on all clients, and any other value resets it to white. Unlike
    /// the hit, these calls are not buffered.
    /// </summary>
    public void Pickone(int state) {
        if(state == 1) {
            PV.RPC("Rune_Turned_On", RpcTarget.All);
        }
        else {
            PV.RPC("TurnbacktoWhite", RpcTarget.All);
        }

    }
    public bool Returnhit() {
        return ifImhit;
    }
    /// <summary>
    /// Flashes red and white six times at 0.2 s steps, holds green for 60 s, then resets to white
    /// and clears the hit flag so the rune can score again.
    /// </summary>
    IEnumerator blingbling()
    {

        PV.RPC("Turnred", RpcTarget.All);
        yield return new WaitForSeconds(.2f);
        PV.RPC("TurnbacktoWhite", RpcTarget.All);
        yield return new WaitForSeconds(.2f);
        PV.RPC("Turnred", RpcTarget.All);
        yield return new WaitForSeconds(.2f);
        PV.RPC("TurnbacktoWhite", RpcTarget.All);
        yield return new WaitForSeconds(.2f);
        PV.RPC("Turnred", RpcTarget.All);
        yield return new WaitForSeconds(.2f);
        PV.RPC("TurnbacktoWhite", RpcTarget.All);
        yield return new WaitForSeconds(.2f);
        PV.RPC("Turnred", RpcTarget.All);
        yield return new WaitForSeconds(.2f);
        PV.RPC("TurnbacktoWhite", RpcTarget.All);
        yield return new WaitForSeconds(.2f);
        PV.RPC("Turnred", RpcTarget.All);
        yield return new WaitForSeconds(.2f);
        PV.RPC("TurnbacktoWhite", RpcTarget.All);
        yield return new WaitForSeconds(.2f);
        PV.RPC("Turnred", RpcTarget.All);
        yield return new WaitForSeconds(.2f);
        PV.RPC("TurnbacktoWhite", RpcTarget.All);
        yield return new WaitForSeconds(.2f);
        PV.RPC("Rune_Turned_On", RpcTarget.All);
        yield return new WaitForSeconds(60f);
        PV.RPC("TurnbacktoWhite", RpcTarget.All);
        ifImhit = false;
        StopCoroutine("blingbling");
    }
}
