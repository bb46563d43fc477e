// Stand-in for Photon Unity Networking's client (PUN): PhotonNetwork, its peer and states, and its handler.
// Offline mode keeps a local room; online it talks to the stand-in server of stubs/PhotonServer. Callbacks
// and incoming messages are handled in the handler's update on a later frame, never inside the call that
// caused them.
using System;
using System.Collections.Generic;
using System.Linq;
using PhotonServer;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public enum PeerState { PeerCreated, Connecting, ConnectedToMaster, JoinedLobby, Joining, Joined, Leaving, Disconnected }

public enum DisconnectCause { ExceptionConnect, DisconnectByServer }

public class NetworkingPeer
{
    internal int serverTime, fetchedAt = Environment.TickCount;

    public string ServerAddress { get { return Server.Current.address; } }

    public string CloudRegion { get { return PhotonNetwork.connection != null ? Server.Current.region : "none"; } }

    public int ServerTimeInMilliSeconds { get { return serverTime + (Environment.TickCount - fetchedAt); } }
}

public class PhotonHandler : UnityEngine.MonoBehaviour
{
    void Update() { PhotonNetwork.Dispatch(); }
}

public static class PhotonNetwork
{
    public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();
    public static readonly PhotonPlayer player = new PhotonPlayer { isLocal = true };
    internal static Peer connection;
    static PeerState state = PeerState.PeerCreated;
    static bool offline;
    static Room offlineRoom, onlineRoom;
    static RoomInfo[] roomList = new RoomInfo[0];
    static int ping, asked, lastViewId = 1000;
    static readonly List<(int frame, string kind, object[] data)> inbox = new List<(int, string, object[])>();
    static readonly Dictionary<int, PhotonPlayer> players = new Dictionary<int, PhotonPlayer>();

    static PhotonNetwork()
    {
        new GameObject("PhotonMono").AddComponent<PhotonHandler>();
    }

    public static bool offlineMode
    {
        get { return offline; }
        set
        {
            if (value && connection != null)
            {
                Debug.LogError("Can't start OFFLINE mode while connected!");
                return;
            }
            offline = value;
            offlineRoom = null;
        }
    }

    public static bool connected { get { return offline || connection != null; } }

    public static bool connectedAndReady { get { return offline || connection != null && state != PeerState.Connecting; } }

    public static PeerState connectionStateDetailed
    {
        get { return offline ? (offlineRoom != null ? PeerState.Joined : PeerState.ConnectedToMaster) : state; }
    }

    public static bool insideLobby { get { return !offline && state == PeerState.JoinedLobby; } }

    public static bool inRoom { get { return room != null; } }

    public static Room room { get { return offline ? offlineRoom : state == PeerState.Joined ? onlineRoom : null; } }

    public static bool isMasterClient
    {
        get { return offline || connection != null && connection.room != null && connection.room.master == connection; }
    }

    public static string playerName
    {
        get { return player.name; }
        set { player.name = value; }
    }

    public static PhotonPlayer[] playerList
    {
        get
        {
            if (offline || connection == null || connection.room == null) return new[] { player };
            return connection.room.players.Select(Player).ToArray();
        }
    }

    internal static PhotonPlayer Player(Peer peer)
    {
        if (peer == connection) return player;
        if (!players.TryGetValue(peer.id, out var p)) players[peer.id] = p = new PhotonPlayer { peer = peer };
        return p;
    }

    public static string ServerAddress { get { return networkingPeer.ServerAddress; } }

    public static RoomInfo[] GetRoomList() { return offline ? new RoomInfo[0] : roomList; }

    public static int countOfPlayers { get { return connection != null ? Server.Current.peers.Count : 0; } }

    public static int countOfRooms { get { return connection != null ? Server.Current.rooms.Count : 0; } }

    /// <summary>The round trip of the last request, in milliseconds.</summary>
    public static int GetPing() { return ping; }

    public static void SetPlayerCustomProperties(Hashtable properties) { player.SetCustomProperties(properties); }

