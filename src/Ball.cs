/*
 * Controls a networked ball: it reads joystick or keyboard input for the player who has the ball,
 * applies velocity and ownership changes locally, and mirrors them to other Photon clients through
 * RPCs. Ownership flows through ChangeOwner, which picks the input player and the halo style and
 * moves the shared ball state manager to Owned. Ground or scenery hits move it back to Free.
 * Velocity and ownership messages carry the sender's network time, and the two stored timestamps
 * let each receiver drop messages older than its own last event. A shared bounce value is rolled
 * by the view's owner and pushed to other clients, so both sides read the same value.
 */
using UnityEngine;
using System.Linq;

public class Ball : Photon.MonoBehaviour {
    public GameObject owner;
    private Rigidbody rBody;
    public GameObject inputPlayer;
    /// <summary>
    /// Player picked as input player on the remote client; SetOpponentPlayer keeps it marked in
    /// red.
    /// </summary>
    private mPlayerControl opponentInputPlayer;
    public Collider player_Collider;
    public GameObject lastInputPlayer;
    public Transform shadowBall;
    public Transform blobPlayerSelected;
    public float timeToSelectAgain;
    public GameObject lastCandidatePlayer;
    public ParticleSystem mParticleTrail;
    [HideInInspector]
    public float fHorizontal;
    [HideInInspector]
    public float fVertical;
    public  Transform passingDest;
    public Vector3 shootingDest;
    private string playerTag = "PlayerTeam1";
    public  GameObject playerPressing { get; set; }
    public  GameObject passingPlayer { get; set; }


    private SphereCollider mCollider;
    public LayerMask unitLayer;

    public PhotonView photonView;
    public NetworkPhysic networkPhysics;

    private mPlayerControl last_Owner;
    public mHalo halo;

    [PunRPC]
    public void NetworkSetNetBounce(float nRng) { NetBounce = nRng; }
    /// <summary>
    /// Returns the value rolled on the previous call and rolls the next one, an integer from 0 to
    /// 100 because the int overload of Random.Range excludes 101. Online clients that do not own
    /// the view never roll; they return whatever NetworkSetNetBounce last stored.
    /// </summary>
    public float GetBetBounce() {
        float cBounce = NetBounce;

        if (!mArenaStateManager.instance.isOnline) {
            NetBounce = Random.Range(0, 101);
        }

        if (mArenaStateManager.instance.isOnline && photonView.isMine) {
            NetBounce = Random.Range(0, 101);
            // Sends the new roll so the other clients' next call returns the same value as this
            // one.
            photonView.RPC("NetworkSetNetBounce",PhotonTargets.Others, NetBounce);
        }

        return cBounce;
    }
    public mPlayerControl GetLastOwner() { return last_Owner; }
    public void SetLastOwner(mPlayerControl player) {
        last_Owner = player;
    }

    public float Charge_Percent = 0f;

    private void Awake() {
        shadowBall = GameObject.FindGameObjectWithTag("ShadowBall").transform;
        mCollider = gameObject.GetComponent<SphereCollider>();
        rBody = GetComponent<Rigidbody>();

        if(mArenaStateManager.instance.isOnline) {
            if(!PhotonNetwork.isMasterClient) {
                // Online, every client except the master client uses the opposing team tag.
                playerTag = "OponentTeam";
            }
        }
    }

    public Vector3 releasePosition = Vector3.zero;

    /// <summary>
    /// Network time of the last local or accepted velocity or ownership event; 0 until one happens.
    /// </summary>
    private double Current_Ball_Event_Time;
    /// <summary>
    /// Network time of the last ownership change, checked by ChangeBallOwnerNetwork before it
    /// applies a remote owner.
    /// </summary>
    private double Last_Owner_Change_Time;

    void Start() {
        owner = null;

        // A joining non-master client tells the others it has arrived, and each of them increments
        // its connected count.
        if (mArenaStateManager.instance.isOnline && !PhotonNetwork.isMasterClient) {
            photonView.RPC("SetArenaConnected",PhotonTargets.Others);
        }

        // Called once for the roll only, so the first bounce read returns a rolled value rather
        // than 0.
        GetBetBounce();

        if(PhotonNetwork.connected && photonView.isMine) {
            // Clears buffered RPCs for this view so that clients joining later do not replay old
            // calls.
            PhotonNetwork.RemoveRPCs(photonView);
        }

        timeToSelectAgain = 5f;
    }

    [PunRPC]
    public void Set_Ball() {
        mArenaController.instance.Ball = this;
        // The client that receives this call becomes team 1, and Update then mirrors its stick
        // input.
        mArenaController.instance.mTeamID = 1;
    }

