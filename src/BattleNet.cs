/*
 * Wraps Photon networking for a two-player match. It exposes connection statistics and a player
 * name kept in PlayerPrefs, and it starts connect, join and create requests, showing loadingMask
 * while one is pending. It also relays Photon callbacks to BattleEvent delegates that UI scripts
 * subscribe to. Once a room is joined online, the CheckRoom coroutine polls until the room is
 * full, then closes and hides the room and raises GameReadyToStart. Awake sets the static
 * instance, so scripts that read BattleNet.instance depend on that Awake having run.
 */
using UnityEngine;
using System.Collections;

public class BattleNet : Photon.MonoBehaviour {

    /// <summary>
    /// The getter creates and saves a "Guest" name with a random suffix from 0 to 9998 when none is
    /// stored, so later reads return the same name. The getter never pushes the name to Photon,
    /// which is why JoinLobby copies it across; the setter writes to both Photon and PlayerPrefs.
    /// </summary>
    public string playerName {
        get {
            string name = PlayerPrefs.GetString("playerName");
            if (name == string.Empty) {
                name = "Guest" + Random.Range(0, 9999);
                PlayerPrefs.SetString("playerName", name);
            }
            return name;
        }
        set {
            PhotonNetwork.playerName = value;
            PlayerPrefs.SetString("playerName", value);
        } 
    }
    public int ping { get { return PhotonNetwork.GetPing(); } }
    public int countOfPlayers { get { return PhotonNetwork.countOfPlayers; } }
    public int countOfRooms { get { return PhotonNetwork.countOfRooms; } }
    public RoomInfo[] rooms { get { return PhotonNetwork.GetRoomList(); } }
    public string region { get { return PhotonNetwork.networkingPeer.CloudRegion.ToString(); } }

    /// <summary>
    /// Assigned in Awake; if more than one BattleNet wakes, the last one wins.
    /// </summary>
    public static BattleNet instance;

    //避免GameObject掛掉時event還在.
    public delegate void BattleEvent();

    /// <summary>
    /// Raised from CheckRoom once the room reaches its player limit.
    /// </summary>
    public BattleEvent GameReadyToStart;

    /// <summary>
    /// Each event is raised, after a null check, from the Photon callback of matching meaning
    /// further down.
    /// </summary>
    public BattleEvent OnInLobby;
    public BattleEvent OnInRoom;
    public BattleEvent OnFailedToConnect;
    public BattleEvent OnReceivedRoom;

    //處理中顯示動畫
    public GameObject loadingMask;

    /// <summary>
    /// loadingMask must be assigned, because Processing calls SetActive on it without a null check.
    /// </summary>
    void Awake() {
        instance = this;

        Processing(false);
    }

    //debug funciton
    void OnGUI() {
        if (Input.GetKey(KeyCode.M)) {
            GUILayout.Label("Server: " + PhotonNetwork.ServerAddress);
            GUILayout.Label("State: " + PhotonNetwork.connectionStateDetailed);
            GUILayout.Label("PlayerName: " + PhotonNetwork.playerName);
            GUILayout.Label("Region: " + region);
            GUILayout.Label("Ping: " + ping);
            GUILayout.Label("Players: " + countOfPlayers);
            GUILayout.Label("Rooms: " + countOfRooms);

            if (PhotonNetwork.connected) {
                foreach (var r in PhotonNetwork.GetRoomList()) {
                    GUILayout.Label("RoomsName: " + r.name);
                }
            }
        }
    }

