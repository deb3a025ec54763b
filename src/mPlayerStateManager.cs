/*
 * Drives one player's action state machine: SetState guards and applies each transition, setting
 * animation triggers and Rigidbody modes, and sends it over Photon when the caller asks. Update
 * advances the current state each frame, timing short actions out to RESTING, which passes on to
 * CONTROLLING, where the AI is updated unless the ball's input player is this object. A hit player
 * is flown along an arc by Lerp_Tackle from fields Set_Tackle_Data fills, then lies down and gets
 * up, with SetState refusing other transitions during that sequence.
 */
using UnityEngine;

public class mPlayerStateManager : MonoBehaviour
{
    /// <summary>
    /// Values travel as ints in the state RPC, so their numbers must match on every peer;
    /// PREPARE_TO_KICK_OFF is 0 and therefore the starting state.
    /// </summary>
    public enum Player_State
    {
        PREPARE_TO_KICK_OFF = 0,
        RESTING = 1,
        PASSING = 2,
        SHOOTING = 3,
        PICK_BALL = 4,
        TACKLE = 5,
        HIT = 6,
        LAYING_ON_GROUND = 7,
        WAITING_FOR_PASS = 8,
        DEFLECTING = 9,
        MISS_BLOCK = 10,
        CONTROLLING = 11,
    }

    //references
    public mPlayerControl mControl;
    private Player_State state;
    private Player_State prevState;

    //local fields
    private const float GroundDelayBase = 0.5f;
    /// <summary>
    /// Each action timer is reset on entering its state and accumulates Time.deltaTime in Update;
    /// its 0.5 s base constant is the limit before returning to RESTING, or before getting up for
    /// LAYING_ON_GROUND.
    /// </summary>
    private float timeOnGround = 0;
    private float timeTackle = 0;
    private const float TackleTimeBase = 0.5f;
    private float shootTime = 0;
    private float passTime = 0;
    private float deflectTime = 0;
    private float missBlockTime = 0;
    private const float PassingTimeBase = 0.5f;
    private const float ShootingTimeBase = 0.5f;
    private const float DeflectTimeBase = 0.5f;
    private const float MissBlockTimeBase = 0.5f;
    private float timeSinceGrounding = 0;

    private double Network_Hit_Time = 0;
    private bool Network_Hit_Flag = false;

    //AI Object
    public mAIInterface ai;

    //online control fields
    double Last_State_Update = 0;

    //Tackle Formula Fields
    Vector3 tackle_Start_Position;
    Vector3 tackle_End_Position;
    
    Vector3 tackle_Start_Rotation;
    Vector3 tackle_End_Rotation;

    float tackle_Height;
    float tackle_Duration;

    float offline_Tackle_Time;
    float online_Tackle_Delay;
    double network_Tackle_Time;

    /// <summary>
    /// Photon time of the last SetState call that passed the hit lock while online, including calls
    /// that asked for the state already held.
    /// </summary>
    public double GetLastNetworkStateTime()
    {
        return Last_State_Update;
    }

    public Player_State GetState()
    {
        return state;
    }

