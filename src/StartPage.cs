/*
 * Start menu. The start button swaps in the second button set, and the score button appears only
 * on iPhone. Multiplayer first compares the version label against the version in the remote Parse
 * config.
 */
using UnityEngine;
using Parse;


public class StartPage : Page {

	public GameObject btns_start;
	public GameObject btns_paid;
	public GameObject btn_score;
	public UILabel version_txt;

	private void Awake() {
		if( Application.platform == RuntimePlatform.IPhonePlayer ) {
			btn_score.SetActive(true);
		}else {
			btn_score.SetActive(false);
		}
	}

	private void OnEnable() {
		btns_start.SetActive(true);
		btns_paid.SetActive(false);
	}

	public void ClickStart() {
		btns_start.SetActive(false);
		btns_paid.SetActive(true);
	}

	public void ClickMultiPlayer() {
		object version;
		// With no remote "version" key, the remote version is 0.1, so a local version of 0.1 or
		// higher goes to the lobby. version_txt.text must parse as a System.Version, or this
		// throws.
		if ( !ParseConfig.CurrentConfig.TryGetValue("version",out version) ) {
			version = "0.1";
		}

		System.Version localversion = new System.Version(version_txt.text);
		System.Version remoteversion = new System.Version((string)version);

		// Only a strictly newer remote version blocks multiplayer. For example, remote 1.2 against
		// local 1.1 shows the upgrade popup, whose first button opens a download page for the
		// platform and whose second button just closes it.
		if(  remoteversion > localversion ) {
			Popup.ShowPopup(string.Format("New version ({0}) launched, \nyou have version ({1}) installed. \nPlease upgrade.",remoteversion.ToString(),localversion.ToString()),delegate() {
					if( Application.platform == RuntimePlatform.IPhonePlayer ) {
						Application.OpenURL("https://itunes.apple.com/app/idYOUR_APP_STORE_ID");
					} else if ( Application.platform == RuntimePlatform.Android ) {
						Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID");
					}else {
						Application.OpenURL("http://www.studio.example");
					}
				},delegate() {});
		} else {
			HUD.instance.GotoLobby();
		}
	}

	public void ClickScore() {
		GameCenter.ShowLeaderboardUI();
	}
}
