using UnityEngine;

public class clickurl : MonoBehaviour {
	public string url;
	public bool hideInMobile = true;

	void Start () {
		// With hideInMobile set, on a phone only the sprite is disabled; the object and its click
		// handler remain.
		if ( hideInMobile && (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) ) {
			GetComponent<UISprite>().enabled = false;
		}
	}
	
	public void OnClick () {
		Application.OpenURL(url);
	}
}