    /// <summary>
    /// The lock below lets a hit run only HIT, then LAYING_ON_GROUND, then RESTING; other requests
    /// in between, even a repeated HIT, are dropped without refreshing the update time. isMyCall
    /// decides whether the change is sent to other clients.
    /// </summary>
    public void SetState(Player_State _state, bool isMyCall)
    {
        //disables updates to state if the player has been hit, and is laying on the ground
        if((state == Player_State.HIT && _state != Player_State.LAYING_ON_GROUND) ||
            (state == Player_State.LAYING_ON_GROUND && _state != Player_State.RESTING))
        {
            return;
        }

        // update time in last state update
        if (mArenaStateManager.instance.isOnline)
        {
            Last_State_Update = PhotonNetwork.time;
        }

        // Same-state requests end here, after the timestamp refresh, so no timer resets and no RPC
        // is sent.
        if (_state == state)
        {
            return;
        }

        //do initial reconfiguring with the change of states
        if (_state == Player_State.TACKLE)
        {
            timeTackle = 0;
            mControl.rBody.isKinematic = false;
            mControl.SetAnimationTrigger("Check");
        }
        else if (_state == Player_State.SHOOTING)
        {
            // Shoot, pass, deflect and miss-block freeze physics with a kinematic body; Update
            // makes it dynamic again when the timer expires.
            shootTime = 0;
            mControl.SetAnimationTrigger("Shoot");
            mControl.rBody.isKinematic = true;
        }
        else if (_state == Player_State.PASSING)
        {
            passTime = 0;
            mControl.SetAnimationTrigger("Pass");
            mControl.rBody.isKinematic = true;
        }
        else if (_state == Player_State.HIT)
        {
            mControl.SetAnimationTrigger("Hit");
            timeSinceGrounding = 0;

            mControl.rBody.isKinematic = true;
            // Removing every constraint lets Lerp_Tackle set any rotation directly; getting up
            // restores the X and Z freeze.
            mControl.rBody.constraints = RigidbodyConstraints.None;
            mGameManager.instance.PlayAudioFile(mControl.hit_Sounds[Random.Range(0, mControl.hit_Sounds.Count)], .25f);
        }
        else if (_state == Player_State.LAYING_ON_GROUND)
        {
            if (mArenaStateManager.instance.isOnline)
            {
                if (!mControl.photonView.isMine)
                {
                    mControl.networkCharacter.SetSync(true);
                }
            }

            timeOnGround = 0;
            mGameManager.instance.PlayAudioFile(mControl.hit_Sounds[Random.Range(0, mControl.hit_Sounds.Count)], .25f);
            mControl.playerTrigger.enabled = true;
        }
        else if (_state == Player_State.DEFLECTING)
        {
            deflectTime = 0;
            mControl.SetAnimationTrigger("Pass");
            mControl.rBody.isKinematic = true;
        }
        else if (_state == Player_State.MISS_BLOCK)
        {
            missBlockTime = 0;
            mControl.SetAnimationTrigger("Miss_Block");
            mControl.rBody.isKinematic = true;
        }


        
        //update local fields

        prevState = state;
        // Stored before the RPC so the broadcast carries the new state.
        state = _state;

        //send RPC if online

        if(mArenaStateManager.instance.isOnline && isMyCall)
        {
            // Sends the state as an int plus the Photon send time; a caller applying a state
            // received from others should pass false so it is not sent back.
            mControl.photonView.RPC("Multiplayer_SetState", PhotonTargets.Others, (int)state, PhotonNetwork.time);
        }

        
    }

    void Awake()
    {
        // In scene index 0 the component disables itself before looking up mControl, so Update
        // never runs there.
        if (Application.loadedLevel == 0)
        {
            enabled = false;
            return;
        }
        mControl = transform.gameObject.GetComponent<mPlayerControl>();
        mControl.stateManager = this;
    }

    /// <summary>
    /// STANDARD gets a field player AI; every other type gets a goalie AI bound to a goalie area,
    /// Vis_Goalie_Area for team 1 and Local_Goalie_Area for any other team.
    /// </summary>
    public void SetAI(mPlayerControl.Player_Type type)
    {
        mAIInterface _ai = null;
        if(type == mPlayerControl.Player_Type.STANDARD)
        {
            _ai = new mAIPlayer(mControl);
        }
        else
        {
            BoxCollider keeperArea;
            if(mControl.teamID == 1)
            {
                keeperArea = mArenaController.instance.Vis_Goalie_Area;
            }
            else
            {
                keeperArea = mArenaController.instance.Local_Goalie_Area;
            }
            _ai = new mAIGoalie(mControl, keeperArea);
        }

       
        ai = _ai;
        mControl._type = type;
    }

