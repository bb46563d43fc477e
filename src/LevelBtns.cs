/*
 * Difficulty menu: all five buttons share ClickBtn, which compares the clicked object with each
 * button. Back returns to the title, and easy, normal, hard and abyss pass ids 0 to 3 to
 * HUD.ClickGame. In the free version the other modes are greyed out, but HUD.ClickGame is what
 * blocks them.
 */
using UnityEngine;

public class LevelBtns : MonoBehaviour {

    public UIButton back_btn;
    public UIButton easy_btn;
    public UIButton normal_btn;
    public UIButton hard_btn;
    public UIButton abyss_btn;

    public UILabel des;

	// Use this for initialization
	void Start () {
        UIEventListener.Get(back_btn.gameObject).onClick += ClickBtn;
        UIEventListener.Get(easy_btn.gameObject).onClick += ClickBtn;
        UIEventListener.Get(normal_btn.gameObject).onClick += ClickBtn;
        UIEventListener.Get(hard_btn.gameObject).onClick += ClickBtn;
        UIEventListener.Get(abyss_btn.gameObject).onClick += ClickBtn;

        // Only the default colour changes, so the greyed buttons stay clickable and lead to HUD's
        // upgrade popup.
        if (DFE.instance.freeVersion) {
            normal_btn.defaultColor = Color.gray;
            hard_btn.defaultColor = Color.gray;
            abyss_btn.defaultColor = Color.gray;
            des.text = "Only easy mode in free version";
        } else {
            des.text = "Please select a difficulty";
        }
    }
	
    /// <summary>
    /// Each button has its own branch, so a click on an object that matches no button does nothing.
    /// </summary>
    void ClickBtn (GameObject go) {
        if (go == back_btn.gameObject) {
            HUD.instance.GotoTitle();
        }

        else if (go == easy_btn.gameObject) {
            HUD.instance.ClickGame(0);
        }

        else if (go == normal_btn.gameObject) {
            HUD.instance.ClickGame(1);
        }

        else if (go == hard_btn.gameObject) {
            HUD.instance.ClickGame(2);
        }

        else if (go == abyss_btn.gameObject) {
            HUD.instance.ClickGame(3);
        }
    }
}
