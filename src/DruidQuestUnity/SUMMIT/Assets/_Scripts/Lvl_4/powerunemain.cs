/*
 * Runs the power-rune puzzle. Every 2 seconds Pickone moves the highlight to a random rune not yet
 * hit, and each hit reported through UpdateScore raises numhit on all clients. At five hits the
 * rotation stops, one team's avatars get doubledamage, and Lightitup plays every rune's
 * blingbling. After 60 seconds DoubleADTimer clears the bonus and restarts the rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
public class powerunemain : MonoBehaviour
{
    public GameObject[] powerunes = new GameObject[5];
    public GameObject[] doubleTeam = new GameObject[5];
    [SerializeField]
    int numhit;
    [SerializeField]
    bool fronback;
    PhotonView PV;
    int selectedrune;


    void Start()
    {
        numhit = 0;
        PV = GetComponent<PhotonView>();
        // Integer Random.Range excludes the top, so this first pick is rune 0 to 3; later picks in
        // Pickone use 0 to 4.
        selectedrune = Random.Range(0, 4);
        InvokeRepeating("Pickone", 0f, 2f);
    }

    // Update is called once per frame
    void Update()
    {
       if (Input.GetKey(KeyCode.N)) {
            numhit = 5;
        }
        if (numhit >= 5)
        {
            CancelInvoke("Pickone");
            Debug.Log("Nice");
            // doubleTeam is replaced by every Avatar-tagged object, and DoubleADTimer later walks
            // this list to clear the bonus.
            doubleTeam = GameObject.FindGameObjectsWithTag("Avatar");
            Debug.Log(doubleTeam.Length);
            for (int i = 0; i < doubleTeam.Length; i++)
            {
                if (doubleTeam[i].GetComponent<AvatarCom>() != null)
                {
                    Debug.Log("This be a player ni-");
                    // fronback chooses the rewarded team: true favours Team 0, false Team 1.
                    if (fronback && doubleTeam[i].GetComponent<AvatarCom>().Team == 0)
                    {
                        doubleTeam[i].GetComponent<AvatarCom>().doubledamage = true;
                        Debug.Log("Are we even getting to ehre");
                        Debug.Log(doubleTeam[i].GetComponent<AvatarCom>().Team);
                    }
                    else if (!fronback && doubleTeam[i].GetComponent<AvatarCom>().Team == 1)
                    {
                        doubleTeam[i].GetComponent<AvatarCom>().doubledamage = true;
                        Debug.Log(doubleTeam[i].GetComponent<AvatarCom>().Team);
                    }
                }
            }
            // Update runs on every client, and Updas raises numhit on all of them. The counter is
            // reset here so the reward is not handed out again on the next frame.
            PV.RPC("Lightitup", RpcTarget.All);
            numhit = 0;
        }
    }
    //wrapper
    public void UpdateScore() { 
        PV.RPC("Updas", RpcTarget.All);
    }
    [PunRPC]
    public void Updas() {
        numhit += 1;
    }
    public int howmanyhit() {
        return numhit;
    }
    [PunRPC]
    public void Lightitup() {
        foreach (GameObject rune in powerunes) {
            rune.GetComponent<powerune>().StartCoroutine("blingbling");
        }
        StartCoroutine("DoubleADTimer");
    }

    IEnumerator DoubleADTimer() {
        yield return new WaitForSeconds(60f);
        for (int i = 0; i < doubleTeam.Length; i++)
        {
            doubleTeam[i].GetComponent<AvatarCom>().doubledamage = false;
        }
        Debug.Log("Ad revereted");
        InvokeRepeating("Pickone", 3f, 2f); // once every rune's blingbling has set it free again
        StopCoroutine("DoubleADTimer");
    }
    
    public void Pickone() {
        // The previous rune, if not hit, is passed 0 before a new one is passed 1.
        if (powerunes[selectedrune].GetComponent<powerune>().Returnhit() == false) {
            powerunes[selectedrune].GetComponent<powerune>().Pickone(0);
        }
        string a = "";
        foreach (GameObject rune in powerunes) {
            a += " " + rune.GetComponent<powerune>().Returnhit().ToString();
        }
        // Rerolls until a rune whose Returnhit is false turns up.
        do {
            selectedrune = Random.Range(0, 5);
        } while (powerunes[selectedrune].GetComponent<powerune>().Returnhit() == true);
        powerunes[selectedrune].GetComponent<powerune>().Pickone(1);
    }
}
