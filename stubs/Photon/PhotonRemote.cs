// The remote side of the Photon stand-in (the Photon PUN client and the Photon server cannot be had
// here; this is an in-process plain stand-in): lets the host's `remote …` commands and the tests play
// the other client of an online match, as master or not. What the remote does reaches the local
// client like network traffic: at the start of the next frame, while PhotonNetwork.isMessageQueueRunning
// is true.
// Everything the local client sends while in a room is written to Log, one readable line each.
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonRemote
{
    /// <summary>The SQL lobby the game's matchmaking uses (mOnlineControl); HostRoom's lobby when none is named.</summary>
    public const string DefaultLobbyName = "LacrosseArenaLobby";

    /// <summary>
    /// A remote client creates an open, visible room in a typed lobby (null name: DefaultLobbyName; "" with
    /// LobbyType.Default: the default lobby) with lobby property C0, and stays in it as its master with the
    /// given name and player properties. The local client can then find it with JoinRandomRoom / JoinRoom.
    /// False when a room of that name exists. Can be called again for more rooms (one remote host each).
    /// </summary>
    public static bool HostRoom(string roomName, int c0, string lobbyName = null, LobbyType type = LobbyType.SqlLobby,
                                string playerName = "Remote", Hashtable playerProps = null, int maxPlayers = 2)
    {
        var lobby = new TypedLobby(lobbyName ?? DefaultLobbyName, type);
        return PhotonSim.S.RemoteHostRoom(roomName, c0, lobby, playerName, playerProps, maxPlayers);
    }

    /// <summary>
    /// A remote player joins the local client's current room with these custom properties →
    /// OnPhotonPlayerConnected(player) next frame; then otherPlayers includes it. False when the local
    /// client is not in a room or the room is closed or full.
    /// </summary>
    public static bool Join(string playerName, Hashtable props)
    {
        return PhotonSim.S.RemoteJoin(playerName, props);
    }

    /// <summary>Merges into the remote player's custom properties (null value removes a key) → OnPhotonPlayerPropertiesChanged next frame.</summary>
    public static bool SetProperties(Hashtable props)
    {
        return PhotonSim.S.RemoteSetProperties(props);
    }

    /// <summary>
    /// The remote sends an RPC to a local view: next frame the [PunRPC] method runs on that view's object
    /// with a PhotonMessageInfo whose sender is the remote player. Numbers are converted to the declared
    /// parameter types. False when the remote is not in the local client's room.
    /// </summary>
    public static bool Rpc(int viewID, string method, params object[] args)
    {
        return PhotonSim.S.RemoteRpc(viewID, method, args);
    }

    /// <summary>
    /// The remote (as master, say) instantiates Resources/prefabName: next frame it arrives here as
    /// PhotonNetwork.Instantiate's copy does at another client, its views owned by the remote, then
    /// OnPhotonInstantiate. Returns the first view's id (the remote's next one); 0 when the remote is
    /// not in the local client's room or there is no such prefab.
    /// </summary>
    public static int Instantiate(string prefabName, Vector3 position, Quaternion rotation)
    {
        return PhotonSim.S.RemoteInstantiate(prefabName, position, rotation);
    }

    /// <summary>
    /// The remote leaves its room → OnPhotonPlayerDisconnected(player) next frame (OnMasterClientSwitched first
    /// when it was master and the local client takes over). What it instantiated is destroyed and views it
    /// owned return to their creators.
    /// </summary>
    public static bool Leave()
    {
        return PhotonSim.S.RemoteLeave();
    }

    /// <summary>
    /// Everything the local client sent while in a room, one line each, e.g.
    /// <c>CreateRoom 'ABC' {C0=3} as #1 'Me' {LOADED=0, R=0}</c>, <c>PlayerProps #1 'Me' {Ready=1}</c>,
    /// <c>RoomProps 'ABC' {Start=1}</c>, <c>Instantiate "Ball" views [1001] at (0.0, 1.0, 0.0)</c>,
    /// <c>RPC Others view 1001 Set_Ball()</c>, <c>TransferOwnership view 1005 -> #2</c>, <c>RemoveRPCs view 1001</c>,
    /// <c>LoadLevel 1</c>, <c>LeaveRoom 'ABC'</c>, <c>Disconnect (left room 'ABC')</c>.
    /// </summary>
    public static List<string> Log { get { return PhotonSim.S.log; } }
    public static void ClearLog() { PhotonSim.S.log.Clear(); }

    /// <summary>The live PhotonViews, for the host's display: "1001 Ball(Clone) owner #1 mine".</summary>
    public static List<string> Views()
    {
        var list = new List<string>();
        foreach (PhotonView v in PhotonSim.S.LiveViews())
            list.Add(v.viewID + " " + v.gameObject.name + " owner #" + v.ownerId + (v.isMine ? " mine" : ""));
        return list;
    }

    /// <summary>The rooms on the server, for the host's display: "name players/max open|closed lobby {props}".</summary>
    public static List<string> Rooms()
    {
        var list = new List<string>();
        foreach (RoomInfo r in PhotonSim.S.AllRooms())
            list.Add("'" + r.name + "' " + r.playerCount + "/" + r.maxPlayers + (r.open ? " open " : " closed ") + r.lobby + " " + PhotonSim.Format(r.customProperties));
        return list;
    }
}
