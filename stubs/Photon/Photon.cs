// Stand-in for Photon PUN 2 (Photon.Pun, Photon.Realtime) and the Photon cloud: one local client and an in-process
// server, in the way PUN's offline mode behaves. No other client runs here: the host lets remote players enter and
// leave a room, and instantiate a prefab there, by a call. Not Photon's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon.Realtime
{
    public class Player
    {
        public string NickName = "";
    }

    public class RoomOptions
    {
        public bool IsVisible = true;
        public bool IsOpen = true;
        public byte MaxPlayers;
    }

    public class Room
    {
        public string Name;
        public bool IsOpen, IsVisible;
        public byte MaxPlayers;
        internal readonly List<Player> players = new List<Player>();
    }

    public interface IInRoomCallbacks
    {
        void OnPlayerEnteredRoom(Player newPlayer);
        void OnPlayerLeftRoom(Player otherPlayer);
    }
}

namespace Photon.Pun
{
    [AttributeUsage(AttributeTargets.Method)] public class PunRPC : Attribute { }

    public enum RpcTarget { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer }

    public class AppSettings { public string AppIdChat; }
    public class ServerSettings { public AppSettings AppSettings = new AppSettings(); }

    public class MonoBehaviourPunCallbacks : MonoBehaviour, IInRoomCallbacks
    {
        public virtual void OnEnable() => PhotonNetwork.AddCallbackTarget(this);
        public virtual void OnDisable() => PhotonNetwork.RemoveCallbackTarget(this);
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnCreateRoomFailed(short returnCode, string message) { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
    }

    public class PhotonView : MonoBehaviour
    {
        public int ViewID;
        internal Player owner;

        /// <summary>Made by the local player's Instantiate, or a scene object (no owner) while the local player is master.</summary>
        public bool IsMine => owner == null ? PhotonNetwork.IsMasterClient : owner == PhotonNetwork.local;

