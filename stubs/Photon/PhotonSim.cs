// Stand-in for the Photon server and the PUN client's connection (neither can be had here): an
// in-process plain stand-in, not a rebuilt server. One local client (PhotonNetwork) and a server
// holding rooms in typed lobbies; the remote side (PhotonRemote) can host rooms, join, set
// properties, instantiate, send RPCs and leave. Results and everything incoming are queued and
// delivered at the start of the next frame (Engine.FrameStart) while PhotonNetwork.isMessageQueueRunning
// is true, as the usual Photon callbacks broadcast to every behaviour. Engine.Resetting clears it all.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using Object = UnityEngine.Object;

internal sealed class PhotonSim
{
    internal static PhotonSim S = new PhotonSim();

    static PhotonSim()
    {
        Engine.FrameStart += () => S.OnFrameStart();
        Engine.Resetting += () => S = new PhotonSim();
    }

    internal enum ClientState { Disconnected, Connecting, OnMaster, Joining, InRoom, Leaving }

    // Photon's error codes for failed operations.
    const short InvalidOperation = -2, NoRandomMatchFound = 32760, GameDoesNotExist = 32758, GameClosed = 32764,
                GameFull = 32765, GameIdAlreadyExists = 32766;

    // ---- client state ----
    internal ClientState state = ClientState.Disconnected;
    internal readonly PhotonPlayer local = new PhotonPlayer(true, -1, "");
    internal Room room;
    internal TypedLobby lobby;                 // the lobby the client sits in (autoJoinLobby), else null
    internal bool autoJoinLobby = true;
    internal bool queueRunning = true;
    internal int sendRate = 20, sendRateOnSerialize = 10;
    internal double connectTime;
    internal string gameVersion;
    internal readonly NetworkingPeer peer = new NetworkingPeer();
    internal bool Connected { get { return state != ClientState.Disconnected && state != ClientState.Connecting; } }

    // ---- server state ----
    readonly List<Room> rooms = new List<Room>();
    readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
    readonly Dictionary<int, int> viewCounters = new Dictionary<int, int>();
    int nextSceneView = 1;
    bool instantiating;

    // ---- remote side ----
    internal readonly List<string> log = new List<string>();
    internal readonly Dictionary<int, object[]> serialized = new Dictionary<int, object[]>();
    internal PhotonPlayer lastRemote;
    readonly List<KeyValuePair<PhotonPlayer, GameObject>> remoteObjects = new List<KeyValuePair<PhotonPlayer, GameObject>>();

    // ---- delivery queue ----
    sealed class Pending { public Action<bool> act; public int session, epoch, tick; }
    readonly List<Pending> queue = new List<Pending>();
    int session;            // changes on Disconnect: older replies are dropped
    int epoch;              // changes on entering/leaving a room: older room events are dropped
    int tick;               // frames seen; an item waits for the frame after the one it was queued in
    int resumeAfterFrame = -1;
    float lastSerialize = float.NegativeInfinity;

    /// <summary>Queues an action for the next frame start; it is told whether the client still listens (same connection, same room).</summary>
    void Enqueue(Action<bool> act, bool roomBound)
    {
        queue.Add(new Pending { act = act, session = session, epoch = roomBound ? epoch : -1, tick = tick });
    }

    void OnFrameStart()
    {
        tick++;
        if (resumeAfterFrame >= 0 && Engine.FrameCount > resumeAfterFrame) { queueRunning = true; resumeAfterFrame = -1; }
        while (queueRunning && queue.Count > 0 && queue[0].tick < tick)
        {
            Pending p = queue[0];
            queue.RemoveAt(0);
            bool listening = p.session == session && (p.epoch < 0 || p.epoch == epoch);
            try { p.act(listening); }
            catch (Exception ex) { Engine.Report(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex); }
        }
        if (queueRunning && state == ClientState.InRoom) SerializeViews();
    }

    static void Send(string message, params object[] args) { Engine.Broadcast(message, args); }
    internal void Log(string line) { log.Add(line); }

    // ---- connection ----
    internal bool Connect(string version)
    {
        if (state != ClientState.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
            return false;
        }
        gameVersion = version;
        state = ClientState.Connecting;
        Enqueue(ok =>
        {
            if (!ok) return;
            connectTime = Time.realtimeSinceStartup;
            ArriveOnMaster();
        }, false);
        return true;
    }

