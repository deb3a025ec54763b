using System.Collections.Generic;
using UnityEngine;
using PlayerState = mPlayerStateManager.Player_State;

// This is the main driver for the player's actions. This class is responsible for carrying out the player's choices in the game. Almost all functions here are for carrying out button press events.
public class mPlayerControl : Photon.MonoBehaviour {
	/// <summary>
	/// Seed for timeToChangeOwnerAgain, in seconds.
	/// </summary>
	const float TIME_TO_CHANGE_OWNER_ALLOWED = 2.0f;

	/// <summary>
	/// Counts frames, not seconds, so the stop delay depends on frame rate.
	/// </summary>
	float framesSinceStoppedMoving;

	public enum Player_Type{ STANDARD, GOALIE };
	public Player_Type _type;

	public mCharacterEventManager eventManager;

	public SkinnedMeshRenderer meshRend;
	public RuntimeAnimatorController menuAnimator;
	public RuntimeAnimatorController gameAnimator;

	[HideInInspector]
	public bool temporallyUnselectable;

	CapsuleCollider capsuleCollider;
	public float currentAcceleration;
	Vector3 oldPositionPlayer = Vector3.zero;
	public float stamina = 1.0f;

	private float radiusCapsule;
	public float originalCapsuleHeight;
	public float Speed;

	public float accelerationValue = 3f;

	private float barPosition;

	public List<AudioClip> hit_Sounds = new List<AudioClip>();

	public mPlayerEquipment playerEquipment;
	public float cannotPickUpBallTimer;

	public Texture barTexture;

	[HideInInspector]
	public mPlayerStateManager stateManager;
	public PhotonView photonView;
	public NetworkCharacterLacrosse networkCharacter;

	//player teamID
	public int teamID;
	public int onlinePlayerID;

	/// <summary>
	/// Swapped in Awake on an online client that is not the master client, so each side sees its
	/// own team under "PlayerTeam1".
	/// </summary>
	string playerTag = "PlayerTeam1";
	string opponentTag = "OponentTeam";
	public bool isMoving;
	public bool isGrounded = true;
	private Color arrowColor;
	public SphereCollider avoidanceZone;    // contacts opponents to avoid overly aggressive ai actions
	public CapsuleCollider playerTrigger;       // manages the interactions between players as an actual physical trigger that can cause collision

	// Player's personal data object, stores unique player's info so they match the bag
	public mPlayerData m_Data;
	private bool arrow_Showing;

	private float timeToChangeOwnerAgain = TIME_TO_CHANGE_OWNER_ALLOWED;

	public mPlayerHUD playerHud;
	public Texture barStaminaTexture;

	public Rigidbody rBody;
	public Animator mAnimator;

	public void SetPickUpTimer(){
		cannotPickUpBallTimer = 1;
	}

	public float GetBarPosition(){
		return barPosition;
	}
	public void SetBarPosition(float barPos){
		barPosition = barPos;
	}
	public void SetAnimationTrigger(string str){
		mAnimator.SetTrigger(str);
	}
	public void SetGoalieMovement(bool b){
		mAnimator.SetBool("isGoalie", b);
	}

	public Color GetTargetColor(){
		return arrowColor;
	}
	public void SetTargetColor(Color color){
		arrowColor = color;
	}
	public void DisableTargetArrow(){
		arrow_Showing = false;
	}
	public void EnableTargetingArrow(){
		arrow_Showing = true;
	}
	public bool isArrowShowing(){
		return arrow_Showing;
	}