        /// <summary>Calls every [PunRPC] method of that name on this object, on the clients the target reaches.</summary>
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            // Nothing reaches other clients and nothing is buffered in this stub, so AllBuffered
            // acts as All, unlike PUN, which keeps buffered RPCs for players who join later.
            if (target == RpcTarget.Others || target == RpcTarget.OthersBuffered || target == RpcTarget.MasterClient && !PhotonNetwork.IsMasterClient) return;
            bool found = false;
            foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToList())
                for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (m.Name == methodName && m.IsDefined(typeof(PunRPC)) && m.GetParameters().Length == parameters.Length)
                        {
                            found = true;
                            try { m.Invoke(b, parameters); }
                            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                        }
            if (!found) Console.Error.WriteLine("PhotonView with ID " + ViewID + " has no method \"" + methodName + "\" marked with the [PunRPC] property!");
        }
    }

    public static class PhotonNetwork
    {
        static readonly List<object> targets = new List<object>();
        static readonly List<Room> rooms = new List<Room>();
        internal static Player local = new Player();
        static int views = 1000;

        public static ServerSettings PhotonServerSettings = new ServerSettings();
        public static bool AutomaticallySyncScene;
        public static bool IsConnected { get; private set; }
        public static Room CurrentRoom { get; private set; }
        public static bool IsMasterClient => CurrentRoom != null && CurrentRoom.players[0] == local;
        public static Player[] PlayerList => CurrentRoom?.players.ToArray() ?? new Player[0];
        public static string NickName { get => local.NickName; set => local.NickName = value; }
        /// <summary>
        /// Unity's local game time in this stub, while PUN gives the server's time, synchronized
        /// across clients.
        /// </summary>
        public static double Time => UnityEngine.Time.time;
        /// <summary>
        /// Always 0 in this stub; PUN reports the measured round-trip time.
        /// </summary>
        public static int GetPing() => 0;

        public static void AddCallbackTarget(object target) { if (!targets.Contains(target)) targets.Add(target); }
        public static void RemoveCallbackTarget(object target) => targets.Remove(target);

        static void Call(Action<MonoBehaviourPunCallbacks> callback)
        {
            foreach (object t in targets.ToArray()) if (targets.Contains(t) && t is MonoBehaviourPunCallbacks c) callback(c);
        }

        /// <summary>
        /// Connects at once and raises OnConnectedToMaster inside the call, while PUN connects
        /// asynchronously and raises it later.
        /// </summary>
        public static bool ConnectUsingSettings()
        {
            IsConnected = true;
            Call(c => c.OnConnectedToMaster());
            return true;
        }

        /// <summary>
        /// No OnDisconnected or OnLeftRoom callback follows in this stub, unlike PUN.
        /// </summary>
        public static void Disconnect()
        {
            LeaveRoom();
            IsConnected = false;
        }

        /// <summary>
        /// Matches or fails at once, with the callback raised inside the call; PUN returns whether
        /// the request was sent and answers later through callbacks.
        /// </summary>
        public static bool JoinRandomRoom()
        {
            Room room = rooms.FirstOrDefault(r => r.IsOpen && r.IsVisible && (r.MaxPlayers == 0 || r.players.Count < r.MaxPlayers));
            if (room == null) Call(c => c.OnJoinRandomFailed(32760, "No match found"));
            else Enter(room);
            return room != null;
        }

        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null)
        {
            if (rooms.Any(r => r.Name == roomName))
            {
                Call(c => c.OnCreateRoomFailed(32766, "A game with the specified id already exist."));
                return false;
            }
            roomOptions = roomOptions ?? new RoomOptions();
            var room = new Room { Name = roomName, IsOpen = roomOptions.IsOpen, IsVisible = roomOptions.IsVisible, MaxPlayers = roomOptions.MaxPlayers };
            rooms.Add(room);
            Enter(room);
            return true;
        }

        static void Enter(Room room)
        {
            room.players.Add(local);
            CurrentRoom = room;
            Call(c => c.OnJoinedRoom());
        }

        public static bool LeaveRoom()
        {
            if (CurrentRoom == null) return false;
            Room room = CurrentRoom;
            CurrentRoom = null;
            room.players.Remove(local);
            if (room.players.Count == 0) rooms.Remove(room);
            return true;
        }

        /// <summary>
        /// Only loads locally; AutomaticallySyncScene is not read, whereas in PUN the master's
        /// LoadLevel with it set makes the other clients load too.
        /// </summary>
        public static void LoadLevel(int levelNumber) => SceneManager.LoadScene(levelNumber);

        /// <summary>Copies the Resources prefab; its PhotonViews are the local player's, with new ViewIDs.</summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0) => Make(local, prefabName, position, rotation);

        static GameObject Make(Player owner, string prefabName, Vector3 position, Quaternion rotation)
        {
            GameObject copy = UnityEngine.Object.Instantiate((GameObject)Resources.Load(prefabName), position, rotation);
            foreach (PhotonView v in Engine.Tree(copy).SelectMany(g => g.components.OfType<PhotonView>())) { v.owner = owner; v.ViewID = ++views; }
            return copy;
        }

        static Player Remote(string nickName) => CurrentRoom?.players.FirstOrDefault(p => p != local && p.NickName == nickName);

        /// <summary>Host call: a remote player in the room instantiates the prefab as its client would: its PhotonViews are
        /// that player's, with new ViewIDs. Null when no such player is in the room.</summary>
        public static GameObject RemoteInstantiate(string nickName, string prefabName, Vector3 position, Quaternion rotation)
        {
            Player player = Remote(nickName);
            return player == null ? null : Make(player, prefabName, position, rotation);
        }

        /// <summary>Host call: a remote player enters the local player's room, if it is open and not full.</summary>
        public static bool RemotePlayerEnters(string nickName)
        {
            Room room = CurrentRoom;
            if (room == null || !room.IsOpen || room.MaxPlayers > 0 && room.players.Count >= room.MaxPlayers) return false;
            var player = new Player { NickName = nickName };
            room.players.Add(player);
            Call(c => c.OnPlayerEnteredRoom(player));
            return true;
        }

        /// <summary>Host call: a remote player leaves the local player's room; what it instantiated goes with it.</summary>
        public static bool RemotePlayerLeaves(string nickName)
        {
            Player player = Remote(nickName);
            if (player == null) return false;
            CurrentRoom.players.Remove(player);
            foreach (PhotonView v in Engine.Objects.SelectMany(g => g.components.OfType<PhotonView>()).Where(v => v.owner == player)) UnityEngine.Object.Destroy(v.gameObject);
            Call(c => c.OnPlayerLeftRoom(player));
            return true;
        }

        /// <summary>Host call: a fresh server and client, not connected, as at the program's start.</summary>
        public static void Reset()
        {
            targets.Clear();
            rooms.Clear();
            CurrentRoom = null;
            IsConnected = false;
            AutomaticallySyncScene = false;
            local = new Player();
            PhotonServerSettings = new ServerSettings();
        }
    }
}