    void ArriveOnMaster()
    {
        state = ClientState.OnMaster;
        if (autoJoinLobby) { lobby = TypedLobby.Default; Send("OnJoinedLobby"); }
        else { lobby = null; Send("OnConnectedToMaster"); }
    }

    internal void Disconnect()
    {
        if (state == ClientState.Disconnected) return;
        if (state == ClientState.InRoom) { Log("Disconnect (left room '" + room.name + "')"); ServerRemove(room, local); }
        room = null;
        local.actorID = -1;
        lobby = null;
        state = ClientState.Disconnected;
        epoch++;
        session++;
        Enqueue(ok => { if (ok) Send("OnDisconnectedFromPhoton"); }, false);
    }

    bool ReadyOnMaster(string op)
    {
        if (state == ClientState.OnMaster) return true;
        Debug.LogError(op + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster. State: " + state);
        return false;
    }

    // ---- matchmaking ----
    Room FindRoom(string name) { return rooms.FirstOrDefault(r => r.name == name); }

    internal bool CreateRoom(string roomName, RoomOptions options, TypedLobby typedLobby)
    {
        if (!ReadyOnMaster("CreateRoom")) return false;
        state = ClientState.Joining;
        options = options ?? new RoomOptions();
        TypedLobby lb = typedLobby ?? lobby ?? TypedLobby.Default;
        Hashtable props = Copy(options.customRoomProperties);
        string[] forLobby = (options.customRoomPropertiesForLobby ?? new string[0]).ToArray();
        Enqueue(ok =>
        {
            if (!ok) return;
            string n = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
            if (FindRoom(n) != null)
            {
                state = ClientState.OnMaster;
                Send("OnPhotonCreateRoomFailed", (object)new object[] { GameIdAlreadyExists, "A game with the specified id already exist." });
                return;
            }
            var r = new Room { name = n, maxPlayers = options.maxPlayers, isOpen = options.isOpen, isVisible = options.isVisible, lobby = lb, propsForLobby = forLobby };
            Merge(r.props, props);
            rooms.Add(r);
            EnterRoom(r, "CreateRoom");
            r.masterId = local.ID;
            Send("OnCreatedRoom");
            Send("OnJoinedRoom");
        }, false);
        return true;
    }

    internal bool JoinRoom(string roomName)
    {
        if (!ReadyOnMaster("JoinRoom")) return false;
        state = ClientState.Joining;
        Enqueue(ok =>
        {
            if (!ok) return;
            Room r = FindRoom(roomName);
            if (r == null) JoinFailed("OnPhotonJoinRoomFailed", GameDoesNotExist, "Game does not exist");
            else if (!r.isOpen) JoinFailed("OnPhotonJoinRoomFailed", GameClosed, "Game closed");
            else if (r.IsFull) JoinFailed("OnPhotonJoinRoomFailed", GameFull, "Game full");
            else { EnterRoom(r, "JoinRoom"); Send("OnJoinedRoom"); }
        }, false);
        return true;
    }

    internal bool JoinRandomRoom(Hashtable expected, byte expectedMaxPlayers, TypedLobby typedLobby, string sqlFilter)
    {
        if (!ReadyOnMaster("JoinRandomRoom")) return false;
        state = ClientState.Joining;
        TypedLobby lb = typedLobby ?? lobby ?? TypedLobby.Default;
        Hashtable want = Copy(expected);
        Enqueue(ok =>
        {
            if (!ok) return;
            Room found = null;
            string error = null;
            foreach (Room r in rooms)
            {
                if (!r.lobby.SameAs(lb) || !r.isOpen || !r.isVisible || r.IsFull) continue;
                if (expectedMaxPlayers > 0 && r.maxPlayers != expectedMaxPlayers) continue;
                if (want.Any(kv => !ValuesEqual(r.props[kv.Key], kv.Value))) continue;
                if (lb.type == LobbyType.SqlLobby && !string.IsNullOrWhiteSpace(sqlFilter))
                {
                    try { if (!SqlLobbyFilter.Matches(sqlFilter, r.LobbyProperties)) continue; }
                    catch (FormatException e) { error = e.Message; break; }
                }
                found = r;
                break;
            }
            if (error != null) JoinFailed("OnPhotonRandomJoinFailed", InvalidOperation, "Invalid SQL filter '" + sqlFilter + "': " + error);
            else if (found == null) JoinFailed("OnPhotonRandomJoinFailed", NoRandomMatchFound, "No match found");
            else { EnterRoom(found, "JoinRandomRoom"); Send("OnJoinedRoom"); }
        }, false);
        return true;
    }

    void JoinFailed(string callback, short code, string message)
    {
        state = ClientState.OnMaster;
        Send(callback, (object)new object[] { code, message });
    }

    void EnterRoom(Room r, string how)
    {
        local.actorID = r.nextActor++;
        r.players.Add(local);
        room = r;
        lobby = null;
        state = ClientState.InRoom;
        epoch++;
        Log(how + " '" + r.name + "' " + Format(r.props) + " as " + local + " " + Format(local.props));
    }

    internal bool LeaveRoom()
    {
        if (state != ClientState.InRoom)
        {
            Debug.LogWarning("PhotonNetwork.LeaveRoom() failed: not in a room. State: " + state);
            return false;
        }
        Log("LeaveRoom '" + room.name + "'");
        ServerRemove(room, local);
        room = null;
        local.actorID = -1;
        state = ClientState.Leaving;
        epoch++;
        Enqueue(ok =>
        {
            if (!ok) return;
            // back on the master server the frame after OnLeftRoom (queued first, so a Disconnect in OnLeftRoom drops it)
            Enqueue(ok2 => { if (ok2) ArriveOnMaster(); }, false);
            Send("OnLeftRoom");
        }, false);
        return true;
    }

    /// <summary>The server side of a player leaving a room: the lowest actor left becomes master; an empty room is gone.</summary>
    void ServerRemove(Room r, PhotonPlayer p)
    {
        r.players.Remove(p);
        if (r.players.Count == 0) { rooms.Remove(r); r.removedFromList = true; return; }
        if (r.masterId == p.ID) r.masterId = r.players.Min(x => x.ID);
    }

    internal List<Room> AllRooms() { return rooms.ToList(); }

    internal PhotonPlayer[] OtherPlayers()
    {
        if (state != ClientState.InRoom) return new PhotonPlayer[0];
        return room.players.Where(p => !p.isLocal).OrderBy(p => p.ID).ToArray();
    }
    internal PhotonPlayer FindPlayer(int actor)
    {
        if (actor <= 0 || state != ClientState.InRoom) return null;
        return room.players.FirstOrDefault(p => p.ID == actor);
    }

    // ---- properties ----
    internal void SetPlayerName(PhotonPlayer p, string name)
    {
        p.nick = name ?? string.Empty;
        if (p.isLocal && state == ClientState.InRoom) Log("PlayerName " + p);
    }

    internal void SetPlayerProperties(PhotonPlayer p, Hashtable props)
    {
        if (props == null) return;
        Hashtable copy = Copy(props);
        Merge(p.props, copy);
        if (state == ClientState.InRoom && room.players.Contains(p))
        {
            Log("PlayerProps " + p + " " + Format(copy));
            Enqueue(ok => { if (ok) Send("OnPhotonPlayerPropertiesChanged", (object)new object[] { p, copy }); }, true);
        }
    }

    internal void SetRoomProperties(Room r, Hashtable props)
    {
        if (props == null) return;
        Hashtable copy = Copy(props);
        Merge(r.props, copy);
        if (state == ClientState.InRoom && r == room)
        {
            Log("RoomProps '" + r.name + "' " + Format(copy));
            Enqueue(ok => { if (ok) Send("OnPhotonCustomRoomPropertiesChanged", copy); }, true);
        }
    }

    static Hashtable Copy(Hashtable h)
    {
        var c = new Hashtable();
        if (h != null) foreach (KeyValuePair<object, object> kv in h) c[kv.Key] = kv.Value;
        return c;
    }
    static void Merge(Hashtable target, Hashtable changes)
    {
        foreach (KeyValuePair<object, object> kv in changes)
        {
            if (kv.Value == null) target.Remove(kv.Key);
            else target[kv.Key] = kv.Value;
        }
    }
    static bool ValuesEqual(object a, object b)
    {
        if (SqlLobbyFilter.IsNumber(a) && SqlLobbyFilter.IsNumber(b))
            return Convert.ToDouble(a, CultureInfo.InvariantCulture) == Convert.ToDouble(b, CultureInfo.InvariantCulture);
        return Equals(a, b);
    }

    // ---- views ----
    internal void OnViewAwake(PhotonView v)
    {
        if (instantiating) return;   // PhotonNetwork.Instantiate numbers the copy's views itself
        PhotonView other;
        if (v.id == 0 || (views.TryGetValue(v.id, out other) && !ReferenceEquals(other, v) && other != null))
            v.id = NextSceneViewId();
        views[v.id] = v;
    }
    internal void Register(PhotonView v) { if (v.id != 0) views[v.id] = v; }
    internal void Unregister(PhotonView v)
    {
        PhotonView o;
        if (v.id != 0 && views.TryGetValue(v.id, out o) && ReferenceEquals(o, v)) views.Remove(v.id);
    }
    internal List<PhotonView> LiveViews()
    {
        return views.Values.Where(v => v != null && v.gameObject.inScene).OrderBy(v => v.id).ToList();
    }
    internal PhotonView FindView(int id)
    {
        PhotonView v;
        return views.TryGetValue(id, out v) && v != null ? v : null;
    }
    int NextSceneViewId()
    {
        while (FindView(nextSceneView) != null) nextSceneView++;
        return nextSceneView++;
    }
    internal int NextViewId(int actor)
    {
        int n;
        viewCounters.TryGetValue(actor, out n);
        viewCounters[actor] = ++n;
        return actor * 1000 + n;
    }

    internal GameObject InstantiateLocal(string prefabName, Vector3 position, Quaternion rotation, object[] data)
    {
        if (state != ClientState.InRoom)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current state: " + state);
            return null;
        }
        return Instantiate(prefabName, position, rotation, data, local, 0);
    }

