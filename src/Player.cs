/*
 * Networked player marker: each frame Update copies id and selected into slots 0 and 1 of DFE's p1
 * when isLeft is 1, or of p2 otherwise. OnPhotonSerializeView syncs id, selected and isLeft in
 * that order. The ShowEmoji RPC is forwarded to others by the owner and shows a pooled emoji
 * message on every client.
 */
using UnityEngine;

public class Player : Photon.MonoBehaviour {

    public int id;
    public int isLeft;
    public int selected = 1;

    private float width;

	void Update () {
        if (isLeft == 1) {
            DFE.instance.p1[0] = id;
            DFE.instance.p1[1] = selected;
        } else {
            DFE.instance.p2[0] = id;
            DFE.instance.p2[1] = selected;
        }
	}

    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        if (stream.isWriting) {
            stream.SendNext(id);
            stream.SendNext(selected);
            stream.SendNext(isLeft);
        } else {
            id = (int)stream.ReceiveNext();
            selected = (int)stream.ReceiveNext();
            isLeft = (int)stream.ReceiveNext();
        }
    }

    [RPC]
    public void ShowEmoji (int id) {
        // Only the owner forwards the RPC; receivers run it with isMine false, so it does not echo
        // back.
        if (photonView.isMine) {
            photonView.RPC("ShowEmoji", PhotonTargets.Others, id);
        }

        // The x position of "msgPos" is read the first time and cached; zero means it has not been
        // read yet.
        if (width == 0) {
            width = GameObject.Find("msgPos").GetComponent<Transform>().localPosition.x;
        }

        // The left player's messages use +width, others use -width; the int overload of
        // Random.Range gives a y from -125 to 124.
        Vector3 pos = new Vector3(isLeft == 1 ? width : -width, Random.Range(-125, 125), 0);

        EmojiMsg msg = GameObjectPool.Instantiate<EmojiMsg>("msg", null, pos);
        msg.transform.localScale = Vector3.zero;
        msg.sprite.spriteName = "stamp" + id;
        msg.transform.localPosition = pos;

		// On the right side the x scale tweens to -1, mirroring the message. The message then
		// drifts to x = 0 over 3 seconds, and both fades start after a 1-second delay. Finishing
		// the background fade recycles the object, and EmojiMsg.OnEnable restores the alpha when
		// it is reused.
		TweenScale.Begin(msg.gameObject, 0.3f, new Vector3(isLeft == 1 ? 1 : -1, 1, 1));
        TweenPosition.Begin(msg.gameObject, 3, new Vector3(0, msg.transform.localPosition.y));
        
        TweenAlpha t = TweenAlpha.Begin(msg.bg.gameObject, 0.3f, 0);
        t.delay = 1;
        t.AddOnFinished(() => {
            GameObjectPool.Recycle(msg.gameObject);
        });

        TweenAlpha t1 = TweenAlpha.Begin(msg.sprite.gameObject, 0.3f, 0);
        t1.delay = 1;
    }
}
