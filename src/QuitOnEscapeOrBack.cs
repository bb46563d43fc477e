/*
 * Quits the application when the Escape key, also Android's back button, is pressed.
 */
using UnityEngine;

public class QuitOnEscapeOrBack : MonoBehaviour {
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
    }
}
