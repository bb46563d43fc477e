using UnityEngine;

public class clickurl : MonoBehaviour {
	public string url;
	public bool hideInMobile = true;

	void Start () {
		// With hideInMobile set, only the sprite is disabled; the object and its click handler
		// remain.
		if ( hideInMobile ) {
			GetComponent<UISprite>().enabled = false;
		}
	}
	
	public void OnClick () {
		Application.OpenURL(url);
	}
}
