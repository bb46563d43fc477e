/*
 * Name entry panel that is prefilled with BattleNet's current name. It saves the entry and hides
 * itself only when the name has at least three characters.
 */
using UnityEngine;

public class SetName : MonoBehaviour {
	public UILabel input_txt;
	public GameObject login_btn;

	private void Awake() {
		UIEventListener.Get(login_btn).onClick += ClickLogin;
	}

	private void OnEnable() {
		input_txt.text = BattleNet.instance.playerName;
	}

	private void ClickLogin(GameObject go) {
		string name = input_txt.text;
		if ( name.Length > 2 ) {
			BattleNet.instance.playerName = name;
			gameObject.SetActive(false);
		}
	}
}