    /// <summary>Resources.Load + copy; every view of the copy gets a new id owned by the instantiating player; OnPhotonInstantiate follows.</summary>
    internal GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, object[] data, PhotonPlayer owner, int firstId)
    {
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            string msg = "Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)";
            if (owner.isLocal) Debug.LogError(msg); else Engine.Log("[photon remote] " + msg);
            return null;
        }
        GameObject go;
        instantiating = true;
        try { go = (GameObject)Object.Instantiate(prefab, position, rotation); }
        finally { instantiating = false; }
        PhotonView[] vs = go.GetComponentsInChildren<PhotonView>(true);
        for (int i = 0; i < vs.Length; i++)
        {
            Unregister(vs[i]);
            vs[i].id = i == 0 && firstId > 0 ? firstId : NextViewId(owner.ID);
            vs[i].owner_ = owner.ID;
            vs[i].creator = owner.ID;
            vs[i].instantiationData = data;
            views[vs[i].id] = vs[i];
        }
        if (owner.isLocal)
            Log("Instantiate \"" + prefabName + "\" views [" + string.Join(", ", vs.Select(v => v.id.ToString())) + "] at " + Format(position));
        else
            remoteObjects.Add(new KeyValuePair<PhotonPlayer, GameObject>(owner, go));
        var info = new PhotonMessageInfo(owner, PhotonNetwork.time, vs.Length > 0 ? vs[0] : null);
        foreach (UnityEngine.MonoBehaviour mb in go.GetComponents<UnityEngine.MonoBehaviour>())
            Engine.SendMessage(mb, "OnPhotonInstantiate", info);
        return go;
    }

    internal void TransferOwnership(PhotonView view, int newOwner, bool request = false)
    {
        if (view.owner_ == newOwner) return;
        view.owner_ = newOwner;
        if (state == ClientState.InRoom) Log((request ? "RequestOwnership" : "TransferOwnership") + " view " + view.id + " -> #" + newOwner);
    }

    internal void RemoveRPCs(PhotonView view)
    {
        if (state != ClientState.InRoom || view == null) return;
        room.buffered.RemoveAll(b => b.Key == view.id);
        Log("RemoveRPCs view " + view.id);
    }

    internal void LoadLevel(object level)
    {
        if (state == ClientState.InRoom) Log("LoadLevel " + Format(level));
        queueRunning = false;                 // as PUN: paused until the scene has loaded
        resumeAfterFrame = Engine.FrameCount;
        if (level is int) Application.LoadLevel((int)level); else Application.LoadLevel((string)level);
    }

    internal int Ping()
    {
        if (!Connected) return 0;
        // PUN's GetPing reports the round trip to the Photon server, but this stub only times a
        // local method call that returns its argument at once, so the rounded result is near 0,
        // and it is exactly 0 whenever the client is not connected.
        var watch = System.Diagnostics.Stopwatch.StartNew();
        object echo = Echo(new byte[] { 1 });
        watch.Stop();
        return echo == null ? 0 : (int)Math.Round(watch.Elapsed.TotalMilliseconds);
    }
    static object Echo(object payload) { return payload; }

    // ---- RPCs ----
    internal void SendRpc(PhotonView view, string method, PhotonTargets target, object[] args)
    {
        if (state != ClientState.InRoom)
        {
            Debug.LogError("PhotonView.RPC(\"" + method + "\") on " + view + " failed: RPCs can only be sent in rooms. State: " + state);
            return;
        }
        if (view.id == 0) { view.id = NextSceneViewId(); views[view.id] = view; }
        bool runNow = false, toRemote = false, viaServer = false, buffer = false;
        switch (target)
        {
            case PhotonTargets.All: runNow = toRemote = true; break;
            case PhotonTargets.AllBuffered: runNow = toRemote = buffer = true; break;
            case PhotonTargets.Others: toRemote = true; break;
            case PhotonTargets.OthersBuffered: toRemote = buffer = true; break;
            case PhotonTargets.MasterClient: if (PhotonNetwork.isMasterClient) runNow = true; else toRemote = true; break;
            case PhotonTargets.AllViaServer: viaServer = toRemote = true; break;
            case PhotonTargets.AllBufferedViaServer: viaServer = toRemote = buffer = true; break;
        }
        var info = new PhotonMessageInfo(local, PhotonNetwork.time, view);
        if (toRemote)
        {
            string line = "RPC " + target + " view " + view.id + " " + method + "(" + FormatArgs(args) + ")";
            Log(line);
            if (buffer) room.buffered.Add(new KeyValuePair<int, string>(view.id, line));
        }
        if (runNow) InvokeRpc(view, method, args, info, false);
        if (viaServer) Enqueue(ok => { if (ok && view != null) InvokeRpc(view, method, args, info, false); }, true);
    }

    /// <summary>Runs the [PunRPC] method on every behaviour of the view's object that has it (PhotonMessageInfo appended when declared).</summary>
    internal int InvokeRpc(PhotonView view, string method, object[] args, PhotonMessageInfo info, bool fromRemote)
    {
        int calls = 0;
        foreach (UnityEngine.MonoBehaviour mb in view.gameObject.GetComponents<UnityEngine.MonoBehaviour>())
        {
            MethodInfo m;
            object[] call;
            if (!FindRpc(mb.GetType(), method, args, info, out m, out call)) continue;
            calls++;
            object result;
            try { result = m.Invoke(mb, call); }
            catch (TargetInvocationException ex)
            {
                if (!fromRemote) ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                Engine.Report(ex.InnerException);
                continue;
            }
            IEnumerator routine = result as IEnumerator;
            if (routine != null) mb.StartCoroutine(routine);
        }
        if (calls == 0)
        {
            string msg = "PhotonView with ID " + view.id + " has no method \"" + method + "\" marked with the [PunRPC] property that takes ("
                + string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name)) + ")";
            if (fromRemote) Engine.Log("[photon remote] " + msg); else Debug.LogError(msg);
        }
        return calls;
    }

    static bool FindRpc(Type type, string name, object[] args, PhotonMessageInfo info, out MethodInfo found, out object[] call)
    {
        for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != name || !m.IsDefined(typeof(PunRPC), true)) continue;
                ParameterInfo[] ps = m.GetParameters();
                bool withInfo = ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(PhotonMessageInfo);
                if (ps.Length != args.Length && !withInfo) continue;
                var c = new object[ps.Length];
                bool fits = true;
                for (int i = 0; i < args.Length && fits; i++) fits = TryConvert(args[i], ps[i].ParameterType, out c[i]);
                if (!fits) continue;
                if (withInfo) c[args.Length] = info;
                found = m; call = c;
                return true;
            }
        }
        found = null; call = null;
        return false;
    }

    static bool TryConvert(object a, Type t, out object r)
    {
        r = a;
        if (a == null) return !t.IsValueType || Nullable.GetUnderlyingType(t) != null;
        if (t.IsInstanceOfType(a)) return true;
        if (!SqlLobbyFilter.IsNumber(a)) return false;
        if (t.IsEnum) { r = Enum.ToObject(t, Convert.ToInt64(a, CultureInfo.InvariantCulture)); return true; }
        if (t.IsPrimitive && t != typeof(bool) && t != typeof(char) || t == typeof(decimal))
        {
            r = Convert.ChangeType(a, t, CultureInfo.InvariantCulture);
            return true;
        }
        return false;
    }

    // ---- serialization of owned views (OnPhotonSerializeView), sendRateOnSerialize times a second ----
    void SerializeViews()
    {
        float now = Time.realtimeSinceStartup;
        float interval = sendRateOnSerialize > 0 ? 1f / sendRateOnSerialize : 0.1f;
        if (now - lastSerialize < interval - 0.0001f) return;
        lastSerialize = now;
        foreach (PhotonView v in views.Values.ToList())
        {
            if (v == null || !v.enabled || !v.gameObject.activeInHierarchy || !v.gameObject.inScene || !v.isMine) continue;
            var stream = new PhotonStream(true, null);
            CallSerialize(v, stream, local);
            if (stream.Count > 0) serialized[v.id] = stream.ToArray();
        }
    }
    internal void CallSerialize(PhotonView v, PhotonStream stream, PhotonPlayer sender)
    {
        var info = new PhotonMessageInfo(sender, PhotonNetwork.time, v);
        foreach (UnityEngine.MonoBehaviour mb in v.gameObject.GetComponents<UnityEngine.MonoBehaviour>())
            if (mb.enabled && !(mb is PhotonView)) Engine.SendMessage(mb, "OnPhotonSerializeView", stream, info);
    }

    // ---- the remote side (PhotonRemote) ----
    bool InLocalRoom(PhotonPlayer p) { return p != null && state == ClientState.InRoom && p.room == room; }

    /// <summary>The remote player in the local client's room, else the remote created last.</summary>
    internal PhotonPlayer RemotePlayer
    {
        get
        {
            PhotonPlayer p = OtherPlayers().FirstOrDefault(o => !o.leaving);
            return p ?? (lastRemote != null && !lastRemote.leaving ? lastRemote : null);
        }
    }

    internal bool RemoteHostRoom(string roomName, int c0, TypedLobby lb, string playerName, Hashtable playerProps, int maxPlayers)
    {
        string n = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
        if (FindRoom(n) != null) return false;
        var r = new Room { name = n, maxPlayers = (byte)maxPlayers, lobby = lb, propsForLobby = new[] { "C0" } };
        r.props["C0"] = c0;
        var p = new PhotonPlayer(false, r.nextActor++, playerName);
        Merge(p.props, Copy(playerProps));
        p.room = r;
        r.players.Add(p);
        r.masterId = p.ID;
        rooms.Add(r);
        lastRemote = p;
        return true;
    }

    internal bool RemoteJoin(string playerName, Hashtable props)
    {
        if (state != ClientState.InRoom) return false;
        Room r = room;
        int pending = remoteJoining.Count(j => j.room == r);
        if (!r.isOpen || (r.maxPlayers > 0 && r.players.Count + pending >= r.maxPlayers)) return false;
        var p = new PhotonPlayer(false, r.nextActor++, playerName);
        Merge(p.props, Copy(props));
        p.room = r;
        lastRemote = p;
        remoteJoining.Add(p);
        Enqueue(ok =>
        {
            remoteJoining.Remove(p);
            if (!ok || !rooms.Contains(r) || r.IsFull) { p.room = null; if (lastRemote == p) lastRemote = null; return; }
            r.players.Add(p);
            foreach (KeyValuePair<int, string> b in r.buffered) Log("(buffered, to " + p + ") " + b.Value);
            Send("OnPhotonPlayerConnected", p);
        }, true);
        return true;
    }
    readonly List<PhotonPlayer> remoteJoining = new List<PhotonPlayer>();

    internal bool RemoteSetProperties(Hashtable props)
    {
        PhotonPlayer p = RemotePlayer;
        if (p == null || props == null) return false;
        Hashtable copy = Copy(props);
        if (InLocalRoom(p))
            Enqueue(ok =>
            {
                Merge(p.props, copy);
                if (ok && room != null && room.players.Contains(p)) Send("OnPhotonPlayerPropertiesChanged", (object)new object[] { p, copy });
            }, true);
        else Merge(p.props, copy);
        return true;
    }

    internal bool RemoteRpc(int viewID, string method, object[] args)
    {
        PhotonPlayer p = RemotePlayer;
        if (!InLocalRoom(p)) return false;
        args = args ?? new object[0];
        Enqueue(ok =>
        {
            if (!ok) return;
            PhotonView v = FindView(viewID);
            if (v == null) { Engine.Log("[photon remote] RPC \"" + method + "\" for view " + viewID + ": no such PhotonView here"); return; }
            InvokeRpc(v, method, args, new PhotonMessageInfo(p, PhotonNetwork.time, v), true);
        }, true);
        return true;
    }

    internal int RemoteInstantiate(string prefabName, Vector3 position, Quaternion rotation)
    {
        PhotonPlayer p = RemotePlayer;
        if (!InLocalRoom(p) || !(Resources.Load(prefabName) is GameObject)) return 0;
        int id = NextViewId(p.ID);
        Enqueue(ok => { if (ok) Instantiate(prefabName, position, rotation, null, p, id); }, true);
        return id;
    }

    internal bool RemoteLeave()
    {
        PhotonPlayer p = RemotePlayer;
        if (p == null || p.room == null) return false;
        Room r = p.room;
        p.leaving = true;
        if (InLocalRoom(p)) Enqueue(ok => RemoteDepart(p, r, ok), true);
        else RemoteDepart(p, r, false);
        return true;
    }

    void RemoteDepart(PhotonPlayer p, Room r, bool notify)
    {
        bool wasMaster = r.masterId == p.ID;
        bool present = r.players.Contains(p);
        if (present) ServerRemove(r, p);
        p.room = null;
        if (lastRemote == p) lastRemote = null;
        // as PUN's clean-up: what the leaver instantiated goes, views it took over return to their creators
        foreach (KeyValuePair<PhotonPlayer, GameObject> kv in remoteObjects.Where(k => k.Key == p).ToList())
        {
            remoteObjects.Remove(kv);
            if (kv.Value != null) Object.Destroy(kv.Value);
        }
        if (r == room)
            foreach (PhotonView v in views.Values.ToList())
                if (v != null && v.owner_ == p.ID) v.owner_ = v.creator;
        if (!notify || !present || r != room) return;
        if (wasMaster && r.players.Count > 0) Send("OnMasterClientSwitched", r.players.First(x => x.ID == r.masterId));
        Send("OnPhotonPlayerDisconnected", p);
    }

    // ---- readable one-line values for the log ----
    internal static string Format(object o)
    {
        if (o == null) return "null";
        if (o is string) return "\"" + o + "\"";
        if (o is bool) return (bool)o ? "true" : "false";
        if (o is float) return ((float)o).ToString(CultureInfo.InvariantCulture);
        if (o is double) return ((double)o).ToString(CultureInfo.InvariantCulture);
        if (o is IDictionary)
        {
            var parts = new List<string>();
            foreach (DictionaryEntry e in (IDictionary)o) parts.Add(Convert.ToString(e.Key, CultureInfo.InvariantCulture) + "=" + Format(e.Value));
            parts.Sort(StringComparer.Ordinal);
            return "{" + string.Join(", ", parts) + "}";
        }
        if (o is Array) return "[" + FormatArgs(((Array)o).Cast<object>().ToArray()) + "]";
        if (o is IFormattable) return ((IFormattable)o).ToString(null, CultureInfo.InvariantCulture);
        return o.ToString();
    }
    internal static string FormatArgs(object[] args) { return string.Join(", ", args.Select(Format)); }
}
