// Stand-in for Photon PUN's PhotonNetwork facade. The Photon PUN client and the Photon server cannot
// be had here; this is an in-process plain stand-in: the calls go to PhotonSim (one local client and
// a server with rooms in typed lobbies), and the results arrive as the usual callbacks
// (OnConnectedToMaster, OnJoinedRoom, OnPhotonRandomJoinFailed …) at the start of the next frame.
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
    static PhotonSim S { get { return PhotonSim.S; } }

    // ---- state ----
    public static bool connected { get { return S.Connected; } }
    public static bool connecting { get { return S.state == PhotonSim.ClientState.Connecting; } }
    public static bool inRoom { get { return S.state == PhotonSim.ClientState.InRoom; } }
    public static Room room { get { return inRoom ? S.room : null; } }
    public static PhotonPlayer player { get { return S.local; } }
    public static bool isMasterClient { get { return inRoom && S.room.masterId == S.local.ID; } }

    /// <summary>The other players in the current room, by actor number (empty when not in a room).</summary>
    public static PhotonPlayer[] otherPlayers { get { return S.OtherPlayers(); } }

    public static string playerName { get { return S.local.name; } set { S.local.name = value; } }

    /// <summary>Seconds since the connection was made (0 when not connected).</summary>
    public static double time { get { return S.Connected ? (double)Time.realtimeSinceStartup - S.connectTime : 0.0; } }

    public static bool autoJoinLobby { get { return S.autoJoinLobby; } set { S.autoJoinLobby = value; } }
    /// <summary>While false, nothing incoming is delivered (callbacks, RPCs, remote events wait).</summary>
    public static bool isMessageQueueRunning { get { return S.queueRunning; } set { S.queueRunning = value; } }
    public static int sendRate { get { return S.sendRate; } set { S.sendRate = value; } }
    public static int sendRateOnSerialize { get { return S.sendRateOnSerialize; } set { S.sendRateOnSerialize = value; } }
    public static NetworkingPeer networkingPeer { get { return S.peer; } }

    // ---- connection and matchmaking ----
    public static bool ConnectUsingSettings(string gameVersion) { return S.Connect(gameVersion); }
    public static void Disconnect() { S.Disconnect(); }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return S.CreateRoom(roomName, roomOptions, typedLobby);
    }
    public static bool JoinRoom(string roomName) { return S.JoinRoom(roomName); }
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType,
                                      TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers = null)
    {
        return S.JoinRandomRoom(expectedCustomRoomProperties, expectedMaxPlayers, typedLobby, sqlLobbyFilter);
    }
    public static bool LeaveRoom() { return S.LeaveRoom(); }

    // ---- objects and scenes ----
    /// <summary>Loads Resources/prefabName, copies it, gives its views new ids owned by the local player and sends OnPhotonInstantiate.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        return S.InstantiateLocal(prefabName, position, rotation, null);
    }

    /// <summary>Pauses the message queue until the scene has loaded (as PUN does) and loads it.</summary>
    public static void LoadLevel(int levelNumber) { S.LoadLevel(levelNumber); }

    public static void RemoveRPCs(PhotonView targetPhotonView) { S.RemoveRPCs(targetPhotonView); }

    /// <summary>The measured round trip of a tiny exchange with the in-process server, in ms.</summary>
    public static int GetPing() { return S.Ping(); }
}
