/*
 * Lobby screen: Update copies the name, ping and player and room counts from Photon and BattleNet
 * each frame, and it shows info_txt only while the room list is empty. The room list is rebuilt
 * from BattleNet.rooms whenever BattleNet raises OnReceivedRoom, which Awake subscribes to. The
 * buttons find a random game, create a room, or disconnect and return to the title.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Lobby : MonoBehaviour {

    public UILabel name_txt;
    public UILabel input_txt;
    public UILabel info_txt;
    public UILabel ping;
    public UILabel players;
    public UILabel rooms;

    public GameObject findgame_btn;
    public GameObject gotogame_btn;
    public GameObject leaveLobby_btn;
    public GameObject setName;

    public RoomBtn roomBtn;
    public Transform scrollview;

    void Awake() {
        setName.SetActive(false);
        UIEventListener.Get(findgame_btn).onClick += FindGame;
        UIEventListener.Get(gotogame_btn).onClick += GotoGame;
        UIEventListener.Get(leaveLobby_btn).onClick += LeaveLobby;
        BattleNet.instance.OnReceivedRoom += OnReceivedRoom;
    }

    void Update() {
        name_txt.text = PhotonNetwork.playerName;
        ping.text = "Ping: " + BattleNet.instance.ping;
        players.text = "Players: " + BattleNet.instance.countOfPlayers;
        rooms.text = "Games: " + BattleNet.instance.countOfRooms;

        if (BattleNet.instance.rooms.Length > 0) {
            info_txt.enabled = false;
        } else {
            info_txt.enabled = true;
        }
    }

    private void OnReceivedRoom() {
        ShowRooms(BattleNet.instance.rooms);
    }

    void ShowRooms(RoomInfo[] rooms) {
        // Destroy is deferred to the end of the frame, so childCount and the indices stay valid
        // through this loop; deactivating hides each old button immediately.
        for (int i = 0; i < scrollview.childCount; i++) {
            scrollview.GetChild(i).gameObject.SetActive(false);
            Destroy(scrollview.GetChild(i).gameObject);
        }

        foreach (RoomInfo r in rooms) {
            // Reparenting keeps the world scale, so localScale is reset to one afterwards to keep
            // each clone at its prefab size.
            RoomBtn obj = Instantiate(roomBtn) as RoomBtn;
            obj.roomInfo = r;
            obj.transform.parent = scrollview;
            obj.transform.localScale = Vector3.one;
        }
        // The scroll position is reset and the grid laid out again only after all new buttons
        // exist.
        scrollview.GetComponent<UIScrollView>().ResetPosition();
        scrollview.GetComponent<UIGrid>().Reposition();
    }
	
	void FindGame (GameObject go) {
        BattleNet.instance.JoinRandomRoom();
    }

    void GotoGame(GameObject go) {
        var pass = input_txt.text;
        // Text of one character or less becomes null; for example "a" sends null and "ab" sends
        // "ab".
        BattleNet.instance.CreateRoom(pass.Length > 1 ? pass : null);
    }

    void LeaveLobby(GameObject go) {
        PhotonNetwork.Disconnect();
        HUD.instance.GotoTitle();
    }

    /// <summary>
    /// Only shows the name panel; this script handles no name input.
    /// </summary>
    public void ChangeName () {
        setName.SetActive(true);
    }
}
