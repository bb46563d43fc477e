/*
 * Multiplayer page that switches among its lobby, loading, room and reconnect sub-panels in
 * response to BattleNet events. Entering joins the lobby unless Photon is already inside it.
 * Reaching the lobby, reaching a room or failing to connect each switches the panel, and the
 * reconnect button retries joining the lobby.
 */
using UnityEngine;

public class MultiPlayPage : Page
{
	public static MultiPlayPage instance;

	public BattleNet battleNet;
	public GameObject lobby;
	public GameObject loading;
	public GameObject room;
	public GameObject reconnect;
	private GameObject currentPage;
	public GameObject reconnect_btn;

	private void Awake() {
		instance = this;

		battleNet.OnInLobby += OnInLobby;
		battleNet.OnInRoom += OnInRoom;
		battleNet.OnFailedToConnect += OnFailedToConnectToPhoton;

		UIEventListener.Get(reconnect_btn).onClick += onReconnect;
	}

	private void OnEnable() {
		lobby.SetActive(false);
		loading.SetActive(false);
		room.SetActive(false);
		reconnect.SetActive(false);
	}

	public override void PageEnter() {
		base.PageEnter();
		if( PhotonNetwork.insideLobby ) {
			GoToPage(lobby);
		}
		else {
			battleNet.JoinLobby();
		}
	}

	private void OnInLobby() {
		GoToPage(lobby);
	}
	private void OnInRoom() {
		GoToPage(room);
	}
	private void OnFailedToConnectToPhoton() {
		GoToPage(reconnect);
	}

	private void GoToPage(GameObject page) {
		// Keeps one sub-panel active at a time by hiding the previous one before showing the new
		// one.
		if( currentPage != null ) currentPage.SetActive(false);

		currentPage = page;
		currentPage.SetActive(true);
	}

	private void onReconnect(GameObject go) {
		battleNet.JoinLobby();
	}
}