	/// <summary>
	/// Components are fetched here, so callers of the public fields below may rely on them after
	/// Awake.
	/// </summary>
	void Awake () {
		// all of the main character components
		rBody = GetComponent<Rigidbody>();
		mAnimator = GetComponent<Animator>();
		capsuleCollider = GetComponent<CapsuleCollider>();
		radiusCapsule = capsuleCollider.radius;
		originalCapsuleHeight = capsuleCollider.height;

		// non-functional in menus, so disable all of these
		if (Application.loadedLevel == 0)
		{
			photonView.enabled = false;
			networkCharacter.enabled = false;
			mAnimator.runtimeAnimatorController = menuAnimator;
			capsuleCollider.enabled = false;
			rBody.isKinematic = true;
			mAnimator.applyRootMotion = false;
			avoidanceZone.gameObject.SetActive(false);
			playerTrigger.gameObject.SetActive(false);
		}
		// game setup settings
		else if (Application.loadedLevel == 1)
		{
			mAnimator.runtimeAnimatorController = gameAnimator;
			if (PlayerPrefs.GetString("KindCompetition") == "Online")
			{
				// Only the master client keeps the default tags.
				if (!PhotonNetwork.isMasterClient)
				{
					playerTag = "OponentTeam";
					opponentTag = "PlayerTeam1";
				}
				networkCharacter.enabled = true;
			}
		}

	}

	void LateUpdate () {
		if(Application.loadedLevel == 1){
			// Counts down in seconds; SetPickUpTimer sets it to 1, blocking pickup for one second.
			if(cannotPickUpBallTimer > 0){
				cannotPickUpBallTimer -= Time.deltaTime;
			}

			// finally, remove all angular velocity each frame to make sure that the collisions don't make slants in the body
			if(stateManager.GetState() != mPlayerStateManager.Player_State.HIT){
				rBody.angularVelocity = Vector3.zero;
				transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
			}

			// Less than 0.005 units of travel in a frame counts as standing still.
			if(Vector3.Distance(oldPositionPlayer, transform.position) > 0.005f){
				mAnimator.SetFloat("Speed",1.0f);
				isMoving = true;
				framesSinceStoppedMoving = 0;
			}
			else{
				// Speed drops only after a run of still frames: with the counter reset to 0 on
				// movement, the seventh still frame in a row is the first where it exceeds 5.
				if(framesSinceStoppedMoving > 5.0f){
					mAnimator.SetFloat("Speed",0.0f);
					isMoving = false;
				}
				framesSinceStoppedMoving++;
			}
			
			oldPositionPlayer = transform.position;
		}
	}

	/// <summary>
	/// Input is ignored while down, shooting, passing or being hit.
	/// </summary>
	public void ArenaControl(){
		if(stateManager.GetState() == mPlayerStateManager.Player_State.LAYING_ON_GROUND || 
			stateManager.GetState() == mPlayerStateManager.Player_State.SHOOTING || 
			stateManager.GetState() == mPlayerStateManager.Player_State.PASSING ||
			stateManager.GetState() == mPlayerStateManager.Player_State.HIT ){
			return;
		}
		Vector3 _Target;
		if(stateManager.ai.isGoalie()){
			// Vertical input maps to world -x and horizontal input to world z.
			if(mArenaController.instance.Ball.fVertical != 0 || mArenaController.instance.Ball.fHorizontal != 0){
				_Target = new Vector3(-mArenaController.instance.Ball.fVertical, 0, mArenaController.instance.Ball.fHorizontal);
				_Target = _Target.normalized;
				// A goalie only turns to face the input; it never moves from here.
				transform.LookAt(transform.position + _Target * 100.0f);
			}
		}
		else if(mArenaController.instance.Ball.fVertical != 0 || mArenaController.instance.Ball.fHorizontal != 0){
			_Target = new Vector3(-mArenaController.instance.Ball.fVertical, 0, mArenaController.instance.Ball.fHorizontal);
			// The point 100 units away only sets a direction; MoveCharacter normalizes it.
			MoveCharacter(transform.position + _Target * 100.0f);
		}
	}