    void OnPhotonInstantiate(PhotonMessageInfo info) {
        mArenaController.instance.Ball = this;
    }

    [PunRPC]
    public void SetArenaConnected() {
        mArenaStateManager.instance.numConnected++;
    }

    [PunRPC]
    public void SetArenaOnlineState(int state) {
        mArenaStateManager.instance.SetState((mArenaStateManager.InGameState)state,false);
    }
    [PunRPC]
    public void SetBallOnlineState(int state,double updateTime) {
        // Ignores a ball state stamped earlier than the newest state already applied.
        if(updateTime < mBallStateManager.instance.GetLastNetworkStateTime()) {
            return;
        }

        mBallStateManager.instance.SetState((mBallStateManager.Ball_State)state, false);
    }

    [PunRPC]
    public void UpdateBallImpulse(Vector3 _Pos, Quaternion _Rot, Vector3 _Velo) {
        // Forwards to the Ball registered on the arena controller, not necessarily this instance.
        mArenaController.instance.Ball.networkPhysics.UpdateNetworkView(_Pos,_Rot,_Velo);
    }
    [PunRPC]
    public void Init_AI() {
        mAIManager.instance.Init();
        mTargetingUI.instance.SetTargets(mArenaController.instance.playersVisit[0], mArenaController.instance.playersVisit[1], mArenaController.instance.playersVisit[2], mArenaController.instance.playersVisit[3]);
    }

    [PunRPC]
    public void Network_Goal(int teamID) {
        mArenaController.instance.Score_Goal(teamID, false);
    }

    [PunRPC]
    public void SetOppoentInputPlayer(int id) {
        SetOpponentPlayer(mArenaController.instance.GetOnlinePlayer(id));
    }

    [PunRPC]
    public void Transition_Fade() {
        mGameManager.instance.LoadArena();
    }

    void LateUpdate() {
    }

    void Update() {
        if (mArenaStateManager.instance.GetState() == mArenaStateManager.InGameState.WAITING_ON_PLAYERS) {
            return;
        }

        // The editor keys below override the joystick on each axis they press. S is checked after
        // W and D after A, so S wins when W and S are both held, and D wins when A and D are both
        // held.
        fVertical = mArenaController.instance.joystick.position.y;
        fHorizontal = mArenaController.instance.joystick.position.x;

        if (mArenaController.instance.isEditor) {
            //Handle with WASD keys
            if (Input.GetKey(KeyCode.W)) {
                fVertical = 1;

            }
            if (Input.GetKey(KeyCode.S)) {
                fVertical = -1;

            }
            if (Input.GetKey(KeyCode.A)) {
                fHorizontal = -1;

            }
            if (Input.GetKey(KeyCode.D)) {
                fHorizontal = 1;
            }
        }

        // Team 1 looks at the field from the other end, so both axes flip. A stick at (0.5, 1)
        // becomes (-0.5, -1).
        if (mArenaStateManager.instance.isOnline && mArenaController.instance.mTeamID == 1) {
            fHorizontal = fHorizontal * -1;
            fVertical = fVertical * -1;
        }

        // adjust
        if (fVertical < 0.01f && fVertical > -0.01f) {
            fVertical = 0;
        }
        if (fHorizontal < 0.01f && fHorizontal > -0.01f) {
            fHorizontal = 0;
        }
        // Keeps the shadow under the ball at a fixed height of 0.2.
        shadowBall.position = new Vector3(transform.position.x, 0.2f, transform.position.z);
    }

    public void SetVelocity(Vector3 velocity,bool updateNetwork) {
        rBody.velocity = velocity;
        Debug.Log(velocity);

        if(mArenaStateManager.instance.isOnline) {
            // Stamps the local event time even when nothing is sent, so older remote velocity
            // updates are rejected afterwards.
            Current_Ball_Event_Time = PhotonNetwork.time;

            if(updateNetwork) { 
                // Sends position, velocity and send time, and NETWORK_Change_Velocity on the
                // receivers uses that time for ordering.
                photonView.RPC("NETWORK_Change_Velocity",PhotonTargets.Others, rBody.position, rBody.velocity, PhotonNetwork.time);
            }
        }
    }

    [PunRPC]
    public void NETWORK_Change_Velocity(Vector3 pos, Vector3 velo, double networkTime) {
        // Drops an incoming velocity stamped earlier than the last local ball event; a zero stamp
        // means no event has been recorded yet, so the first message always applies.
        if (Current_Ball_Event_Time != 0 && networkTime < Current_Ball_Event_Time) {
            return;
        }

        Current_Ball_Event_Time = networkTime;
        rBody.velocity = velo;
        rBody.transform.position = pos;
    }