    /// <summary>
    /// The name and the custom player properties (country code, platform name, stored win count)
    /// are set before the connect call.
    /// </summary>
    public void JoinLobby() {

        PhotonNetwork.playerName = playerName;

		var customProperties = new ExitGames.Client.Photon.Hashtable ();
		customProperties.Add ("countrycode", Geoip.CountryCode);
		customProperties.Add ("platform", Application.platform.ToString ());
        customProperties.Add("playerwin", PlayerData.win);
		PhotonNetwork.SetPlayerCustomProperties (customProperties);

        // Connects only from a fresh or disconnected peer, or from offline mode (which reports
        // ConnectedToMaster); in any other state the call does nothing.
        if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated || PhotonNetwork.connectionStateDetailed == PeerState.Disconnected || PhotonNetwork.offlineMode && PhotonNetwork.connectionStateDetailed == PeerState.ConnectedToMaster) {
            //Connect to the photon master-server. We use the settings saved in PhotonServerSettings (a .asset file in this project)
            PhotonNetwork.ConnectUsingSettings("1.0");
            // The mask stays visible until OnJoinedLobby or one of the failure callbacks hides it.
            Processing();
        }
    }

    /// <summary>
    /// If the random join fails, OnPhotonRandomJoinFailed creates a room instead, so finding a game
    /// either joins a room or hosts one.
    /// </summary>
    public void JoinRandomRoom() {
        PhotonNetwork.JoinRandomRoom();
        Processing();
    }

    /// <summary>
    /// Rooms hold two players, and "cname" is listed for the lobby so that room-list entries carry
    /// the creator's name. The room name is the player name, a dash and a random number from 0 to
    /// 9998, for example "Guest42-1234".
    /// </summary>
    public void CreateRoom(string password = null) {
		RoomOptions options = new RoomOptions () {
			maxPlayers = 2,
			customRoomProperties = new ExitGames.Client.Photon.Hashtable () {
				{ "cname", PhotonNetwork.playerName }
			},
			customRoomPropertiesForLobby = new[] { "cname" }
		};
		PhotonNetwork.CreateRoom(playerName + "-" + Random.Range (0, 9999), options, null);
        // With isAutoLeave false, CheckRoom hides the mask at once and waits for a second player
        // for up to 9999 seconds.
        isAutoLeave = false;
        Processing();
    }

    public void JoinRoom(string name) {
        PhotonNetwork.JoinRoom(name);
        Processing();
    }

    /// <summary>
    /// Chooses CheckRoom's mode: a 20-second wait that leaves the room on timeout, or the long wait
    /// used for hosted rooms.
    /// </summary>
    bool isAutoLeave;

    /// <summary>
    /// OnJoinedRoom starts this coroutine by its string name so that LeaveRoom can stop it with
    /// StopCoroutine("CheckRoom"); Unity's string overload stops only coroutines that were started
    /// by name.
    /// </summary>
    IEnumerator CheckRoom() {
        float checkTime;

        if (isAutoLeave) {
            checkTime = 20;
        } else {
            checkTime = 9999f;
            Processing(false);
        }

        bool success = false;

        // Each pass subtracts that frame's time, and yield return 0 resumes on the next frame, so
        // checkTime counts down in seconds.
        while (checkTime > 0) {
            checkTime -= Time.deltaTime;

            print (checkTime);

            // When full (two of two for rooms from CreateRoom), the room is closed and hidden so
            // nobody else joins or lists it. GameReadyToStart then fires once, and checkTime is
            // zeroed to end the loop.
            if (PhotonNetwork.inRoom && PhotonNetwork.room.playerCount == PhotonNetwork.room.maxPlayers) {
                success = true;

                PhotonNetwork.room.open = false;
                PhotonNetwork.room.visible = false;

                if (GameReadyToStart != null) {
                    GameReadyToStart();
                }

                checkTime = 0;
            }

            yield return 0;
        }

        // Only the auto-leave mode acts after the loop: it hides the mask on success or leaves the
        // room on timeout.
        if (isAutoLeave) {
            if (success) {
                Processing(false);
            } else {
                PhotonNetwork.LeaveRoom();
            }
        }
    }

    public void LeaveRoom() {
        // Leaving always goes through Photon, but online the room-polling coroutine is also
        // stopped so GameReadyToStart cannot fire afterwards.
        PhotonNetwork.LeaveRoom();

        if (!PhotonNetwork.offlineMode) {
            StopCoroutine("CheckRoom");
        }
    }

    /// <summary>
    /// Called without an argument it shows the mask; Processing(false) hides it.
    /// </summary>
    void Processing (bool isRunning = true) {
        if (isRunning) {
            loadingMask.SetActive(true);
        } else {
            loadingMask.SetActive(false);
        }
    }

    public void OnJoinedLobby() {
        Debug.Log("Joined Lobby");
        if (OnInLobby != null) {
            OnInLobby();
        }
        Processing(false);
    }

    /// <summary>
    /// The mask is not hidden here; for online play CheckRoom handles it, and offline mode skips
    /// the full-room check entirely.
    /// </summary>
    public void OnJoinedRoom() {
        Debug.Log("Joined Room");
        if (OnInRoom != null) {
            OnInRoom();
        }

        if (!PhotonNetwork.offlineMode) {
            StartCoroutine("CheckRoom");
        }
    }

    /// <summary>
    /// Shows the mask again; it stays up until a later callback calls Processing(false).
    /// </summary>
    public void OnLeftRoom() {
        Debug.Log("Left Room");
        Processing();
    }

    public void OnPhotonRandomJoinFailed() {
        Debug.Log("Random Join Failed");
        CreateRoom();
    }

    public void OnPhotonJoinRoomFailed() {
        Debug.Log("Join Room Failed");
        Processing(false);
    }

    /// <summary>
    /// The three failure callbacks all raise OnFailedToConnect and hide the mask.
    /// </summary>
    public void OnDisconnectedFromPhoton() {
        Debug.Log("Disconnected from Photon");
        if (OnFailedToConnect != null) {
            OnFailedToConnect();
        }
        Processing(false);
    }

    public void OnFailedToConnectToPhoton(object parameters) {
        Debug.Log("OnFailedToConnectToPhoton. StatusCode: " + parameters + " ServerAddress: " + PhotonNetwork.networkingPeer.ServerAddress);
        if (OnFailedToConnect != null) {
            OnFailedToConnect();
        }
        Processing(false);
    }

    public void OnConnectionFail() {
        Debug.Log("Connection Fail");
        if (OnFailedToConnect != null) {
            OnFailedToConnect();
        }
        Processing(false);
    }

    /// <summary>
    /// Room-list updates leave the mask untouched.
    /// </summary>
    public void OnReceivedRoomListUpdate() {
        Debug.Log("Received RoomList");
        if (OnReceivedRoom != null) {
            OnReceivedRoom();
        }
    }
}
