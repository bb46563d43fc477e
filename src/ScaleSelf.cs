/*
 * Each frame, eases the sprite's width and height toward 56 by a fifth of the remaining gap.
 */
using UnityEngine;

public class ScaleSelf : MonoBehaviour {
	private UISprite spt;
	public float size = 0f;

	void Start () {
		spt = GetComponent<UISprite>();
	}

	void Update () {
		this.size += ( 56 - size ) * 0.2f;
		spt.height = spt.width = (int)size;
	}
}