    public void AddForce(Vector3 force,bool updateNetwork) {
        Debug.Log("add force");
        rBody.AddForce(force);
    }

    public void AddTorque(Vector3 torque,bool updateNetwork) {
        rBody.AddTorque(torque);
    }

    public Vector3 GetVelocity() {
        return rBody.velocity;
    }

    public void SetKinematic(bool b) {
        rBody.isKinematic = b;
    }

    public void SetGravity(bool b) {
        rBody.useGravity = b;
    }

    private float NetBounce;
    void OnCollisionEnter(Collision coll) {
        // Contact with ground or scenery frees the ball only when it is not Owned. Outside the
        // PLAYING state the ball is also stopped.
        if (mBallStateManager.instance.GetState() != mBallStateManager.Ball_State.Owned) {
            if ((coll.transform.tag == "Ground") ||
                (coll.transform.tag == "Scenary")){
                if(mArenaStateManager.instance.GetState() != mArenaStateManager.InGameState.PLAYING) { 
                    SetVelocity(Vector3.zero,false);
                }
                if(owner != null) {
                    // Passes false, so the release is not broadcast; each client finds the
                    // collision itself.
                    ChangeOwner(null,false);
                }
                halo.MakeFree();

                mBallStateManager.instance.SetState(mBallStateManager.Ball_State.Free,false);
            }
        }

        // Volume scales with impact speed: a relative speed of 15 gives 0.5, and 30 or more gives
        // full volume. Contacts at speed 1 or less make no sound.
        if (coll.relativeVelocity.magnitude > 1) {
            GetComponent<AudioSource>().volume = coll.relativeVelocity.magnitude / 30;
            GetComponent<AudioSource>().Play();
        }

    }

    [PunRPC]
    public void Bounce_SFX(float volume) { 
        GetComponent<AudioSource>().volume = volume;
        GetComponent<AudioSource>().Play();
    }

    public float Movement_Modification = 1;
    /// <summary>
    /// isMyNetworkCall is true only when this client starts the change. Receivers pass false so the
    /// change is not echoed back.
    /// </summary>
    public void ChangeOwner(mPlayerControl nOwner,bool isMyNetworkCall) {
        if(mArenaStateManager.instance.isOnline) {
            Current_Ball_Event_Time = PhotonNetwork.time;
            Last_Owner_Change_Time = PhotonNetwork.time;

            if(isMyNetworkCall) {
                if (nOwner == null) {
                    // -1 stands for no owner; ChangeBallOwnerNetwork maps it back to null.
                    photonView.RPC("ChangeBallOwnerNetwork", PhotonTargets.Others, -1,transform.position,transform.rotation,rBody.velocity,PhotonNetwork.time);
                } else {
                    photonView.RPC("ChangeBallOwnerNetwork", PhotonTargets.Others, nOwner.onlinePlayerID, transform.position, transform.rotation, rBody.velocity, PhotonNetwork.time);
                }
            }
        }

        if (owner != null) {
            // last_Owner is updated only when there was an owner. When the ball was free, it keeps
            // the player from an earlier change, and that player still gets RemoveControl below.
            SetLastOwner(owner.GetComponent<mPlayerControl>());
            //Clear the last input player and reset;
            if(last_Owner != null) {
                // If the outgoing owner was the input player, its pending input events and the
                // arena input are reset so old input does not carry over to the next player.
                if(last_Owner.gameObject == inputPlayer) {
                    GetLastOwner().eventManager.ClearAllVariables(true);
                    mArenaInput.instance.Reset();
                }
            }
        }

        if (nOwner != null) {
            // Only a new owner on this client's team becomes the input player; an opposing owner
            // leaves the current input player unchanged.
            if (nOwner.teamID == mArenaController.instance.mTeamID) {
                SetNewInputPlayer(nOwner.gameObject);
            }

            owner = nOwner.gameObject;

            if(nOwner.teamID == mArenaController.instance.mTeamID) {
                halo.MakeLocal();
            } else {
                halo.MakeVisitor();
            }

            mBallStateManager.instance.SetState(mBallStateManager.Ball_State.Owned, false);
            
        } else {
            owner = null;
        }

        //Remove the control from last owner
        if (last_Owner != null) { 
            last_Owner.RemoveControl();
            if (last_Owner.stateManager.ai.isGoalie()) {
                // Restores the 5-second value also set in Start.
                timeToSelectAgain = 5;
            }
        }
    }

