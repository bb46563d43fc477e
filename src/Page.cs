/*
 * Base page; entering activates its GameObject and exiting deactivates it.
 */
using UnityEngine;


public class Page : MonoBehaviour {
	public virtual void PageEnter() {
		gameObject.SetActive(true);
	}

	public virtual void PageExit() {
		gameObject.SetActive(false);
	}

}