    void Update()
    {
        switch (state)
        {
            case Player_State.PREPARE_TO_KICK_OFF:
                CASE_WAITING_KICK_OFF();
                break;
            case Player_State.MISS_BLOCK:
                {
                    missBlockTime += Time.deltaTime;
                    if (missBlockTime > MissBlockTimeBase)
                    {
                        // Physics is restored before RESTING, which then hands over to CONTROLLING
                        // on the next frame.
                        mControl.rBody.isKinematic = false;
                        SetState(Player_State.RESTING, false);
                    }
                }
                break;
            case Player_State.SHOOTING:
                {
                    shootTime += Time.deltaTime;
                    if (shootTime > ShootingTimeBase)
                    {
                        mControl.rBody.isKinematic = false;
                        SetState(Player_State.RESTING, false);
                    }
                }
                break;
            case Player_State.PASSING:
                {
                    passTime += Time.deltaTime;
                    if (passTime > PassingTimeBase)
                    {
                        mControl.rBody.isKinematic = false;
                        SetState(Player_State.RESTING, false);
                    }
                }
                break;
            case Player_State.DEFLECTING:
                {
                    deflectTime += Time.deltaTime;
                    if (deflectTime > DeflectTimeBase)
                    {
                        mControl.rBody.isKinematic = false;
                        SetState(Player_State.RESTING, false);
                    }
                }
                break;
            case Player_State.HIT:
                {
                    // HIT has no timer; Lerp_Tackle moves the player and switches to
                    // LAYING_ON_GROUND itself when the path ends.
                    Lerp_Tackle();
                }
                break;
            case Player_State.LAYING_ON_GROUND:
                {
                    timeOnGround += Time.deltaTime;
                    if (timeOnGround > GroundDelayBase)
                    {
                        mControl.SetAnimationTrigger("Get_Up");
                        // Getting up places the player at y 0.1 with zero rotation, undoing the
                        // tumble from the hit.
                        mControl.transform.position = new Vector3(transform.position.x, .1f, transform.position.z);
                        mControl.transform.eulerAngles = Vector3.zero;
                        mControl.rBody.isKinematic = false;
                        mControl.rBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;

                        SetState(Player_State.RESTING, false);
                    }
                }
                break;
            case Player_State.TACKLE:
                {
                    timeTackle += Time.deltaTime;
                    if (timeTackle > TackleTimeBase)
                    {
                        mControl.rBody.isKinematic = false;
                        SetState(Player_State.RESTING, false);
                    }

                    // While the ball's input player is this object, Update returns here and the AI
                    // is skipped for the frame.
                    if (mArenaController.instance.Ball.inputPlayer == gameObject)
                    {
                        return;
                    }

                    if (ai != null)
                    {
                        ai.ControlUpdate();
                    }
                }
                break;
            case Player_State.RESTING:
                {
                    SetState(Player_State.CONTROLLING, false);
                }
                break;
            case Player_State.CONTROLLING:
                {
                    CASE_CONTROLLING();
                }
                break;
            case Player_State.WAITING_FOR_PASS:
                {
                    // Waiting ends once the ball leaves the Passing state, whatever the pass's
                    // result.
                    if (mBallStateManager.instance.GetState() != mBallStateManager.Ball_State.Passing)
                    {
                        SetState(Player_State.CONTROLLING, false);
                    }
                }
                break;
            default:
                break;
        }
    }

    private void CASE_CONTROLLING()
    {
        // Online, a player this client does not own is skipped unless it is a goalie, so goalie AI
        // runs here even on copies owned elsewhere.
        if (mArenaStateManager.instance.isOnline && !mControl.photonView.isMine && !ai.isGoalie())
        {
            return;
        }

        if (mArenaStateManager.instance.GetState() != mArenaStateManager.InGameState.PLAYING)
        {
            // This change is broadcast, and the frame still goes on to the AI update below.
            SetState(Player_State.PREPARE_TO_KICK_OFF, true);
        }
        if (mArenaController.instance.Ball.inputPlayer == gameObject)
        {
            return;
        }
        if (ai != null)
        {
            ai.ControlUpdate();
        }

    }

    private void CASE_WAITING_KICK_OFF()
    {
        if (mArenaStateManager.instance.GetState() == mArenaStateManager.InGameState.PLAYING)
        {
            // Once play starts the player goes to RESTING, then to CONTROLLING on the following
            // frame.
            SetState(Player_State.RESTING, false);
        }
    }

