// Stand-in for the Photon cloud: an in-process server, in its own assembly so that every player of the
// process shares one. It keeps the connected players, the lobby's room list, each room's players, master
// client, properties and flags, and passes messages between the players of a room. It knows nothing of the
// game's types: what it carries are plain values.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace PhotonServer
{
    public class Peer
    {
        public int id;
        public string name;
        public Dictionary<object, object> props = new Dictionary<object, object>();
        public Room room;
        internal Action<string, object[]> deliver;
    }

    public class Room
    {
        public string name;
        public int maxPlayers;
        public bool open = true, visible = true;
        public Dictionary<object, object> props = new Dictionary<object, object>();
        public string[] lobbyProps = new string[0];
        public readonly List<Peer> players = new List<Peer>();
        internal readonly List<(int view, int owner, string kind, object[] data)> cache = new List<(int, int, string, object[])>();

        public Peer master { get { return players.Count > 0 ? players[0] : null; } }
    }

    public class Server
    {
        /// <summary>The one server of this process.</summary>
        public static Server Current = new Server();

        public bool up = true;
        public readonly string address = "localhost:5055";
        public readonly string region = "local";
        public readonly List<Peer> peers = new List<Peer>();
        public readonly List<Room> rooms = new List<Room>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        int lastPlayer, lastView = 1000;

        public int time { get { return (int)clock.ElapsedMilliseconds; } }

        /// <summary>Connects a player and joins it to the lobby; null while the server is down.</summary>
        public Peer Connect(string name, Dictionary<object, object> props, Action<string, object[]> deliver)
        {
            if (!up) return null;
            var peer = new Peer { id = ++lastPlayer, name = name, props = new Dictionary<object, object>(props), deliver = deliver };
            peers.Add(peer);
            deliver("joinedLobby", null);
            deliver("roomList", RoomList());
            return peer;
        }

        public void Disconnect(Peer peer)
        {
            if (peer.room != null) Leave(peer, false);
            peers.Remove(peer);
        }

        /// <summary>Takes the server away: every player loses its connection.</summary>
        public void Down()
        {
            up = false;
            foreach (var p in peers.ToArray()) p.deliver("lost", null);
            peers.Clear();
            rooms.Clear();
        }

        public void Up() { up = true; }

        public void CreateRoom(Peer peer, string name, int maxPlayers, Dictionary<object, object> props, string[] lobbyProps)
        {
            if (rooms.Any(r => r.name == name))
            {
                peer.deliver("createFailed", null);
                return;
            }
            var room = new Room { name = name, maxPlayers = maxPlayers, props = new Dictionary<object, object>(props), lobbyProps = lobbyProps ?? new string[0] };
            rooms.Add(room);
            Enter(peer, room);
        }

        public void JoinRoom(Peer peer, string name)
        {
            var room = rooms.FirstOrDefault(r => r.name == name);
            if (room == null || !CanJoin(room)) peer.deliver("joinFailed", null);
            else Enter(peer, room);
        }

        public void JoinRandomRoom(Peer peer)
        {
            var room = rooms.FirstOrDefault(r => r.visible && CanJoin(r));
            if (room == null) peer.deliver("randomFailed", null);
            else Enter(peer, room);
        }

        static bool CanJoin(Room room) { return room.open && (room.maxPlayers == 0 || room.players.Count < room.maxPlayers); }

        void Enter(Peer peer, Room room)
        {
            room.players.Add(peer);
            peer.room = room;
            peer.deliver("joined", null);
            foreach (var e in room.cache) peer.deliver(e.kind, e.data);
            RoomsChanged();
        }

        /// <summary>Removes the player from its room and its objects from the others; back to the lobby.</summary>
        public void Leave(Peer peer, bool toLobby = true)
        {
            var room = peer.room;
            if (room == null) return;
            room.players.Remove(peer);
            peer.room = null;
            foreach (var e in room.cache.Where(e => e.owner == peer.id && e.kind == "instantiate").ToArray())
                ToOthers(peer, room, "destroy", new object[] { e.view });
            room.cache.RemoveAll(e => e.owner == peer.id);
            if (room.players.Count == 0) rooms.Remove(room);
            if (toLobby)
            {
                peer.deliver("left", null);
                peer.deliver("roomList", RoomList());
            }
            RoomsChanged();
        }

        /// <summary>Sends to the other players of the room, and keeps the message for later joiners when asked.</summary>
        public void Send(Peer from, int view, string kind, object[] data, bool cached)
        {
            if (from.room == null) return;
            if (kind == "destroy") from.room.cache.RemoveAll(e => e.view == view);
            else if (cached) from.room.cache.Add((view, kind == "instantiate" ? (int)data[2] : from.id, kind, data));
            ToOthers(from, from.room, kind, data);
        }

        static void ToOthers(Peer from, Room room, string kind, object[] data)
        {
            foreach (var p in room.players.ToArray())
                if (p != from) p.deliver(kind, data);
        }

        public int NewViewId() { return ++lastView; }

        public void Answer(Peer peer, string kind, object[] data) { peer.deliver(kind, data); }

        /// <summary>Tells the lobby's players of a change in the open, visible rooms.</summary>
        public void RoomsChanged()
        {
            var list = RoomList();
            foreach (var p in peers)
                if (p.room == null) p.deliver("roomList", list);
        }

        object[] RoomList()
        {
            return rooms.Where(r => r.open && r.visible)
                .Select(r => (object)new object[] { r.name, r.lobbyProps.Where(r.props.ContainsKey).ToDictionary(k => (object)k, k => r.props[k]) })
                .ToArray();
        }
    }
}
