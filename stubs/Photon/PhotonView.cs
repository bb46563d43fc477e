// Stand-in for Photon Unity Networking's views: Photon.MonoBehaviour, PhotonView, PhotonTargets,
// PhotonStream and PhotonMessageInfo. A view's RPCs and observed state reach the other players of the room
// through the stand-in server.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

public enum PhotonTargets { Others, OthersBuffered }

public struct PhotonMessageInfo
{
}

public class PhotonStream
{
    readonly List<object> values;
    int read;

    public PhotonStream(bool write, object[] incoming)
    {
        isWriting = write;
        values = new List<object>(incoming ?? new object[0]);
    }

    public bool isWriting { get; }

    public void SendNext(object value) { values.Add(value); }

    public object ReceiveNext() { return values[read++]; }

    internal object[] ToArray() { return values.ToArray(); }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    internal static readonly List<PhotonView> all = new List<PhotonView>();

    public int viewID;
    public int ownerId;
    public Component observed;
    internal bool instantiated;

    /// <summary>Owned by this player; an object of the room (owner 0) is the master client's.</summary>
    public bool isMine { get { return ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID; } }

    void Awake() { all.Add(this); }

    void OnDestroy() { all.Remove(this); }

    /// <summary>Runs the method on the others; offline there are none.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.Send(this, "rpc", new object[] { viewID, methodName, parameters }, target == PhotonTargets.OthersBuffered);
    }

    internal void Receive(string methodName, object[] parameters)
    {
        foreach (var c in gameObject.components.ToArray())
        {
            var m = Engine.Find(c.GetType(), methodName, parameters.Length);
            if (m != null && m.GetCustomAttribute<RPC>() != null) m.Invoke(c, parameters);
        }
    }

    internal void Write()
    {
        var stream = new PhotonStream(true, null);
        Serialize(stream);
        PhotonNetwork.Send(this, "serialize", new object[] { viewID, stream.ToArray() }, false);
    }

    internal void Read(object[] values) { Serialize(new PhotonStream(false, values)); }

    void Serialize(PhotonStream stream)
    {
        Engine.Find(observed.GetType(), "OnPhotonSerializeView", 2).Invoke(observed, new object[] { stream, new PhotonMessageInfo() });
    }
}
