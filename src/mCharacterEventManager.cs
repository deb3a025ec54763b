/*
 * Drives one player's held actions (sprinting, charging and releasing a shot, passing, tackling)
 * and mirrors them over Photon so other clients can replay them. Input calls the Start, Press and
 * Release methods, which set flags that Update reads every frame. Shots, passes and tackles run a
 * coroutine that waits through a short wind-up and then launches the ball or applies the hit. On
 * the owning client these coroutines send an RPC carrying a PhotonNetwork.time stamp and the
 * computed points; receiving clients store them through the TriggerOnline methods, and Update
 * replays the action once the same delay has passed since that stamp. Block and intercept rolls
 * are drawn one ahead, so the owner can send each value before it is used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class mCharacterEventManager : MonoBehaviour {
    /// <summary>
    /// Distance in world units from the player toward the target at which the ball is placed on
    /// release, in both WaitAndShoot and WaitAndPass.
    /// </summary>
    const float _Release_Point_Offset = 1f;
    public ParticleSystem sprintEffect;
    public mPlayerControl player;
    public AudioClip pass_sound;

    /// <summary>
    /// Wind-up in seconds for shots and tackles, and the delay that remote replays wait after the
    /// owner's timestamp. It is static, so every instance shares it.
    /// </summary>
    static float Tackle_Duration = 0.1f;

    /// <summary>
    /// Shot charge, raised in Update from 0 toward 3; the percent handed to SetChargePercent is
    /// charge divided by 3.
    /// </summary>
    public float charge = 0f;
    bool chargingShot = false;
    bool holdingPass = false;
    bool holdingSprinting = false;
    /// <summary>
    /// Seconds of continuous sprinting or charging, set back to 0 when neither is held or when
    /// ClearAllVariables runs.
    /// </summary>
    public float sprintTime = 0f;

    //Online dependent attributes
    bool Online_Tackle = false;
    /// <summary>
    /// Pending remote replays, set by the TriggerOnline methods and cleared by Update once the
    /// action is replayed or dropped.
    /// </summary>
    bool Online_Pass = false;
    bool Online_Shoot = false;

    /// <summary>
    /// Owner-side PhotonNetwork.time stamps, compared with the current network time to decide when
    /// a replay is due.
    /// </summary>
    double online_Tackle_Time;
    double online_Pass_Time;
    double online_Shoot_Time;
    double online_Tackle_Ball_Drop_Time;

    /// <summary>
    /// Online player ids, resolved through GetOnlinePlayer only when the replay runs.
    /// </summary>
    int online_Tackler_ID;
    int online_Pass_ID;

    Vector3 online_Tackle_End;
    Vector3 online_Shot_Target;
    Vector3 online_Ball_Pass_Release_Point;
    Vector3 online_Ball_Shoot_Release_Point;
    Vector3 online_Tackle_Ball_Drop_End;
    Vector3 online_Tackle_Ball_Drop_After_Velo;

    /// <summary>
    /// Written both by WaitAndTackle for a local tackle and by TriggerOnlineTackle for a received
    /// one, so the later write wins.
    /// </summary>
    float tackle_Torque_Y;
    float online_Ball_Charge_Percent = 0f;
    float online_Tackle_Duration;
    float online_Tackle_Height;
    float online_Tackle_Ball_Drop_Duration;

    /// <summary>
    /// The next roll, an integer from 0 to 100 stored as a float, because the int overload of
    /// Random.Range excludes 101.
    /// </summary>
    public float Block_RNG_Precalculation;
    public float Intercept_RNG_Precalculation;

    /// <summary>
    /// Overwrites the stored roll without drawing a new one.
    /// </summary>
    public void NetworkSetBlockRNG(float nRng) {
        Block_RNG_Precalculation = nRng;
    }
    public void NetworkSetInterceptRNG(float nRng) {
        Intercept_RNG_Precalculation = nRng;
    }
    /// <summary>
    /// Returns the roll stored before the call and then draws the next one. Offline it always
    /// redraws; online only the owner redraws and sends the new value to others, so a non-owner
    /// keeps returning the same value until NetworkSetBlockRNG replaces it. Example: stored 42, so
    /// the call returns 42, and the owner draws a fresh value and broadcasts it.
    /// </summary>
    public float GetBlockRNG() {
        float _BlockRNG = Block_RNG_Precalculation;
        if (!mArenaStateManager.instance.isOnline) {
            Block_RNG_Precalculation = Random.Range(0, 101);
        }
        if (mArenaStateManager.instance.isOnline && player.photonView.isMine) {
            Block_RNG_Precalculation = Random.Range(0, 101);
            player.photonView.RPC("Network_Block_Precalculation", PhotonTargets.Others, Block_RNG_Precalculation);    
        }
        return _BlockRNG;
    }

    /// <summary>
    /// Same one-ahead scheme as GetBlockRNG, used for intercept rolls.
    /// </summary>
    public float GetInterceptRNG() {
        float _InterceptRNG = Intercept_RNG_Precalculation;
        if (!mArenaStateManager.instance.isOnline) {
            Intercept_RNG_Precalculation = Random.Range(0, 101);
        }
        if (mArenaStateManager.instance.isOnline && player.photonView.isMine) {
            Intercept_RNG_Precalculation = Random.Range(0, 101);
            player.photonView.RPC("Network_Intercept_Precalculation", PhotonTargets.Others, Intercept_RNG_Precalculation);    
        }
        return _InterceptRNG;
    }

    /// <summary>
    /// Outside scene index 1 the component is disabled, so neither Start nor Update runs there.
    /// </summary>
    void Awake() {
        if (Application.loadedLevel != 1) {
            enabled = false;
        }
    }

    /// <summary>
    /// Draws the first pending rolls; the returned values are discarded.
    /// </summary>
    void Start() {

        GetInterceptRNG();
        GetBlockRNG();
    }

    void Update() {
        // While the arena is not PLAYING, nothing here runs: no charge, no stamina change, no
        // replays.
        if (mArenaStateManager.instance.GetState() != mArenaStateManager.InGameState.PLAYING) {
            return;
        }
        if (chargingShot) {
            // Charge builds only on the offline or owning copy; remote copies receive the final
            // percent with the shot RPC.
            if (!mArenaStateManager.instance.isOnline || player.photonView.isMine) {
                // Each second adds BASE_CHARGE_TIME divided by total charge speed. Growth stops
                // once charge reaches 3 and can overshoot by one frame's step. Example: a ratio of
                // 1.5 per second fills the charge in 2 s, giving a percent of 1.
                if (charge < 3f) {
                    charge += (mConstants.BASE_CHARGE_TIME / player.m_Data.m_Stats.GetTotalChargeSpeed()) * Time.deltaTime;
                    player.m_Data.SetChargePercent(charge / 3f);
                }
            }
        }
        // Charging a shot counts as sprinting (see isSprinting), so it also drains stamina.
        if (isSprinting()) {
            sprintTime += Time.deltaTime;
            player.m_Data.m_Stats.DrainStamina();
            // When stamina runs out, every held action is cleared, including a shot being charged,
            // and the owner sends this to the others.
            if (player.m_Data.m_Stats.GetCurrentStamina() <= 0) {
                ClearAllVariables(player.photonView.isMine);
            }
        }
        else {
            if (sprintTime != 0) {
                sprintTime = 0;
            }
            // Stamina refills on every PLAYING frame in which neither sprint nor a charge is held.
            player.m_Data.m_Stats.ReplenishStamina();
        }
        // On the tackled player's owning client, a received tackle is applied once Tackle_Duration
        // has passed in network time since the tackler's stamp, which matches the tackler's own
        // wind-up.
        if (mArenaStateManager.instance.isOnline && player.photonView.isMine && Online_Tackle && (PhotonNetwork.time - online_Tackle_Time) > Tackle_Duration) {
            player.TakeHit(mArenaController.instance.GetOnlinePlayer(online_Tackler_ID), online_Tackle_Ball_Drop_End, online_Tackle_Ball_Drop_Duration, online_Tackle_Ball_Drop_After_Velo, online_Tackle_End, online_Tackle_Duration, online_Tackle_Height, tackle_Torque_Y, online_Tackle_Time);
            Online_Tackle = false;
        }
        // Remote copies replay the passes and shots their owner started.
        if (mArenaStateManager.instance.isOnline && !player.photonView.isMine) {
            if (Online_Pass) {
                // A passer who was hit or knocked down in the meantime loses the pass; the return
                // also skips the shot check for this frame.
                if (player.stateManager.GetState() == mPlayerStateManager.Player_State.HIT || player.stateManager.GetState() == mPlayerStateManager.Player_State.LAYING_ON_GROUND) {
                    Online_Pass = false;
                    return;
                }
                // 0.25 s matches the wind-up in WaitAndPass.
                if ((PhotonNetwork.time - online_Pass_Time) > 0.25f) {
                    mPlayerControl pTarget = mArenaController.instance.GetOnlinePlayer(online_Pass_ID);
                    player.SetBarPosition(0f);
                    player.SetPickUpTimer();
                    mArenaController.instance.Ball.ChangeOwner(null, false);
                    mArenaController.instance.Ball.transform.position = online_Ball_Pass_Release_Point;
                    Vector3 directionOfPass = (pTarget.transform.position - mArenaController.instance.Ball.transform.position).normalized;
                    float _Dist = (pTarget.transform.position - mArenaController.instance.Ball.transform.position).magnitude;
                    // Only a vertical velocity is set: distance times 1.44, divided by 8. Example:
                    // a 10-unit pass gives an upward speed of 1.8. passingDest and passingPlayer
                    // are set for the ball to use.
                    float launch_Speed = _Dist * 1.44f;
                    mArenaController.instance.Ball.SetVelocity(new Vector3(0, launch_Speed / (8f), 0), false);
                    mArenaController.instance.Ball.passingDest = pTarget.transform;
                    mArenaController.instance.Ball.passingPlayer = pTarget.gameObject;
                    // As in _PassAfterTime, the receiver is put into WAITING_FOR_PASS.
                    pTarget.stateManager.SetState(mPlayerStateManager.Player_State.WAITING_FOR_PASS, false);
                    mBallStateManager.instance.SetState(mBallStateManager.Ball_State.Passing, false);
                    Online_Pass = false;
                }
            }
            if (Online_Shoot) {
                if (player.stateManager.GetState() == mPlayerStateManager.Player_State.HIT || player.stateManager.GetState() == mPlayerStateManager.Player_State.LAYING_ON_GROUND) {
                    Online_Shoot = false;
                    return;
                }
                // Tackle_Duration matches the wind-up in WaitAndShoot, counted from the owner's
                // network timestamp.
                if ((PhotonNetwork.time - online_Shoot_Time) <= Tackle_Duration) {
                    return;
                }
                player.SetBarPosition(0f);
                player.SetPickUpTimer();
                mArenaController.instance.Ball.ChangeOwner(null, false);
                // The owner's charge percent replaces the remote copy's value, since charge is not
                // built on remote copies.
                mArenaController.instance.Ball.Charge_Percent = online_Ball_Charge_Percent;
                mArenaController.instance.Ball.transform.position = online_Ball_Shoot_Release_Point;
                // The target is moved to the ball's x and z, so the distance is horizontal only.
                // Example: ball at (0,1.5,0) and target (-15,1,0) give 15 units, a launch of 21.6
                // and an upward speed of 2.7.
                Vector3 _zeroShotTarget = new Vector3(mArenaController.instance.Ball.transform.position.x, online_Shot_Target.y, mArenaController.instance.Ball.transform.position.z);
                Vector3 directionOfShot = (online_Shot_Target - _zeroShotTarget).normalized;
                float _Dist = (online_Shot_Target - _zeroShotTarget).magnitude;
                float launch_Speed = _Dist * 1.44f;
                mArenaController.instance.Ball.SetVelocity(new Vector3(0, launch_Speed / (8f), 0), false);
                mArenaController.instance.Ball.shootingDest = online_Shot_Target;
                mArenaController.instance.Ball.releasePosition = online_Ball_Shoot_Release_Point;
                mBallStateManager.instance.SetState(mBallStateManager.Ball_State.Shot, false);
                mBallStateManager.instance.SetState(mBallStateManager.Ball_State.Shot, false);
                Online_Shoot = false;
            }
        }

    }

    /// <summary>
    /// True while sprint is held or a shot is charging.
    /// </summary>
    public bool isSprinting() {
        if (holdingSprinting || chargingShot) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Charging starts only in CONTROLLING and always from zero; isMine decides whether the trigger
    /// is broadcast.
    /// </summary>
    public void StartShoot(bool isMine) {
        if (player.stateManager.GetState() != mPlayerStateManager.Player_State.CONTROLLING) {
            return;
        }
        charge = 0f;
        
        player.m_Data.SetChargePercent(0f);
        chargingShot = true;
        sprintEffect.gameObject.SetActive(true);
        if (mArenaStateManager.instance.isOnline && isMine) {
            player.photonView.RPC("NETWORK_Charge_Trigger", PhotonTargets.Others, true);
        }
    }
    /// <summary>
    /// AI shots skip charging. The percent is set from the stamina ratio, the shot fires at once as
    /// owner, and the percent then returns to 0. Example: 30 of 100 stamina gives 0.3.
    /// </summary>
    public void AI_Shoot() {
        chargingShot = true;
        player.m_Data.SetChargePercent(player.m_Data.m_Stats.GetCurrentStamina() / player.m_Data.m_Stats.GetTotalStamina());
        ReleaseShoot(true);
        player.m_Data.SetChargePercent(0f);
    }

    /// <summary>
    /// A release without an active charge is ignored. Every copy copies the charge percent to the
    /// ball, but only the owner aims and starts the shot; remote copies wait for the NETWORK_Shoot
    /// replay.
    /// </summary>
    public void ReleaseShoot(bool isMine) {
        if (!chargingShot) {
            return;
        }
        mArenaController.instance.Ball.Charge_Percent = player.m_Data.GetChargePercent();
        chargingShot = false;
        sprintEffect.gameObject.SetActive(false);
        if (isMine) {
            if (mArenaStateManager.instance.isOnline) {
                player.photonView.RPC("NETWORK_Charge_Trigger", PhotonTargets.Others, false);
            }
            Vector3 target;
            // Team 0 aims at the visiting goal zone and other teams at the local one;
            // HandleShotMath shifts the aim using the ball owner's facing.
            if (player.teamID == 0) {
                target = mArenaController.instance.VisitGoalZone.transform.position;
                target = HandleShotMath(target, mArenaController.instance.Ball.owner.transform.position, mArenaController.instance.Ball.owner.transform.forward);
                transform.LookAt(target);
            }
            else {
                target = mArenaController.instance.LocalGoalZone.transform.position;
                target = HandleShotMath(target, mArenaController.instance.Ball.owner.transform.position, mArenaController.instance.Ball.owner.transform.forward);
                transform.LookAt(target);
            }
            mArenaController.instance.Ball.mParticleTrail.Play();
            // The ball leaves only after the wind-up in WaitAndShoot.
            StartCoroutine(WaitAndShoot(target));
        }
    }


    /// <summary>
    /// Cancels a charge without shooting; the charge value itself is left as it is.
    /// </summary>
    public void ClearShoot(bool isMine) {
        chargingShot = false;
        sprintEffect.gameObject.SetActive(false);
        if (mArenaStateManager.instance.isOnline && isMine) {
            player.photonView.RPC("NETWORK_Charge_Trigger", PhotonTargets.Others, false);
        }
    }
    /// <summary>
    /// Enters SHOOTING, places the release point _Release_Point_Offset toward the target at height
    /// 1.5, broadcasts it with the network time, waits Tackle_Duration and then launches. Example:
    /// player at the origin and target (-15,1,3) give a release point of about (-0.98,1.5,0.20).
    /// </summary>
    IEnumerator WaitAndShoot(Vector3 target) {
        float time = Tackle_Duration;

        GetComponent<AudioSource>().clip = pass_sound;
        GetComponent<AudioSource>().pitch = 2.25f;
        GetComponent<AudioSource>().Play();

        player.stateManager.SetState(mPlayerStateManager.Player_State.SHOOTING, true);
        Vector3 ball_Release_Point = target - player.transform.position;
        ball_Release_Point = player.transform.position + (ball_Release_Point.normalized * _Release_Point_Offset);
        ball_Release_Point = new Vector3(ball_Release_Point.x, 1.5f, ball_Release_Point.z);
        if (mArenaStateManager.instance.isOnline && player.photonView.isMine) {
            player.photonView.RPC("NETWORK_Shoot", PhotonTargets.Others, PhotonNetwork.time, target, ball_Release_Point, mArenaController.instance.Ball.Charge_Percent);
        }
        // The local wait counts frame time, while the remote replay counts network time from the
        // stamp sent above.
        while (time > 0f) {
            time -= Time.deltaTime;
            yield return null;
        }
        _ShootAfterTime(target, ball_Release_Point);
    }

    /// <summary>
    /// Any state change away from SHOOTING during the wind-up cancels the shot.
    /// </summary>
    void _ShootAfterTime(Vector3 target, Vector3 ball_Release_Point) {
        if (player.stateManager.GetState() != mPlayerStateManager.Player_State.SHOOTING) {
            return;
        }
        player.SetBarPosition(0);
        player.SetPickUpTimer();
        mArenaController.instance.Ball.ChangeOwner(null, false);
        mArenaController.instance.Ball.transform.position = ball_Release_Point;
        Vector3 tarN = new Vector3(mArenaController.instance.Ball.transform.position.x, target.y, mArenaController.instance.Ball.transform.position.z);
        Vector3 directionOfShot = (target - tarN).normalized;
        float _Dist = (target - tarN).magnitude;
        // Same launch formula as the remote replay in Update, so both sides launch the ball the
        // same way.
        float launch_Speed = _Dist * 1.44f;
        mArenaController.instance.Ball.SetVelocity(new Vector3(0, launch_Speed / (8f), 0), false);
        mArenaController.instance.Ball.shootingDest = target;
        mArenaController.instance.Ball.releasePosition = ball_Release_Point;
        mBallStateManager.instance.SetState(mBallStateManager.Ball_State.Shot, false);
    }

    public void StartPass() {
        return;
    }
    /// <summary>
    /// With no target given, uses the team's best pass target from mMathConstants.
    /// </summary>
    public void ReleasePass() {
        if (player.stateManager.GetState() != mPlayerStateManager.Player_State.CONTROLLING) {
            return;
        }
        mPlayerControl passTarget = mMathConstants.GetBestPassTarget(player.teamID, player);
        ReleasePass(passTarget);
    }
    /// <summary>
    /// The CONTROLLING check is repeated because this overload can be called directly.
    /// </summary>
    public void ReleasePass(mPlayerControl target_Player) {
        if (player.stateManager.GetState() != mPlayerStateManager.Player_State.CONTROLLING) {
            return;
        }
        StartCoroutine(WaitAndPass(target_Player));
    }
    /// <summary>
    /// Wind-up of 0.25 s, the same delay the remote replay waits after the owner's stamp.
    /// </summary>
    IEnumerator WaitAndPass(mPlayerControl pass_Target) {
        float time = 0.25f;
        GetComponent<AudioSource>().clip = pass_sound;
        GetComponent<AudioSource>().Play();

        player.stateManager.SetState(mPlayerStateManager.Player_State.PASSING, true);
        Vector3 ball_Release_Point = pass_Target.transform.position - player.transform.position;
        ball_Release_Point = player.transform.position + (ball_Release_Point.normalized * _Release_Point_Offset);
        ball_Release_Point = new Vector3(ball_Release_Point.x, 1.5f, ball_Release_Point.z);
        if (mArenaStateManager.instance.isOnline && player.photonView.isMine) {
            player.photonView.RPC("NETWORK_Pass", PhotonTargets.Others, pass_Target.onlinePlayerID, PhotonNetwork.time, ball_Release_Point);
        }
        player.transform.LookAt(pass_Target.transform.position, ball_Release_Point);
        while (time > 0) {
            time -= Time.deltaTime;
            yield return null;
        }
        _PassAfterTime(pass_Target, ball_Release_Point);
    }

    /// <summary>
    /// A passer who has left PASSING during the wind-up loses the pass. The receiver is set to
    /// WAITING_FOR_PASS before the ball is freed.
    /// </summary>
    public void _PassAfterTime(mPlayerControl pass_Target, Vector3 ball_Release_Point) {
        if (player.stateManager.GetState() != mPlayerStateManager.Player_State.PASSING) {
            return;
        }
        pass_Target.stateManager.SetState(mPlayerStateManager.Player_State.WAITING_FOR_PASS, false);
        player.SetBarPosition(0);
        player.SetPickUpTimer();
        mArenaController.instance.Ball.ChangeOwner(null, false);
        // Measured from the release point, as the remote replay does.
        Vector3 directionOfPass = (pass_Target.transform.position - ball_Release_Point).normalized;
        float _Dist = (pass_Target.transform.position - ball_Release_Point).magnitude;
        float launch_Speed = _Dist * 1.44f;
        mArenaController.instance.Ball.SetVelocity(new Vector3(0, launch_Speed / (8f), 0), false);
        mArenaController.instance.Ball.passingDest = pass_Target.transform;
        mArenaController.instance.Ball.passingPlayer = pass_Target.gameObject;
        mBallStateManager.instance.SetState(mBallStateManager.Ball_State.Passing, false);
        mArenaController.instance.Ball.transform.position = ball_Release_Point;
    }

    /// <summary>
    /// The sprint flag drives stamina drain in Update; only when isMine is true is the change
    /// broadcast.
    /// </summary>
    public void PressSprint(bool isMine) {
        holdingSprinting = true;
        sprintEffect.gameObject.SetActive(true);
        if (mArenaStateManager.instance.isOnline && isMine) {
            player.photonView.RPC("NETWORK_Sprint_Trigger", PhotonTargets.Others, true);
        }
        return;
    }

    public void ReleaseSprint(bool isMine) {
        holdingSprinting = false;
        sprintEffect.gameObject.SetActive(false);
        if (mArenaStateManager.instance.isOnline && isMine) {
            player.photonView.RPC("NETWORK_Sprint_Trigger", PhotonTargets.Others, false);
        }
        return;
    }

    /// <summary>
    /// A null target is logged and ignored.
    /// </summary>
    public void TacklePlayer(mPlayerControl tackleTarget) {
        if (tackleTarget == null) {
            Debug.Log("ERROR: No tackle target found");
            return;
        }
        StartCoroutine(WaitAndTackle(tackleTarget));
    }

    /// <summary>
    /// The tackler computes the whole hit. A random integer scale from 200 to 399 sets the height
    /// (scale/100), the knockback distance (scale/40) and the airtime (scale/250), and the torque
    /// is random within ±1000. Example: scale 300 gives height 3, a push of 7.5 units and 1.2 s in
    /// the air.
    /// </summary>
    IEnumerator WaitAndTackle(mPlayerControl tackleTarget) {
        float time = Tackle_Duration;
        player.transform.LookAt(tackleTarget.transform.position);
        Vector3 collision_Force = Vector3.zero;
        // Online, the push direction uses networkCharacter.getTruePosition() rather than the
        // target's transform position.
        if (mArenaStateManager.instance.isOnline) {
            collision_Force = (tackleTarget.networkCharacter.getTruePosition() - player.transform.position);
        }
        else {
            collision_Force = (tackleTarget.transform.position - player.transform.position);
        }
        float _scale = Random.Range(200, 400);
        tackle_Torque_Y = Random.Range(-1000f, 1000f);
        float tackle_Height = _scale / 100;
        Vector3 end_Position = tackleTarget.transform.position + (_scale / 40) * collision_Force.normalized;
        end_Position = new Vector3(end_Position.x, 0.2f, end_Position.z);
        float tackle_Duration = _scale / 250;
        float Ball_Drop_Duration = 0.5f;
        // The ball lands 5 units from the target along the push direction.
        Vector3 ball_Drop_Velocity = collision_Force.normalized * 5;
        Vector3 ball_End_Point = tackleTarget.transform.position + ball_Drop_Velocity;
        // The target's trigger is turned off when the tackle starts, before the wind-up.
        tackleTarget.playerTrigger.enabled = false;
        // The ball landing point and the player landing point are both clamped to x in [-18,18]
        // and z in [-9,9].
        if (ball_End_Point.x > 18f)
            ball_End_Point = new Vector3(18f, ball_End_Point.y, ball_End_Point.z);
        if (ball_End_Point.x < -18f)
            ball_End_Point = new Vector3(-18f, ball_End_Point.y, ball_End_Point.z);

        if (ball_End_Point.z > 9f)
            ball_End_Point = new Vector3(ball_End_Point.x, ball_End_Point.y, 9f);
        if (ball_End_Point.z < -9f)
            ball_End_Point = new Vector3(ball_End_Point.x, ball_End_Point.y, -9f);

        if (end_Position.x > 18f)
            end_Position = new Vector3(18f, end_Position.y, end_Position.z);
        if (end_Position.x < -18f)
            end_Position = new Vector3(-18f, end_Position.y, end_Position.z);

        if (end_Position.z > 9f)
            end_Position = new Vector3(end_Position.x, end_Position.y, 9f);
        if (end_Position.z < -9f)
            end_Position = new Vector3(end_Position.x, end_Position.y, -9f);

        // Keeps the landing spot at least 4 units from the point (15,0,0) or (-15,0,0), chosen by
        // the sign of x, by pushing it out to the 4-unit circle.
        if (end_Position.x > 0f) {
            if (Vector3.Distance(new Vector3(15f, 0, 0), end_Position) < (4f)) {
                Vector3 _Dir = (new Vector3(15f, 0, 0) - end_Position).normalized;
                end_Position = new Vector3(15f, 0, 0) + (_Dir * (4f));
            }
        }
        else {
            if (Vector3.Distance(new Vector3(-15f, 0, 0), end_Position) < (4f)) {
                Vector3 _Dir = (new Vector3(-15f, 0, 0) - end_Position).normalized;
                end_Position = new Vector3(-15f, 0, 0) + (_Dir * (4f));
            }
        }
        // When another client owns the target, the computed values and the network stamp are sent
        // through the target's view, so Update can apply the same hit there after the same delay.
        // When the local client owns the target, no RPC is sent and _Tackle applies it.
        if (mArenaStateManager.instance.isOnline && !tackleTarget.photonView.isMine) {
            tackleTarget.photonView.RPC("NETWORK_Tackle", PhotonTargets.Others, player.onlinePlayerID, ball_End_Point, Ball_Drop_Duration, ball_Drop_Velocity, end_Position, tackle_Height, tackle_Duration, tackle_Torque_Y, PhotonNetwork.time);
        }
        while (time > 0f) {
            time -= Time.deltaTime;
            yield return null;
        }
        _Tackle(tackleTarget, ball_End_Point, Ball_Drop_Duration, ball_Drop_Velocity, end_Position, tackle_Height, tackle_Duration, tackle_Torque_Y);

    }
    /// <summary>
    /// Online, the target's network sync is turned off and the hit is stamped with network time;
    /// offline it is stamped with Time.time.
    /// </summary>
    void _Tackle(mPlayerControl tackleTarget, Vector3 ball_End_Point, float ball_Drop_Duration, Vector3 ball_After_Velo, Vector3 end_Pos, float tackle_Height, float tackle_Duration, float tackle_Torque_Y) {
        if (tackleTarget != null) {
            if (mArenaStateManager.instance.isOnline) {
                tackleTarget.networkCharacter.SetSync(false);
                tackleTarget.TakeHit(player, ball_End_Point, ball_Drop_Duration, ball_After_Velo, end_Pos, tackle_Duration, tackle_Height, tackle_Torque_Y, PhotonNetwork.time);
            }
            else {
                tackleTarget.TakeHit(player, ball_End_Point, ball_Drop_Duration, ball_After_Velo, end_Pos, tackle_Duration, tackle_Height, tackle_Torque_Y, Time.time);
            }
        }
    }


    /// <summary>
    /// Resets every held flag, the charge, the charge percent and sprintTime; with isMine true
    /// online, the reset is also broadcast.
    /// </summary>
    public void ClearAllVariables(bool isMine) {
        holdingPass = false;
        chargingShot = false;
        holdingSprinting = false;
        sprintEffect.gameObject.SetActive(false);
        if (mArenaStateManager.instance.isOnline && isMine) {
            player.photonView.RPC("NETWORK_Clear_All", PhotonTargets.Others);
        }
        player.m_Data.SetChargePercent(0f);
        charge = 0f;
        sprintTime = 0f;
    }


    /// <summary>
    /// Stores a received tackle and turns off this player's trigger at once; Update applies it on
    /// the owning client after Tackle_Duration. A second call before that replaces the first.
    /// </summary>
    public void TriggerOnlineTackle(int onlinePlayerID, Vector3 tackle_Ball_Drop_Position, float ball_Drop_Duration, Vector3 ball_Drop_Velocity, Vector3 end_Position, float tackle_Height, float tackle_Duration, float tackle_Torque, double networkTime) {
        online_Tackle_Time = networkTime;
        Online_Tackle = true;
        online_Tackle_End = end_Position;
        online_Tackler_ID = onlinePlayerID;
        tackle_Torque_Y = tackle_Torque;
        player.playerTrigger.enabled = false;
        online_Tackle_Height = tackle_Height;
        online_Tackle_Duration = tackle_Duration;
        online_Tackle_Ball_Drop_End = tackle_Ball_Drop_Position;
        online_Tackle_Ball_Drop_Duration = ball_Drop_Duration;
        online_Tackle_Ball_Drop_After_Velo = ball_Drop_Velocity;
    }

    /// <summary>
    /// Stores a received pass for Update to replay; a second call before the replay replaces the
    /// first.
    /// </summary>
    public void TriggerOnlinePass(double network_Timestamp, int pID, Vector3 networkReleasePoint) {
        online_Pass_ID = pID;
        online_Pass_Time = network_Timestamp;
        Online_Pass = true;
        online_Ball_Pass_Release_Point = networkReleasePoint;
    }
    /// <summary>
    /// Stores a received shot, including the owner's charge percent, for Update to replay.
    /// </summary>
    public void TriggerOnlineShoot(double network_Timestamp, Vector3 shot_Target, Vector3 networkReleasePoint, float charge_P) {
        online_Shoot_Time = network_Timestamp;
        Online_Shoot = true;
        online_Shot_Target = shot_Target;
        online_Ball_Shoot_Release_Point = networkReleasePoint;
        online_Ball_Charge_Percent = charge_P;
    }
    /// <summary>
    /// Returns a point 1 unit above the goal center. When the facing differs from the
    /// shooter-to-goal direction by more than 15 degrees, the point is moved 1.2 along z, with the
    /// sign set by the angle's sign and flipped between goals at negative and non-negative x.
    /// Otherwise z is offset by -0.5, 0 or 0.5, since Random.Range(0,3) gives 0 to 2, minus 1,
    /// halved.
    /// </summary>
    public Vector3 HandleShotMath(Vector3 goalCenter, Vector3 shotPosition, Vector3 facingVector) {

        float distToGoal = Vector2.Distance(new Vector2(shotPosition.x, shotPosition.z), new Vector2(goalCenter.x, goalCenter.z));
        // The facing is scaled to the goal distance, but only its direction affects the angle; all
        // measures here lie in the xz plane.
        float targetX = (facingVector.normalized.x * distToGoal);
        float targetZ = (facingVector.normalized.z * distToGoal);
        Vector3 toGoal = new Vector3(goalCenter.x - shotPosition.x, 0, goalCenter.z - shotPosition.z);
        Vector3 toFacingVector = new Vector3(targetX, 0, targetZ);
        float signedAngle = mMathConstants.GetSignedAngleBetweenTwoVectors(toGoal, toFacingVector);
        Vector3 target;
        if (goalCenter.x < 0) {
            if (signedAngle > 15f) {
                target = new Vector3(goalCenter.x, goalCenter.y + 1, goalCenter.z + 1.2f);
            }
            else if (signedAngle < -15f) {
                target = new Vector3(goalCenter.x, goalCenter.y + 1, goalCenter.z - 1.2f);
            }
            else {
                target = new Vector3(goalCenter.x, goalCenter.y + 1, goalCenter.z + ((Random.Range(0, 3) - 1f) / 2f));
            }
            
        }
        else {
            if (signedAngle > 15f) {
                target = new Vector3(goalCenter.x, goalCenter.y + 1, goalCenter.z - 1.2f);
            }
            else if (signedAngle < -15f) {
                target = new Vector3(goalCenter.x, goalCenter.y + 1, goalCenter.z + 1.2f);
            }
            else {
                target = new Vector3(goalCenter.x, goalCenter.y + 1,goalCenter.z + ((Random.Range(0, 3) - 1f) / 2f));
            }
        }
        // Draws the aim line for 2 seconds in the scene view.
        Debug.DrawLine(player.transform.position, target,Color.red,2f);
        return target;
    }
}
