/*
 * Waiting-room panel: every frame it writes the master client's name into player1 and the other
 * player's name into player2. Awake subscribes to BattleNet's GameReadyToStart, so BattleNet's
 * Awake must run first. When that event fires, the leave button is hidden and a four-second
 * countdown with a timer sound ends in DFE.instance.StartGame(4).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InRoom : MonoBehaviour {

    public UILabel player1;
    public UILabel player2;
    public UILabel info;
    public UILabel roomname;

    public GameObject leave_btn;

	void Awake () {
		UIEventListener.Get(leave_btn).onClick += LeaveRoom;
        BattleNet.instance.GameReadyToStart += GameReadyToStart;
    }

    void OnEnable() {
        info.text = "Please wait for player to join.";
        leave_btn.SetActive(true);
    }

    void Update() {
        // Both labels are cleared first, so a player who has left does not keep showing.
        player1.text = string.Empty;
        player2.text = string.Empty;
        foreach (var r in PhotonNetwork.playerList) {
            if (r.isMasterClient) {
                player1.text = r.name;
            } else {
                player2.text = r.name;
            }
        }
    }

    void GameReadyToStart () {
        StartCoroutine(FadeStart());
        // Hiding the leave button stops the countdown from being cut short from this panel.
        leave_btn.SetActive(false);
    }

    IEnumerator FadeStart () {
        info.text = "Game will start in 4 secs.";
        SoundManager.PlaySFX("timer");
        yield return new WaitForSeconds(1);

        info.text = "Game will start in 3 secs.";
        SoundManager.PlaySFX("timer");
        yield return new WaitForSeconds(1);

        info.text = "Game will start in 2 secs.";
        SoundManager.PlaySFX("timer");
        yield return new WaitForSeconds(1);

        info.text = "Game will start in 1 sec.";
        SoundManager.PlaySFX("timer");
        yield return new WaitForSeconds(1);

        // The id passed here differs from the 0 to 3 that LevelBtns sends.
        DFE.instance.StartGame(4);
    }

    void LeaveRoom(GameObject go) {
        BattleNet.instance.LeaveRoom();
    }
}