	/// <summary>
	/// The speed cap is split per axis by the direction. For example, with a cap of 5 and direction
	/// (0.6, 0, 0.8), x is limited to 3 and z to 4.
	/// </summary>
	public void MoveCharacter(Vector3 _Target){
		// callers pass a world point; the direction to it is what steers
		_Target -= transform.position;
		// normalize the relay vector (max length of 1)
		float m = _Target.magnitude;
		_Target = _Target.normalized;
		if(_Target.magnitude > 1){
			_Target = _Target.normalized/m;
		}
		float toP;
		float toV;
		// toP and toV start equal; they differ only through the x and z parts of the direction.
		toP = mConstants.BASE_MOVEMENT_SPEED * m_Data.m_Stats.GetPercentMoveSpeed();
		toV = mConstants.BASE_MOVEMENT_SPEED * m_Data.m_Stats.GetPercentMoveSpeed();

		if(eventManager.isSprinting()){
			toP += mConstants.BASE_MAX_SPRINT_BOOST * m_Data.m_Stats.GetPercentMoveSpeed();
			toV += mConstants.BASE_MAX_SPRINT_BOOST * m_Data.m_Stats.GetPercentMoveSpeed();
		}
		float finalP = toP * _Target.x;
		float finalV = toV * _Target.z;

		Vector3 velocityChange = _Target * mConstants.BASE_ACCELERATION_SPEED * Time.deltaTime;
		
		// An axis already past its cap, for example after a hit, gets no more push but is not
		// slowed either.
		if (Mathf.Abs(rBody.velocity.x + velocityChange.x) > Mathf.Abs(finalP))
		{
			velocityChange.x = 0;
		}
		if (Mathf.Abs(rBody.velocity.z + velocityChange.z) > Mathf.Abs(finalV))
		{
			velocityChange.z = 0;
		}
		
		// Drops any vertical part so steering never lifts or sinks the body.
		velocityChange = new Vector3(velocityChange.x, 0, velocityChange.z);
		
		rBody.velocity = rBody.velocity + velocityChange;


		Vector3 newTransform = ((transform.position + _Target) - transform.position).normalized;
		float targetAngle = Mathf.Atan2(newTransform.x, newTransform.z);
		float currentAngle = Mathf.Atan2(transform.forward.x , transform.forward.z);
		// The turn is proportional to the remaining angle. For example, 90 degrees off with a turn
		// speed of 5 and a frame of 0.02 s turns 9 degrees.
		float ToAngle = Mathf.DeltaAngle(targetAngle * Mathf.Rad2Deg , currentAngle * Mathf.Rad2Deg);
		transform.Rotate( 0 , -ToAngle * mConstants.BASE_TURN_SPEED *  Time.deltaTime , 0 );

		if(_type == Player_Type.STANDARD){
			// Goalies skip the AI movement override.
			mAIManager.instance.MovementOverride(this);
		}
	}

	/// <summary>
	/// Offline overload: the time is a float. The double overload below takes network time, and the
	/// argument type picks which one runs.
	/// </summary>
	public void TakeHit(mPlayerControl tackler, Vector3 Ball_End_Pos, float ball_Drop_Duration, Vector3 ball_After_Velo, Vector3 tackle_End,
	                    float collision_Duration, float collision_Height, float torque_Y, float hitTime){
		// do not allow a player to be tackled twice until the animation is done playing
		if(stateManager.GetState() == mPlayerStateManager.Player_State.HIT){
			return;
		}

		// The start point is the current position; the tackle data and HIT state are set on every
		// accepted hit, but the ball drops only if this player holds it.
		stateManager.Set_Tackle_Data(transform.position, tackle_End, collision_Height, collision_Duration, hitTime);
		stateManager.SetState(mPlayerStateManager.Player_State.HIT, false);

		float attackPower = tackler.m_Data.m_Stats.GetTotalTackling();
		if(mArenaController.instance.Ball.owner == gameObject){
			mBallStateManager.instance.SetTackleBallDrop(mArenaController.instance.Ball.transform.position, Ball_End_Pos, ball_Drop_Duration, ball_After_Velo, hitTime);
		}
	}

