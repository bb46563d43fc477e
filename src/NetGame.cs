/*
 * Syncs DFE's money, income, population and HP-bar values through a Photon observed view. The
 * writing side sends eight values and the reading side takes them back in the same order: six
 * ints, then two floats. A new value must be added at the same position in both branches, or every
 * later cast reads the wrong slot.
 */
using UnityEngine;

public class NetGame : Photon.MonoBehaviour {

    public DFE gm;

    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        if (stream.isWriting) {
            stream.SendNext(gm.leftMoney);
            stream.SendNext(gm.leftIncome);
            stream.SendNext(gm.leftPopulation);
            stream.SendNext(gm.rightMoney);
            stream.SendNext(gm.rightIncome);
            stream.SendNext(gm.rightPopulation);
            stream.SendNext(gm.hpBarA);
            stream.SendNext(gm.hpBarB);
        } else {
            gm.leftMoney = (int)stream.ReceiveNext();
            gm.leftIncome = (int) stream.ReceiveNext();
            gm.leftPopulation = (int)stream.ReceiveNext();
            gm.rightMoney = (int)stream.ReceiveNext();
            gm.rightIncome = (int)stream.ReceiveNext();
            gm.rightPopulation = (int)stream.ReceiveNext();
            gm.hpBarA = (float)stream.ReceiveNext();
            gm.hpBarB = (float)stream.ReceiveNext();
        }
    }
}