    /// <summary>
    /// Chosen when the time argument is a double; keeps the Photon send time and how long ago it
    /// was, e.g. sent at 10.0 and handled at 10.2 gives a delay of 0.2. The end rotation adds 180
    /// degrees per second of duration to X and Y, so a 1 s tackle adds 180 to each.
    /// </summary>
    public void Set_Tackle_Data(Vector3 tackle_Start, Vector3 tackle_End, float tackle_Height, float tackle_Duration, double networkTime)
    {
        tackle_Start_Position = tackle_Start;
        tackle_End_Position = tackle_End;

        this.tackle_Height = tackle_Height;

        this.tackle_Duration = tackle_Duration;
        network_Tackle_Time = networkTime;
        online_Tackle_Delay = (float)(PhotonNetwork.time - networkTime);

        tackle_Start_Rotation = mControl.transform.eulerAngles;
        tackle_End_Rotation = new Vector3(mControl.transform.eulerAngles.x + 360f * (tackle_Duration/2),
            mControl.transform.eulerAngles.y + 360f * (tackle_Duration/2), mControl.transform.eulerAngles.z);
    }

    /// <summary>
    /// Chosen for a float time; Lerp_Tackle measures against Time.time, so the start time should be
    /// a Time.time value.
    /// </summary>
    public void Set_Tackle_Data(Vector3 tackle_Start, Vector3 tackle_End, float tackle_Height, float tackle_Duration, float offlineTime)
    {
        tackle_Start_Position = tackle_Start;
        tackle_End_Position = tackle_End;

        this.tackle_Height = tackle_Height;
        this.tackle_Duration = tackle_Duration;

        offline_Tackle_Time = offlineTime;

        tackle_Start_Rotation = mControl.transform.eulerAngles;
        tackle_End_Rotation = new Vector3(mControl.transform.eulerAngles.x + 360f * (tackle_Duration / 2),
            mControl.transform.eulerAngles.y + 360f * (tackle_Duration / 2), mControl.transform.eulerAngles.z);
    }

    

    private void Lerp_Tackle()
    {
        float time_passed;

        if(mArenaStateManager.instance.isOnline)
        {
            // Time since this client handled the tackle: continuing the example, at 10.7 it is 0.7
            // minus 0.2, or 0.5, so the path plays from its start instead of skipping ahead by the
            // lag.
            time_passed = (float)(PhotonNetwork.time - network_Tackle_Time) - online_Tackle_Delay;
        }
        else
        {
            time_passed = Time.time - offline_Tackle_Time;
        }

        // Mathf.Lerp clamps this fraction to 0..1 for position and rotation, while the raw value
        // picks the arc half and the end.
        float lerp_Value = time_passed / tackle_Duration;

        float tackle_X = Mathf.Lerp(tackle_Start_Position.x, tackle_End_Position.x, lerp_Value);
        float tackle_Z = Mathf.Lerp(tackle_Start_Position.z, tackle_End_Position.z, lerp_Value);

        float tackle_Y;

        float rotation_X = Mathf.Lerp(tackle_Start_Rotation.x, tackle_End_Rotation.x, lerp_Value);
        float rotation_Y = Mathf.Lerp(tackle_Start_Rotation.y, tackle_End_Rotation.y, lerp_Value);
        float rotation_Z = Mathf.Lerp(tackle_Start_Rotation.z, tackle_End_Rotation.z, lerp_Value);


        

        // Height peaks at tackle_Height at the midpoint and falls back; e.g. fractions 0.25 and
        // 0.75 both map to t 0.5, half the height.
        if (lerp_Value >= .5f)
        {
            tackle_Y = Mathf.Lerp(tackle_Start_Position.y, tackle_Start_Position.y + tackle_Height, 2 - (lerp_Value * 2));
        }
        else
        {
            tackle_Y = Mathf.Lerp(tackle_Start_Position.y, tackle_Start_Position.y + tackle_Height, lerp_Value * 2);
        }

        // At the end the player snaps to the end position, including its y rather than the start
        // height, and moves to LAYING_ON_GROUND, the one transition the HIT lock allows.
        if (lerp_Value >= 1f)
        {
            mControl.transform.position = new Vector3(tackle_End_Position.x, tackle_End_Position.y, tackle_End_Position.z);
            mControl.transform.eulerAngles = tackle_End_Rotation;
            SetState(Player_State.LAYING_ON_GROUND, false);
        }
        else
        {
            mControl.transform.position = new Vector3(tackle_X, tackle_Y, tackle_Z);
            mControl.transform.eulerAngles = new Vector3(rotation_X, rotation_Y, rotation_Z);
        }
    }
}