	public void TakeHit(mPlayerControl tackler, Vector3 Ball_End_Pos, float ball_Drop_Duration, Vector3 ball_After_Velo, Vector3 tackle_End,
	                    float collision_Duration, float collision_Height, float torque_Y, double networkTime){
		// do not allow a player to be tackled twice until the animation is done playing
		if(stateManager.GetState() == mPlayerStateManager.Player_State.HIT){
			return;
		}

		stateManager.Set_Tackle_Data(transform.position, tackle_End, collision_Height, collision_Duration, networkTime);
		stateManager.SetState(mPlayerStateManager.Player_State.HIT, false);

		float attackPower = tackler.m_Data.m_Stats.GetTotalTackling();
		if(mArenaController.instance.Ball.owner == gameObject){
			mBallStateManager.instance.SetTackleBallDrop(mArenaController.instance.Ball.transform.position, Ball_End_Pos, ball_Drop_Duration, ball_After_Velo, networkTime);
		}
	}

	public void RemoveControl(){
		ClearMovementVariables();
	}
	void ClearMovementVariables(){
		rBody.velocity = Vector3.zero;
		rBody.angularVelocity = Vector3.zero;
	}

	void OnTriggerEnter(Collider coll){
		// Player contacts are processed only offline or by the owner of this view; ball contacts
		// below run on every client.
		if(!mArenaStateManager.instance.isOnline || photonView.isMine)
		{
			if(coll.transform.tag == "Player"){
				// The player's trigger collider is a child, so mPlayerControl is looked up on its
				// parent.
				mPlayerControl tackleTarget = coll.transform.parent.gameObject.GetComponent<mPlayerControl>();
				// checks for tackle in offline and in online without a new event system
				if(coll.transform.gameObject.layer == 15 && eventManager.isSprinting() && tackleTarget.teamID != teamID){
					TryTackle(tackleTarget);
				}
				stateManager.ai.AddToProxyTrigger(tackleTarget);
			}
		}

		if(coll.transform.tag == "Ball"){
			// Touching the ball you already hold does nothing.
			if(mArenaController.instance.Ball.owner != gameObject){
				HandleBallEnterTrigger(coll);
			}
		}
	}

	void HandleBallEnterTrigger(Collider coll){
		// A pass can be cut only by a non-goalie of the other team who is not the passer; the
		// passer touching it again takes it back.
		if(mBallStateManager.instance.GetState() == mBallStateManager.Ball_State.Passing && !stateManager.ai.isGoalie()){
			if(mArenaController.instance.Ball.passingPlayer != gameObject && mArenaController.instance.Ball.GetLastOwner().teamID != teamID){

				// This roll comes from eventManager, which the Network_Intercept_Precalculation
				// RPC also sets, so the same value can be used on each client.
				float random = eventManager.GetInterceptRNG();
				// attempts an intercept if it has not happened so far in game
				if(mMathConstants.DoesPlayerIntercept(this, random)){
					DeflectBall(random);
					Debug.Log("Pass Deflected!");
				}
				else{
					Debug.Log("Missed the Interception!!");
				}
			}
			else if(mArenaController.instance.Ball.passingPlayer == gameObject){
				mArenaController.instance.Ball.ChangeOwner(this, false);
			}
		}
		else if(mBallStateManager.instance.GetState() == mBallStateManager.Ball_State.Free &&
		        mArenaStateManager.instance.GetState() == mArenaStateManager.InGameState.PLAYING &&
		        stateManager.GetState() == mPlayerStateManager.Player_State.CONTROLLING){
			if(!mArenaStateManager.instance.isOnline || photonView.isMine)
			{
				if(cannotPickUpBallTimer <= 0){
					mArenaController.instance.Ball.ChangeOwner(this, true);
					SetAnimationTrigger("Pick_Up");
				}
			}
		}
		else if(mBallStateManager.instance.GetState() == mBallStateManager.Ball_State.Shot && !stateManager.ai.isGoalie()){

			float random = eventManager.GetInterceptRNG();
			// attempts an intercept if it has not happened so far in game
			if(mArenaController.instance.Ball.GetLastOwner().teamID != teamID && mMathConstants.DoesPlayerIntercept(this, random)){
				DeflectBall(random);
				Debug.Log("Pass Deflected!");
			}
			else{
				Debug.Log("Missed the Interception or same team " + transform.position);
			}
		}
	}

