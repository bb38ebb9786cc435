/*
 * Per-player network object that asks the master client for a team, then spawns this client's own
 * networked avatar at a spawn point chosen by team and role. On Start the owning client sends
 * RPC_Team to the master. The master takes the current team from gamesetup.GS, flips it for the
 * next player, and broadcasts it with a buffered RPC. Update waits until myTeam is non-zero and no
 * avatar exists. It then picks the prefab and spawn transform from the gamesetup.GS arrays, using
 * the role held in Playerinfo.PI.
 */
using System.IO;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class PhotonPlayer : MonoBehaviour
{
    public PhotonView PV;
    public GameObject myAvatar;
    /// <summary>
    /// Stays 0 until an RPC assigns a team, and Update spawns nothing while it is 0.
    /// </summary>
    public int myTeam;
    // Start is called before the first frame update
    void Start()
    {
        PV = GetComponent<PhotonView>();

        // Only the owning client asks, so each player requests a team once rather than once per
        // copy of this object on every client.
        if (PV.IsMine)
        {
            PV.RPC("RPC_Team", RpcTarget.MasterClient);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame; the null test stops a second spawn once one exists, and the team
        // test waits for the master's reply.
        if (myAvatar == null && myTeam != 0)
        {
            // Role 7 spawns a spectator at SPP[0] whatever the team.
            if(Playerinfo.PI.role == 7 && PV.IsMine)
            {
                myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "Spectator"), gamesetup.GS.SPP[0].position, gamesetup.GS.SPP[0].rotation, 0);

            }
            else if (myTeam == 1)
            {
                // Team 1 spawns at otherSPP, or at missilo[0] for role 6; any other role uses
                // otherSPP[0] turned 180 degrees about the vertical axis.
                if (PV.IsMine)
                {
                    if (Playerinfo.PI.role == 0)
                    {
                        myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.otherSPP[0].position, gamesetup.GS.otherSPP[0].rotation, 0);

                    }
                    else if (Playerinfo.PI.role == 2)
                    {
                        myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.otherSPP[1].position, gamesetup.GS.otherSPP[1].rotation, 0);

                    }
                    else if (Playerinfo.PI.role == 6)
                    {
                        myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.missilo[0].position, gamesetup.GS.missilo[0].rotation, 0);
                    }
                    else
                    {
                        myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.otherSPP[0].position, gamesetup.GS.otherSPP[0].rotation * Quaternion.Euler(0, 180, 0), 0);
                        Debug.Log("This is my spawnpoint right?");
                    }
                }
            }
            else
            {
                // Any team other than 1 uses SPP, or missilo[1] for role 6; the fallback uses a
                // fixed 180-degree yaw instead of the spawn point's rotation.
                if (PV.IsMine)
                {
                    if (Playerinfo.PI.role == 0)
                    {
                        myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.SPP[0].position, gamesetup.GS.SPP[0].rotation, 0);

                    }
                    else if (Playerinfo.PI.role == 2)
                    {
                        myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.SPP[1].position, gamesetup.GS.SPP[1].rotation, 0);

                    }
                    else if (Playerinfo.PI.role == 6)
                    {
                        myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.missilo[1].position, gamesetup.GS.missilo[1].rotation, 0);
                    }
                    else
                    {
                        myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.SPP[0].position, Quaternion.Euler(0f,180f,0f), 0);

                    }
                }
            }
    
        }
    }

    [PunRPC]
    private void RPC_Team()
    {
        // Runs on the master client. It reads the shared counter, then UTeam advances it so the
        // next request gets the other team. The value goes to all other clients buffered, so
        // players who join later still receive it.
        myTeam = gamesetup.GS.teamnum;
        gamesetup.GS.UTeam();
        PV.RPC("RPC_Sendteam", RpcTarget.OthersBuffered, myTeam);
    }

    [PunRPC]
    private void RPC_Sendteam(int steam)
    {
        myTeam = steam;
    }
}
