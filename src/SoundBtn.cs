/*
 * Clicking toggles the shared mute flag, and the sprite always shows the current state.
 */
using UnityEngine;

public class SoundBtn : MonoBehaviour {
	
	
	UISprite sprite;
	void Awake(){
		sprite =GetComponent<UISprite>();

	}

	void OnEnable(){
		sprite.spriteName = SoundManager.isMute?"sound_off":"sound_on";
	}
	void OnClick(){

		SoundManager.isMute =!SoundManager.isMute;

		// Reuses the enable handler to refresh the sprite.
		OnEnable();

	}
}
