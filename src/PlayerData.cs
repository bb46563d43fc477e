/*
 * Win count stored under the PlayerPrefs key "win", default 0, read or written on every access.
 */
using UnityEngine;

public class PlayerData {
    public static int win {
        get {
            return PlayerPrefs.GetInt("win", 0);
        }
        set {
            PlayerPrefs.SetInt("win", value);
        }
    }
}
