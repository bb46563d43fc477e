/*
 * Camera-mode toggle button: cs is 1 for "Auto", where GameCamera follows, and 0 for "Manual". The
 * value is kept under the PlayerPrefs key "CameraSet" with a default of 1 and is reloaded each
 * time the button is enabled.
 */
using UnityEngine;

public class CameraSet : MonoBehaviour {

    private UILabel label;

    private int cs;

    void Awake () {
        label = GetComponentInChildren<UILabel>();
    }

    void OnEnable () {
        cs = PlayerPrefs.GetInt("CameraSet", 1);
        SetCamera();
    }
	
    void OnClick () {
        // Flips between 0 and 1, applies the change and then saves it.
        cs = cs == 1 ? 0 : 1;
        SetCamera();
        PlayerPrefs.SetInt("CameraSet", cs);
    }

    void SetCamera () {
        if (cs == 1) {
            label.text = "Auto";
            // The label is updated even when no GameCamera exists yet.
            if (GameCamera.instance != null) {
                GameCamera.instance.follow = true;
            }
        } else {
            label.text = "Manual";
            if (GameCamera.instance != null) {
                GameCamera.instance.follow = false;
            }
        }
    }
}
