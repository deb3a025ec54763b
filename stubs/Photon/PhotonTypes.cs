// Stand-in for the plain data types of Photon PUN (players, rooms, lobbies, options, RPC targets,
// message info and serialize streams). The Photon PUN client and the Photon server cannot be had
// here; this is an in-process plain stand-in (see PhotonSim.cs for the server it talks to).
using System;
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>Marks a method that PhotonView.RPC may call.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum LobbyType : byte { Default = 0, SqlLobby = 2, AsyncRandomLobby = 3 }

public enum MatchmakingMode : byte { FillRoom = 0, SerialMatching = 1, RandomMatching = 2 }

public enum CloudRegionCode { eu, us, asia, jp, au, usw, sa, cae, kr, @in, none }

/// <summary>A lobby identified by name and type; a null or empty name is the default lobby.</summary>
public class TypedLobby
{
    public string name;
    public LobbyType type;
    public static readonly TypedLobby Default = new TypedLobby();

    public TypedLobby() { name = string.Empty; type = LobbyType.Default; }
    public TypedLobby(string name, LobbyType type) { this.name = name ?? string.Empty; this.type = type; }

    internal bool SameAs(TypedLobby other)
    {
        other = other ?? Default;
        return (name ?? string.Empty) == (other.name ?? string.Empty) && type == other.type;
    }
    public override string ToString() { return "lobby '" + name + "' " + type; }
}

public class RoomOptions
{
    public byte maxPlayers;
    public bool isOpen = true;
    public bool isVisible = true;
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby = new string[0];
}

/// <summary>What the lobby shows of a room.</summary>
public class RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal Hashtable props = new Hashtable();
    internal string[] propsForLobby = new string[0];
    internal TypedLobby lobby = TypedLobby.Default;
    internal bool isOpen = true, isVisible = true;

    public string name { get; internal set; }
    public int playerCount { get { return players.Count; } }
    public byte maxPlayers { get; set; }
    public bool open { get { return isOpen; } set { isOpen = value; } }
    public Hashtable customProperties { get { return props; } }
    public bool removedFromList { get; internal set; }

    internal bool IsFull { get { return maxPlayers > 0 && players.Count >= maxPlayers; } }

    /// <summary>The room properties listed for the lobby (what an SQL lobby filter can see).</summary>
    internal Hashtable LobbyProperties
    {
        get
        {
            var h = new Hashtable();
            foreach (string k in propsForLobby) if (props.ContainsKey(k)) h[k] = props[k];
            return h;
        }
    }

    public override string ToString()
    {
        return "Room: '" + name + "' " + (isVisible ? "visible" : "hidden") + "," + (isOpen ? "open" : "closed")
            + " " + playerCount + "/" + maxPlayers + " players.";
    }
}

public class Room : RoomInfo
{
    internal int masterId;
    internal int nextActor = 1;
    internal readonly List<KeyValuePair<int, string>> buffered = new List<KeyValuePair<int, string>>();

    /// <summary>Merges into the room's properties (a null value removes the key) and tells the room.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        PhotonSim.S.SetRoomProperties(this, propertiesToSet);
    }
}

public class PhotonPlayer
{
    internal int actorID;
    internal string nick;
    internal Hashtable props = new Hashtable();
    internal Room room;            // the room this player is in on the server (remote players)
    internal bool leaving;         // a remote player whose Leave is on its way

    public readonly bool isLocal;

    public PhotonPlayer(bool isLocal, int actorID, string name)
    {
        this.isLocal = isLocal; this.actorID = actorID; nick = name ?? string.Empty;
    }

    public int ID { get { return actorID; } }
    public string name
    {
        get { return nick; }
        set { PhotonSim.S.SetPlayerName(this, value); }
    }
    public Hashtable customProperties { get { return props; } }

    /// <summary>Merges into this player's properties (a null value removes the key); the room learns of it.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        PhotonSim.S.SetPlayerProperties(this, propertiesToSet);
    }

    public override string ToString() { return "#" + actorID + " '" + nick + "'"; }
}

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;
    private readonly double time;

    public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
    {
        sender = player; time = timestamp; photonView = view;
    }

    public override string ToString() { return "[PhotonMessageInfo: Sender='" + sender + "' Senttime=" + time + "]"; }
}

/// <summary>What OnPhotonSerializeView writes to (owner) or reads from (everyone else).</summary>
public class PhotonStream
{
    private readonly bool write;
    private readonly List<object> data;
    private int readIndex;

    public PhotonStream(bool write, object[] incomingData)
    {
        this.write = write;
        data = incomingData == null ? new List<object>() : new List<object>(incomingData);
    }

    public bool isWriting { get { return write; } }
    public int Count { get { return data.Count; } }

    public void SendNext(object obj)
    {
        if (!write) { UnityEngine.Debug.LogError("Error: you cannot write/send to a stream that is being read!"); return; }
        data.Add(obj);
    }
    public object ReceiveNext()
    {
        if (write) { UnityEngine.Debug.LogError("Error: you cannot read this stream that you are writing!"); return null; }
        return readIndex < data.Count ? data[readIndex++] : null;
    }
    public object[] ToArray() { return data.ToArray(); }
}

public class Region
{
    public CloudRegionCode Code;
    public string HostAndPort;
    public int Ping;
    public override string ToString() { return "'" + Code + "' \t" + Ping + "ms \t" + HostAndPort; }
}

/// <summary>The connection object behind PhotonNetwork; only the region members are used.</summary>
public class NetworkingPeer
{
    /// <summary>The one server there is (in-process) while connected; null when not connected.</summary>
    public List<Region> AvailableRegions
    {
        get
        {
            if (!PhotonNetwork.connected) return null;
            return new List<Region> { new Region { Code = CloudRegionCode.none, HostAndPort = "in-process", Ping = PhotonNetwork.GetPing() } };
        }
    }
    public CloudRegionCode CloudRegion { get { return CloudRegionCode.none; } }
}
