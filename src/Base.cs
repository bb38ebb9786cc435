/*
 * Tracks health for a base or a station and sends each change to the other clients by RPC. A base
 * starts invulnerable and becomes damageable only once its linked station drops to 1 or less. When
 * a non-station base reaches 0, the game over text goes to every Avatar.
 */
using UnityEngine;
using Photon.Pun;

public class Base : MonoBehaviour
{

    public int basehealth;
    bool Isgameover;
    [SerializeField]
    bool Invuln;
    PhotonView PV;
    [SerializeField]
    bool IStation;
    [SerializeField]
    Base myBase;
    GameObject[] allPlayers = new GameObject[10];
    void Start()
    {
        basehealth = 5000;
        if (IStation)
        {
            basehealth = 2000;
        }
        PV = GetComponent<PhotonView>();
        Invuln = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (basehealth <= 1 && IStation)
        {
            myBase.makeInvuln(false);
        }
        // Isgameover keeps GameOver from running again on later frames.
        if (basehealth <= 0)
        {
            if (!Isgameover && !IStation)
            {
                GameOver();
            }

        }

    }

    public void TakeDamage(float AD)
    {
        // Stations always take damage; a non-station base takes it only once made vulnerable. A
        // station at 2000 falls in 200 hits of 10.
        if (!Invuln && !IStation || IStation)
        {
            Debug.Log("oof");
            basehealth = basehealth - (int)AD;
            PV.RPC("telleveryone", RpcTarget.Others, basehealth);

        }

    }
    [PunRPC]
    void GameOver()
    {
        Debug.Log("Well done, it's dead now. Just like my GPA dream");
        Isgameover = true;
        allPlayers = GameObject.FindGameObjectsWithTag("Avatar");
        Debug.Log(allPlayers[0].GetComponent<AvatarCom>().runicTimer.text);
        for (int i = 0; i < allPlayers.Length; i++)
        {
            allPlayers[i].GetComponent<AvatarCom>().Gametext.text = "Game over.";
        }
    }

    [PunRPC]
    void telleveryone(int ad)
    {
        basehealth = ad;
    }

    public bool Istation()
    {
        return IStation;
    }

    public bool Isinvuln()
    {
        return Invuln;
    }

    public void makeInvuln(bool state)
    {
        Invuln = state;
    }
}
