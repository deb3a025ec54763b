// Stand-in for Photon PUN's PhotonView and Photon.MonoBehaviour. The Photon PUN client and the Photon
// server cannot be had here; this is an in-process plain stand-in (see PhotonSim.cs).
using UnityEngine;

namespace Photon
{
    /// <summary>A MonoBehaviour with a shortcut to the PhotonView on its object.</summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

/// <summary>
/// Identifies a networked object (viewID) and its owner, and sends RPCs for it. Scene views get an id
/// when they wake; PhotonNetwork.Instantiate gives each view of the copy a new id owned by the caller.
/// </summary>
public class PhotonView : UnityEngine.MonoBehaviour
{
    internal int id;
    internal int owner_;           // actor number of the owner; 0 = scene object (the master client acts for it)
    internal int creator;          // actor number of the instantiating player; 0 = scene object
    public object[] instantiationData;

    public int viewID
    {
        get { return id; }
        set { PhotonSim.S.Unregister(this); id = value; if (value != 0) PhotonSim.S.Register(this); }
    }
    public int ownerId { get { return owner_; } set { owner_ = value; } }
    public int creatorActorNr { get { return creator; } }
    public bool isSceneView { get { return creator == 0; } }

    /// <summary>The owning player (null for a scene object or an owner not in the room).</summary>
    public PhotonPlayer owner { get { return PhotonSim.S.FindPlayer(owner_); } }

    /// <summary>True when not in a room (offline play), when the local player owns it, or for a scene object on the master client.</summary>
    public bool isMine
    {
        get
        {
            if (!PhotonNetwork.inRoom) return true;
            if (owner_ == PhotonNetwork.player.ID) return true;
            return (owner_ == 0 || PhotonSim.S.FindPlayer(owner_) == null) && PhotonNetwork.isMasterClient;
        }
    }

    void Awake() { PhotonSim.S.OnViewAwake(this); }
    void OnDestroy() { PhotonSim.S.Unregister(this); }

    /// <summary>
    /// All/AllBuffered (and MasterClient on the master) run the [PunRPC] method on this object now;
    /// everything but MasterClient-on-master goes to the remote side (PhotonRemote.Log).
    /// </summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonSim.S.SendRpc(this, methodName, target, parameters ?? new object[0]);
    }

    public void TransferOwnership(int newOwnerId) { PhotonSim.S.TransferOwnership(this, newOwnerId); }

    /// <summary>Takes the view over for the local player (the owner grants it).</summary>
    public void RequestOwnership() { PhotonSim.S.TransferOwnership(this, PhotonNetwork.player.ID, true); }

    public override string ToString()
    {
        return "View (" + id + ") " + (gameObject != null ? gameObject.name : "null") + (isSceneView ? " (scene)" : "");
    }
}
