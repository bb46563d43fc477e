/*
 * Popup with a label and up to two buttons, created from the pool under the HUD by ShowPopup. Init
 * stores the callbacks. Either button runs its callback if one is set and then destroys the popup.
 * Passing no second callback hides the second button and moves the first to (0,-70).
 */
using UnityEngine;


public class Popup : MonoBehaviour {
	public delegate void Callback();

	public UILabel label;
	public GameObject bn1;
	public GameObject bn2;

	private Callback bn1Click;
	private Callback bn2Click;

	private void OnEnable() {
		// Handlers are added on enable and removed on disable, so they are never registered twice.
		UIEventListener.Get(bn1).onClick += bn1onClick;
		UIEventListener.Get(bn2).onClick += bn2onClick;
	}

	private void OnDisable() {
		UIEventListener.Get(bn1).onClick -= bn1onClick;
		UIEventListener.Get(bn2).onClick -= bn2onClick;
	}

	private void bn1onClick(GameObject go) {
		if ( bn1Click != null ) {
			bn1Click();
		}
		Close();
	}

	private void bn2onClick(GameObject go) {
		if ( bn2Click != null ) {
			bn2Click();
		}
		Close();
	}

	public void Close() {
		Destroy(gameObject);
	}


	public void Init(string txt,Callback bn1Call,Callback bn2Call) {
		bn1Click = bn1Call;
		bn2Click = bn2Call;

		label.text = txt;
		if ( bn2Call == null ) {
			this.bn2.SetActive(false);
			this.bn1.transform.localPosition = new Vector2(0, -70f);
		}
	}


	public static void ShowPopup(string txt,Callback bn1Click = null,Callback bn2Click = null) {
		Popup popup = GameObjectPool.Instantiate<Popup>("Popup",HUD.instance.transform,Vector3.zero );
		popup.transform.localScale = Vector3.one;
		popup.Init(txt,bn1Click,bn2Click);
	}
}