	// tackle check and behavior logic
	private void TryTackle(mPlayerControl tackleTarget){

		// if the player has not been running for enough time, can't hit - opens up the option of
		//    checking sprint on input, rather than the additional hit effects it applies.
		if(eventManager.sprintTime < mConstants.MIN_SPRINT_TIME_FOR_HIT || 
		   tackleTarget.stateManager.GetState() == mPlayerStateManager.Player_State.LAYING_ON_GROUND ||
		   tackleTarget.stateManager.GetState() == mPlayerStateManager.Player_State.HIT ||
		   tackleTarget.stateManager.ai.isGoalie()){
			return;
		}

		float angleToTarget = mMathConstants.GetSignedAngleBetweenTwoVectors(transform.forward, (tackleTarget.transform.position - transform.position).normalized);
		// The target must be within a 90 degree cone in front, 45 degrees to each side.
		if(angleToTarget <= 45f && angleToTarget >= -45f){
			// if the hit target is running too, wait until resolution
			if(tackleTarget.eventManager.isSprinting() && tackleTarget.eventManager.sprintTime >= mConstants.MIN_SPRINT_TIME_FOR_HIT){
				
				// leave hit to other player
				float angleToTargetReverse = mMathConstants.GetSignedAngleBetweenTwoVectors(tackleTarget.transform.forward, (transform.position - tackleTarget.transform.position).normalized);
				// When both sprint at each other face to face, ResolvesTackleConflict decides; if
				// it returns false, nothing happens here.
				if(angleToTargetReverse <= 45f && angleToTargetReverse >= -45f){
					if(mMathConstants.ResolvesTackleConflict(this, tackleTarget)){
						eventManager.TacklePlayer(tackleTarget);
					}
				}
				// execute hit
				else{
					eventManager.TacklePlayer(tackleTarget);
				}
			}
			// if the player is not running, default to tackling
			else{
				eventManager.TacklePlayer(tackleTarget);
			}
		}
	}

	// gets the ball's velocity, runs the rng/skill calcs and determines the outcome
	//    of the possible interception. Around 2/3 of the screen accessible to either team (unless a special
	//    event comes up) is in the player's Z space
	public void DeflectBall(float randomSeed){
		Vector3 deflectVelocity;

		float randSeedAbs = 0.75f;

		// scatter the deflection and don't effect it on two levels of shortness
		//    - hit into the Z space of the thrower
		//    - pop the ball up in the air

		// the rng is used to split out deflection chance for checking purposes, so modulus is used here to scatter
		//    the ball to deflect at different vertical arcs
		if(randomSeed % 2 == 1){
			randSeedAbs *= -1;
		}
		// if the defected player is the goalie, send the ball away from his position only to simulate real deflection
		if(stateManager.ai.isGoalie()){
			// A goalie sends the ball toward the far side of x = 0 from where it is.
			if(mArenaController.instance.Ball.transform.position.x > 0){
				deflectVelocity = new Vector3(-1, 0.75f, randSeedAbs);
			}
			else{
				deflectVelocity = new Vector3(1, 0.75f, randSeedAbs);
			}
		}
		// use the position of the last player's transform that recorded it's position to recapitulate on the other
		//    side of the ball, reverse team's Z/Y forward
		else{
			// Otherwise x points from the ball back toward the side of the last owner.
			if(mArenaController.instance.Ball.transform.position.x - mArenaController.instance.Ball.GetLastOwner().transform.position.x > 0){
				deflectVelocity = new Vector3(-1, 0.75f, randSeedAbs);
			}
			else{
				deflectVelocity = new Vector3(1, 0.75f, randSeedAbs);
			}
		}

		// adjust deflection varies by the rng, less 50% is made possible again by randSeed - 0
		//    moves the origin of the pass back to 50, which, times 5, gives you a centered randomized power
		deflectVelocity *= (((randomSeed + 75)/100.0f) * 5.0f);
		
		// gives the deflecting player some awareness of direction and gives the player who should catch the deflected
		//    ball some reaction time
		if(!stateManager.ai.isGoalie()){
			transform.LookAt(mArenaController.instance.Ball.GetLastOwner().transform.position);
		}

		mBallStateManager.instance.SetState(mBallStateManager.Ball_State.Deflected, false);
		stateManager.SetState(mPlayerStateManager.Player_State.DEFLECTING, false);

		// The RPC below reads position and velocity after this, so other clients get the deflected
		// values.
		mArenaController.instance.Ball.SetVelocity(deflectVelocity, false);

		// send deflected ball packet
		if(mArenaStateManager.instance.isOnline){
			mArenaController.instance.Ball.photonView.RPC("DeflectDesyncCase", 
			                                                PhotonTargets.Others, 
			                                                mArenaController.instance.Ball.transform.position,
			                                                mArenaController.instance.Ball.GetVelocity(), 
			                                                onlinePlayerID);
		}
	}


