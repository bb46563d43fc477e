// Stand-in for Photon Unity Networking's rooms and players: RoomInfo, Room, RoomOptions, TypedLobby,
// PhotonPlayer and ExitGames.Client.Photon.Hashtable. Online they read the stand-in server's state.
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }

        public Hashtable(IDictionary<object, object> values) : base(values) { }
    }
}

public class RoomOptions
{
    public int maxPlayers;
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
}

public class TypedLobby
{
}

public class RoomInfo
{
    public RoomInfo(string name, Hashtable properties)
    {
        this.name = name;
        customProperties = properties;
    }

    public string name { get; }

    public Hashtable customProperties { get; }
}

public class Room : RoomInfo
{
    readonly PhotonServer.Room server;
    readonly int max;
    bool isOpen = true, isVisible = true;

    internal Room(string name, RoomOptions options) : base(name, options.customRoomProperties ?? new Hashtable())
    {
        max = options.maxPlayers;
    }

    internal Room(PhotonServer.Room room) : base(room.name, new Hashtable(room.props))
    {
        server = room;
    }

    public int playerCount { get { return server != null ? server.players.Count : 1; } }

    public int maxPlayers { get { return server != null ? server.maxPlayers : max; } }

    public bool open
    {
        get { return server != null ? server.open : isOpen; }
        set { if (server != null) { server.open = value; PhotonServer.Server.Current.RoomsChanged(); } else isOpen = value; }
    }

    public bool visible
    {
        get { return server != null ? server.visible : isVisible; }
        set { if (server != null) { server.visible = value; PhotonServer.Server.Current.RoomsChanged(); } else isVisible = value; }
    }
}

public class PhotonPlayer
{
    internal PhotonServer.Peer peer;
    internal bool isLocal;
    internal readonly Hashtable props = new Hashtable();
    string localName = "";

    public int ID { get { return peer != null ? peer.id : -1; } }

    public string name
    {
        get { return isLocal || peer == null ? localName : peer.name; }
        set
        {
            localName = value;
            if (peer != null) peer.name = value;
        }
    }

    public bool isMasterClient { get { return isLocal ? PhotonNetwork.isMasterClient : peer.room != null && peer.room.master == peer; } }

    public Hashtable customProperties { get { return isLocal || peer == null ? props : new Hashtable(peer.props); } }

    /// <summary>Sets the properties; online they reach every player.</summary>
    public void SetCustomProperties(Hashtable properties)
    {
        foreach (var p in properties)
        {
            // A null value is kept as a value here, whereas PUN removes the key.
            props[p.Key] = p.Value;
            if (peer != null) peer.props[p.Key] = p.Value;
        }
    }
}