    public void SetNewInputPlayer(GameObject go) {
        GameObject previousInput = inputPlayer;

        // The previous input player's arrow goes back to its default look: goalies lose the arrow,
        // team 0 gets the friendly color and any other team gets the enemy color.
        if (previousInput != null && previousInput != go) {
            mPlayerControl previousControl = previousInput.GetComponent<mPlayerControl>();
            previousControl.eventManager.ClearAllVariables(true);
            mArenaInput.instance.Reset();

            if (previousControl.stateManager.ai.isGoalie()) {
                previousControl.DisableTargetArrow();
            } else if (previousControl.teamID == 0) {
                previousControl.SetTargetColor(mArenaController.instance.friendlyColor);
            } else {
                previousControl.SetTargetColor(mArenaController.instance.enemyColor);
            }
        }

        inputPlayer = go;
        mPlayerControl inputControl = inputPlayer.GetComponent<mPlayerControl>();
        inputControl.SetTargetColor(mArenaController.instance.ballOwnerColor);

        if (mArenaStateManager.instance.isOnline) {
            // The other clients run SetOppoentInputPlayer, which marks this player as their
            // opponent's input player.
            photonView.RPC("SetOppoentInputPlayer", PhotonTargets.Others, inputControl.onlinePlayerID);
        }
    }

    public mPlayerControl GetOpponentInputPlayer() {
        return opponentInputPlayer;
    }

    public void SetOpponentPlayer(mPlayerControl nControl) {
        if (opponentInputPlayer != null) {
            // The arrow on the old opponent input player is turned off before the new one is
            // marked, so only one red arrow shows.
            opponentInputPlayer.DisableTargetArrow();
        }

        opponentInputPlayer = nControl;
        opponentInputPlayer.SetTargetColor(Color.red);
    }

    [PunRPC]
    private void ChangeBallOwnerNetwork(int i,Vector3 truePos,Quaternion trueRot, Vector3 velo,double networkTime) {
        // Skips an ownership message stamped earlier than the last owner change, in any ball
        // state, so a stale grab cannot undo the current owner.
        if (Last_Owner_Change_Time != 0 && networkTime < Last_Owner_Change_Time) {
            return;
        }
        
        if (i == -1) {
            ChangeOwner(null,false);
        } else {
            mPlayerControl player = mArenaController.instance.GetOnlinePlayer(i);
            // A grab is applied only when the local copy of that player is in the CONTROLLING
            // state. Otherwise the message is dropped without correcting physics or updating
            // timestamps.
            if(player.stateManager.GetState() != mPlayerStateManager.Player_State.CONTROLLING) {
                return;
            }
            ChangeOwner(player, false);
        }

        // Snaps the ball to the sender's position, rotation and velocity after the ownership
        // change.
        networkPhysics.UpdateNetworkView(truePos, trueRot, velo);

        // Overwrites the local times stamped inside ChangeOwner with the sender's time, so later
        // ordering checks compare against the sender's clock.
        Current_Ball_Event_Time = networkTime;
        Last_Owner_Change_Time = networkTime;
    }

    [PunRPC]
    private void PassInterruptCase() {

    }

    [PunRPC]
    private void DeflectDesyncCase(Vector3 truePos,Vector3 trueVelo,int playerID) {
        // Runs only once per deflection; if the ball is already Deflected the message has no
        // effect.
        if(mBallStateManager.instance.GetState() != mBallStateManager.Ball_State.Deflected) { 
            ChangeOwner(null,false);
            rBody.position = truePos;
            rBody.velocity = trueVelo;
            mBallStateManager.instance.SetState(mBallStateManager.Ball_State.Deflected,false);

            mPlayerControl player = mArenaController.instance.GetOnlinePlayer(playerID);
            if(player.stateManager.GetState() != mPlayerStateManager.Player_State.DEFLECTING) { 
                player.stateManager.SetState(mPlayerStateManager.Player_State.DEFLECTING,false);
            }
        }
    }

    [PunRPC]
    private void SetGoalCorrection(int teamID) {
        Vector3 dir;

        // Team 1 aims at the visiting goal zone; any other team aims at the local one.
        if (teamID == 1) {
            dir = mArenaController.instance.VisitGoalZone.transform.position;
        } else {
            dir = mArenaController.instance.LocalGoalZone.transform.position;
        }

        dir = dir - this.transform.position;

        // Gives a velocity of magnitude 5 toward the goal, and the next line doubles x in both
        // branches. An offset of (3, 0, 4) normalizes to (0.6, 0, 0.8), scales to (3, 0, 4) and
        // ends as (6, 0, 4).
        dir = dir.normalized * 5;
        dir = new Vector3(dir.x > 0 ? dir.x * 2f : dir.x * 2f, dir.y > 0 ? dir.y : dir.y, dir.z > 0 ? dir.z : dir.z);

        // Passes false, so the correction is not broadcast; every receiver of this RPC computes
        // its own.
        SetVelocity(dir, false);
    }
}
