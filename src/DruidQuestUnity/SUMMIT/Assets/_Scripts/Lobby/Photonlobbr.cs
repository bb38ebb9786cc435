/*
 * Drives Photon matchmaking for the lobby. It connects on start and enables the start button once
 * the master server answers. A click then tries to join any random room. A failed join and a
 * failed room creation both fall through to CreateRoom, so the player keeps retrying until a room
 * is entered or made.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.SceneManagement;
public class Photonlobbr : MonoBehaviourPunCallbacks
{
    public static Photonlobbr lobby;
    public GameObject optionalstartbutton;
    public GameObject optionalcancelbutton;
    void Awake()
    {
        lobby = this;
        optionalstartbutton.SetActive(false);
    }
    void Start()
    {
        PhotonNetwork.ConnectUsingSettings();
    }
    public override void OnConnectedToMaster()
    {
        Debug.Log("Connected");
        optionalstartbutton.SetActive(true);
        // With this on, the other clients follow scene loads made by the room's master client.
        PhotonNetwork.AutomaticallySyncScene = true;
    }
    public void OnStatrclick()
    {
        Debug.Log("Looking for match...");
        optionalstartbutton.SetActive(false);
        optionalcancelbutton.SetActive(true);
        PhotonNetwork.JoinRandomRoom();

    }
    public void OnCancel()
    {
        Debug.Log("Cancelled looking for match.");
        optionalcancelbutton.SetActive(false);
        optionalstartbutton.SetActive(true);
        PhotonNetwork.LeaveRoom();
    }
    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        Debug.Log("Failed to join");
        CreateRoom();
    }
    void CreateRoom()
    {
        // Integer Random.Range excludes the upper bound, so names run from Room0 to Room9999. If a
        // name is taken, creation fails and OnCreateRoomFailed retries with a new number.
        int RandomRoomName = Random.Range(0, 10000);
        RoomOptions roomOptions = new RoomOptions()
        {
            IsVisible = true,
            IsOpen = true,
            MaxPlayers = (byte)MultiplayerSettings.multiplayerSetting.maxPlayers
        };
        PhotonNetwork.CreateRoom("Room" + RandomRoomName, roomOptions);
    }
    public override void OnCreateRoomFailed(short returnCode, string message)
    {
        Debug.Log("Can't create room");
        CreateRoom();
    }

    void Update()
    {

    }
}
