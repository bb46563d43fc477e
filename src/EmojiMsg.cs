/*
 * Restores both sprites to full opacity whenever a pooled message is enabled again, undoing the
 * fade from its last use.
 */
using UnityEngine;

public class EmojiMsg : MonoBehaviour {

    public UISprite sprite;
    public UISprite bg;

    void OnEnable () {
        sprite.alpha = 1;
        bg.alpha = 1;
    }
	
    void Update () {
        
    }
}