	/// <summary>
	/// Enter fires once per contact, so this repeats the free-ball pickup for a player already
	/// touching the ball when it becomes free or the timer runs out.
	/// </summary>
	void OnTriggerStay(Collider coll){
		if(coll.transform.tag == "Ball"){
			if(mArenaController.instance.Ball.owner != gameObject){
				if(mBallStateManager.instance.GetState() == mBallStateManager.Ball_State.Free &&
				   mArenaStateManager.instance.GetState() == mArenaStateManager.InGameState.PLAYING &&
				   stateManager.GetState() == mPlayerStateManager.Player_State.CONTROLLING){
					if(!mArenaStateManager.instance.isOnline || photonView.isMine)
					{
						if(cannotPickUpBallTimer <= 0){
							mArenaController.instance.Ball.ChangeOwner(this, true);
							SetAnimationTrigger("Pick_Up");
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Unlike enter, removal runs without the online ownership check.
	/// </summary>
	void OnTriggerExit(Collider coll){
		if(coll.transform.tag == "Player"){
			mPlayerControl tackleTarget = coll.transform.parent.gameObject.GetComponent<mPlayerControl>();
			stateManager.ai.RemoveFromProxyTrigger(tackleTarget);
		}
	}

	void OnCollisionExit(Collision coll){
		// One flag for all ground contacts: leaving any "Ground" collider clears it, even while
		// another is still touched.
		if(coll.transform.tag == "Ground"){
			isGrounded = false;
		}
	}

	void OnCollisionEnter(Collision coll){
		if(coll.transform.tag == "Ground"){
			isGrounded = true;
		}
	}



	[PunRPC]
	public void SetAIOnClients(int ai_Type){
		// The int follows the Player_Type order: 0 STANDARD, 1 GOALIE.
		stateManager.SetAI((Player_Type) ai_Type);
	}

	// Used to set a player to a certain assigned team (1 - 4) and their stats setups
	[PunRPC]
	public void SetPlayerOnClients(int slot, string p_ID, string p_Stick, string p_Jersey, string p_Shoes){
		// if the player is on team one, add their player to the list and set their layer to the default arena friendly layer
		if(slot < 4){
			if(slot == 2){
				mArenaController.instance.Ball.SetOpponentPlayer(this);
			}

			mArenaController.instance.players[slot] = gameObject;
			mArenaController.instance.playersLocal[slot] = this;
			gameObject.tag = "PlayerTeam1";

			SetTargetColor(mArenaController.instance.friendlyColor);
			playerHud.SetColor(playerHud.Local_Color);
		}
		// set the rest to be the opposing team
		else{
			playerHud.SetColor(playerHud.Visitor_Color);
			mArenaController.instance.oponents[slot-4] = gameObject;
			mArenaController.instance.playersVisit[slot-4] = this;
			gameObject.tag = "OponentTeam";
			teamID = 1;

			SetTargetColor(mArenaController.instance.enemyColor);

			// - set the control by force on clients - 
			photonView.TransferOwnership(PhotonNetwork.player.ID);
			transform.eulerAngles = new Vector3(0, 90, 0);
		}

		// Slots 3 and 7 are the goalies.
		if(slot == 3 || slot == 7){
			_type = Player_Type.GOALIE;
		}
		else{
			_type = Player_Type.STANDARD;
		}

		playerEquipment.AddStick();
		onlinePlayerID = slot;
		mArenaController.instance.SetOnlinePlayerLib(slot, this);
		// DATA SETUP
		m_Data = mPlayerConstantData.instance.GetPlayerData(p_ID);
		m_Data.SetStick(mDataManager.instance.GetStick(p_Stick));
		m_Data.SetJersey(mDataManager.instance.GetJersey(p_Jersey));
		m_Data.SetShoes(mDataManager.instance.GetShoes(p_Shoes));
		m_Data.m_Stats.TopOffStamina();
	}

	[PunRPC]
	public void Multiplayer_SetTexture(string id){
		mPlayerControl p = GetComponent<mPlayerControl>();
		p.meshRend.material = mPlayerConstantData.instance.Player_IDs[id].mMaterial;
	}

	[PunRPC]
	public void SetOwnership(){
		photonView.RequestOwnership();
	}

	[PunRPC]
	public void Multiplayer_SetState(int state, double updateTime){
		// States stamped earlier than the last network state time are dropped; an equal time is
		// accepted.
		if(updateTime >= mBallStateManager.instance.GetLastNetworkStateTime()){
			stateManager.SetState((mPlayerStateManager.Player_State) state, false);
		}
	}

	[PunRPC]
	public void NETWORK_Clear_All(){
		eventManager.ClearAllVariables(false);
	}

	[PunRPC]
	public void NETWORK_Sprint_Trigger(bool down){
		if(down){
			eventManager.PressSprint(false);
		}
		else{
			eventManager.ReleaseSprint(false);
		}
	}

	[PunRPC]
	public void NETWORK_Charge_Trigger(bool down){
		if(down){
			eventManager.StartShoot(false);
		}
		else{
			eventManager.ReleaseShoot(false);
		}
	}

	[PunRPC]
	public void NETWORK_Tackle(int onlinePlayerID,
	                           Vector3 ball_Drop_Pos, float ball_Drop_Duration, Vector3 ball_Drop_Velocity, 
	                           Vector3 end_Position, float tackle_Height, float tackle_Duration, float tackle_Torque_Y, 
	                           double networkTime){

		eventManager.TriggerOnlineTackle(onlinePlayerID,
		                                 ball_Drop_Pos, ball_Drop_Duration, ball_Drop_Velocity,
		                                 end_Position, tackle_Height, tackle_Duration, tackle_Torque_Y, 
		                                 networkTime);
	}

	[PunRPC]
	public void NETWORK_Pass(int onlinePlayerID, double triggerTime, Vector3 ball_Pass_Point){
		// The state is set before the event manager starts the pass; NETWORK_Shoot does the same
		// for shooting.
		stateManager.SetState(PlayerState.PASSING, false);
		eventManager.TriggerOnlinePass(triggerTime, onlinePlayerID, ball_Pass_Point);
	}

	[PunRPC]
	public void NETWORK_Shoot(double triggerTime, Vector3 shot_Target, Vector3 releasePoint, float charge_P){
		stateManager.SetState(PlayerState.SHOOTING, false);
		eventManager.TriggerOnlineShoot(triggerTime, shot_Target, releasePoint, charge_P);
	}

	[PunRPC]
	public void Network_Block_Precalculation(float rng){
		eventManager.NetworkSetBlockRNG(rng);
	}

	[PunRPC]
	public void Network_Intercept_Precalculation(float rng){
		eventManager.NetworkSetInterceptRNG(rng);
	}
}