    /// <summary>Connects and joins the lobby; switches offline mode off.</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        // gameVersion is ignored in this stub, unlike PUN, which keeps clients with different game
        // versions apart.
        offlineMode = false;
        if (connection != null) return false;
        state = PeerState.Connecting;
        connection = Server.Current.Connect(player.name, player.props, Deliver);
        if (connection == null)
        {
            state = PeerState.Disconnected;
            Post("OnFailedToConnectToPhoton", DisconnectCause.ExceptionConnect);
            return false;
        }
        player.peer = connection;
        FetchServerTimestamp();
        return true;
    }

    public static void Disconnect()
    {
        if (connection != null) Server.Current.Disconnect(connection);
        Lost();
        offline = false;
        offlineRoom = null;
        Post("OnDisconnectedFromPhoton");
    }

    static void Lost()
    {
        CleanUp();
        connection = null;
        player.peer = null;
        onlineRoom = null;
        state = PeerState.Disconnected;
    }

    public static bool CreateRoom(string roomName) { return CreateRoom(roomName, new RoomOptions(), null); }

    public static bool CreateRoom(string roomName, RoomOptions options, TypedLobby typedLobby)
    {
        if (offline)
        {
            if (offlineRoom != null)
            {
                Debug.LogError("CreateRoom failed. In offline mode you still have to leave a room to enter another.");
                return false;
            }
            offlineRoom = new Room(roomName, options);
            Post("OnCreatedRoom");
            Post("OnJoinedRoom");
            return true;
        }
        if (!Ready("CreateRoom")) return false;
        Server.Current.CreateRoom(connection, roomName, options.maxPlayers, options.customRoomProperties ?? new Hashtable(), options.customRoomPropertiesForLobby);
        return true;
    }

    public static bool JoinRandomRoom()
    {
        if (!Ready("JoinRandomRoom")) return false;
        Server.Current.JoinRandomRoom(connection);
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!Ready("JoinRoom")) return false;
        Server.Current.JoinRoom(connection, roomName);
        return true;
    }

    static bool Ready(string operation)
    {
        if (offline || connection == null || connection.room != null || state == PeerState.Joining)
        {
            Debug.LogError(operation + " failed in state " + connectionStateDetailed + ".");
            return false;
        }
        state = PeerState.Joining;
        return true;
    }

    public static bool LeaveRoom()
    {
        if (offline)
        {
            offlineRoom = null;
            Post("OnLeftRoom");
            return true;
        }
        if (connection == null || connection.room == null)
        {
            Debug.LogWarning("LeaveRoom() failed: not in a room.");
            return false;
        }
        state = PeerState.Leaving;
        CleanUp();
        Server.Current.Leave(connection);
        return true;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        // rotation and group are ignored in this stub, so copies always get identity rotation,
        // unlike PUN, which applies the given rotation and uses the group for interest management.
        return Spawn(prefabName, position, player.ID);
    }

    /// <summary>An object of the room, controlled by the master client; only the master may create it.</summary>
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        if (!isMasterClient)
        {
            Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient.");
            return null;
        }
        // data is dropped here, so the object gets no instantiation data, unlike PUN, which hands
        // it to the PhotonView.
        return Spawn(prefabName, position, 0);
    }

    /// <summary>In a room of the server, where what the views do reaches the others.</summary>
    static bool online { get { return !offline && connection != null && connection.room != null; } }

    static GameObject Spawn(string prefab, Vector3 position, int owner)
    {
        int view = online ? Server.Current.NewViewId() : ++lastViewId;
        var go = Create(prefab, position, view, owner);
        Send(go.GetComponent<PhotonView>(), "instantiate", new object[] { prefab, view, owner, position.x, position.y, position.z }, true);
        return go;
    }

    static GameObject Create(string prefab, Vector3 position, int view, int owner)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab), position, Quaternion.identity);
        var pv = go.GetComponent<PhotonView>();
        pv.viewID = view;
        pv.ownerId = owner;
        pv.instantiated = true;
        return go;
    }

    /// <summary>Removes a networked object here and on the others.</summary>
    public static void Destroy(GameObject go)
    {
        var pv = go.GetComponent<PhotonView>();
        if (pv != null) Send(pv, "destroy", new object[] { pv.viewID }, false);
        UnityEngine.Object.Destroy(go);
    }

    public static void DestroyAll()
    {
        if (!isMasterClient)
        {
            Debug.LogError("Couldn't call DestroyAll() as only the master client is allowed to call this.");
            return;
        }
        foreach (var pv in PhotonView.all.Where(v => v.instantiated).ToArray()) Destroy(pv.gameObject);
    }

    static void CleanUp()
    {
        foreach (var pv in PhotonView.all.Where(v => v.instantiated).ToArray()) UnityEngine.Object.Destroy(pv.gameObject);
    }

    public static void FetchServerTimestamp()
    {
        if (connection == null) return;
        asked = Time.frameCount;
        Server.Current.Answer(connection, "time", new object[] { Server.Current.time });
    }

    internal static void Send(PhotonView view, string kind, object[] data, bool cached)
    {
        if (online) Server.Current.Send(connection, view.viewID, kind, data, cached);
    }

    static void Deliver(string kind, object[] data) { inbox.Add((Time.frameCount, kind, data)); }

    static void Post(string method, object arg = null) { Deliver("callback", new[] { method, arg }); }

    /// <summary>Handles what arrived before this frame, and sends the observed views' state ten times a second.</summary>
    internal static void Dispatch()
    {
        while (inbox.Count > 0 && inbox[0].frame < Time.frameCount)
        {
            var e = inbox[0];
            inbox.RemoveAt(0);
            Handle(e.kind, e.data);
        }
        if (!offline && state == PeerState.Joined && Time.frameCount % 3 == 0)
            foreach (var pv in PhotonView.all.ToArray())
                if (pv.isMine && pv.observed != null && pv.gameObject.activeInHierarchy) pv.Write();
    }

    static void Handle(string kind, object[] d)
    {
        var view = d != null && d.Length > 0 && d[0] is int id ? PhotonView.all.FirstOrDefault(v => v.viewID == id && v) : null;
        switch (kind)
        {
            case "callback": Callback((string)d[0], d[1]); break;
            case "joinedLobby": state = PeerState.JoinedLobby; Callback("OnJoinedLobby"); break;
            case "roomList":
                roomList = d.Cast<object[]>().Select(r => new RoomInfo((string)r[0], new Hashtable((Dictionary<object, object>)r[1]))).ToArray();
                Callback("OnReceivedRoomListUpdate");
                break;
            case "joined": state = PeerState.Joined; onlineRoom = new Room(connection.room); Callback("OnJoinedRoom"); break;
            case "createFailed": state = PeerState.JoinedLobby; Callback("OnPhotonCreateRoomFailed"); break;
            case "joinFailed": state = PeerState.JoinedLobby; Callback("OnPhotonJoinRoomFailed"); break;
            case "randomFailed": state = PeerState.JoinedLobby; Callback("OnPhotonRandomJoinFailed"); break;
            case "left": state = PeerState.JoinedLobby; onlineRoom = null; Callback("OnLeftRoom"); Callback("OnJoinedLobby"); break;
            case "lost": Lost(); Callback("OnConnectionFail", DisconnectCause.DisconnectByServer); Callback("OnDisconnectedFromPhoton"); break;
            // ping here counts the frames between the request and its answer and scales them by
            // 1000/30, so 3 frames give 100. This is unlike PUN, whose ping is a measured
            // round-trip time.
            case "time": networkingPeer.serverTime = (int)d[0]; networkingPeer.fetchedAt = Environment.TickCount; ping = (Time.frameCount - asked) * 1000 / 30; break;
            case "instantiate": Create((string)d[0], new Vector3((float)d[3], (float)d[4], (float)d[5]), (int)d[1], (int)d[2]); break;
            case "destroy": if (view != null) UnityEngine.Object.Destroy(view.gameObject); break;
            case "rpc": if (view != null) view.Receive((string)d[1], (object[])d[2]); break;
            case "serialize": if (view != null) view.Read((object[])d[1]); break;
        }
    }

    /// <summary>Sends a callback by name to every active MonoBehaviour.</summary>
    static void Callback(string method, object arg = null)
    {
        foreach (var go in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>().Select(m => m.gameObject).Distinct().ToArray())
            if (go.activeInHierarchy) go.SendMessage(method, arg);
    }
}
