/*
 * Drives one computer-controlled field player each frame from ControlUpdate. It reads the ball
 * state and the ball owner's tag, switches among loose-ball, defensive and offensive behaviour
 * after a random reaction delay, and then steers toward a point chosen for that behaviour. On
 * offense it asks mAIManager for a field point and holds or clamps a spot inside it, shooting or
 * passing when it carries the ball. On defense it follows a marked player and stands two units off
 * them. Every move goes through HandleMovement, which handles sprinting and steps around the
 * nearest avoidance sphere. The float timers advance by Time.deltaTime, and reactionTime is shared
 * by the state switches and the offensive re-targeting delay.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Handles AI decisions for channging state
/// 
/// </summary>
public class mAIPlayer : mAIInterface
{
	private static float DEFENSIVE_TARGET_JUKE_MIN;
	/// <summary>
	/// Seconds of clear sight to the ball owner needed between pass requests; setting
	/// passRequestTimer to this value makes the next clear frame request at once.
	/// </summary>
	private static float PassRequestTime = 3f;
	/// <summary>
	/// Random delay that each state switch must exceed; it is redrawn after every switch.
	/// </summary>
	private float nextReactionTime = 0f;
	/// <summary>
	/// Accumulates frame time toward nextReactionTime; OffensiveMovement also uses it for its 0.35
	/// s delay before adopting a new field point, so both uses share one counter.
	/// </summary>
	private float reactionTime = 0f;
	private float passRequestTimer = 0f;

	/// <summary>
	/// Interval in seconds between asking mAIManager again for the player to mark.
	/// </summary>
	private static float DEFENSIVE_TARGET_LOC_TIME = 0.05f;
	private float defensiveTargetUpdateTimer = 0f;

	/// <summary>
	/// Minimum seconds between shoot or pass decisions while carrying the ball;
	/// offensiveDecisionTimer restarts only when a shot or pass is attempted.
	/// </summary>
	private static float OFFENSIVE_DECISION_TIME = 0.05f;
	private float offensiveDecisionTimer = 0f;

	private static float PASS_CLEAR_DECISION_TIME = 0.15f;
	private float passClearSeekTimer = 0f;

	/// <summary>
	/// How long the player may hold a spot with no clear line to the ball owner before it picks a
	/// new random spot in the same field point.
	/// </summary>
	private static float PASS_UNCLEAR_JUKE_TIME = 0.15f;
	private float passUnclearNewTarget = 0f;

	/// <summary>
	/// Counts time while the marked player keeps turning sharply; defensiveRandomJukeTime is the
	/// random threshold it must pass before the defender moves to a new spot.
	/// </summary>
	private float defensiveJukeTimer = 0;
	private float defensiveRandomJukeTime = 0;

	private static float DEFENSIVE_TARGET_JUKE_MAX = 0.45f;
	/// <summary>
	/// Added to each obstacle's sphere radius when testing whether the probe point one unit ahead
	/// touches it.
	/// </summary>
	private static float AVOIDANCE_RADIUS = 0.5f;


	private AI_State _mState = AI_State.RESTING;
	/// <summary>
	/// _tar_FPD is the field point steered to on offense, and _tar_Player is the opponent marked on
	/// defense.
	/// </summary>
	private mFieldPointData _tar_FPD =null;
	private mPlayerControl _tar_Player = null;
	/// <summary>
	/// Spot the defender heads for, and the marked player's forward vector from the previous
	/// defensive frame, used to detect sharp turns.
	/// </summary>
	private Vector3 defensive_Target_Destination = Vector3.zero;
	private Vector3 defensive_Target_Heading = Vector3.zero;

	private mPlayerControl teammate1;
	private mPlayerControl teammate2;

	/// <summary>
	/// Filled in by AI_Try_Shoot just before the goal line test, so it stays unset until the first
	/// shot decision.
	/// </summary>
	private mPlayerControl enemyGoalie;

	/// <summary>
	/// Teammates are the other two of the first three slots of the player's own team list. The
	/// enemy goalie, slot 3 of the other team's list, is looked up when shooting, as the visitors
	/// are built after the locals.
	/// </summary>
	public mAIPlayer(mPlayerControl control) : base(control)
	{
		// The delay is drawn up front so that the first state switch also waits a random time.
		nextReactionTime = GetRandomReactionTime();
		// Team 0 looks in playersLocal and any other team looks in playersVisit; a control found
		// in neither of the first two slots is treated as the third and takes slots 0 and 1.
		if (mControl.teamID == 0)
		{
			if (mArenaController.instance.playersLocal [0] == mControl)
			{
				teammate1 = mArenaController.instance.playersLocal [1];
				teammate2 = mArenaController.instance.playersLocal [2];
			}
			else if (mArenaController.instance.playersLocal [1] == mControl)
			{
				teammate1 = mArenaController.instance.playersLocal [0];
				teammate2 = mArenaController.instance.playersLocal [2];
			}
			else
			{
				teammate1 = mArenaController.instance.playersLocal [0];
				teammate2 = mArenaController.instance.playersLocal [1];
			}
		}
		else
		{
			if (mArenaController.instance.playersVisit [0] == mControl)
			{
				teammate1 = mArenaController.instance.playersVisit [1];
				teammate2 = mArenaController.instance.playersVisit [2];
			}
			else if (mArenaController.instance.playersVisit [1] == mControl)
			{
				teammate1 = mArenaController.instance.playersVisit [0];
				teammate2 = mArenaController.instance.playersVisit [2];
			}
			else
			{
				teammate1 = mArenaController.instance.playersVisit [0];
				teammate2 = mArenaController.instance.playersVisit [1];
			}
		}
	}

	//proxy is for others to hit player, so the ai cannot be behind them
	//or they cannot steal the ball
	private List<mPlayerControl> proxyPlayers = new List<mPlayerControl>();
	/// <summary>
	/// Returns the live list rather than a copy, so callers see later trigger changes.
	/// </summary>
	public override List<mPlayerControl> GetProxyPlayers()
	{
		return proxyPlayers;
	}

	/// <summary>
	/// Builds a fresh two-item list on each call with teammate1 first; AI_Player_Pass tries the
	/// teammates in that same order.
	/// </summary>
	public override List<mPlayerControl> GetTeammates()
	{
		List<mPlayerControl> teammates = new List<mPlayerControl> ();
		teammates.Add (teammate1);
		teammates.Add (teammate2);
		return teammates;
	}

	/// <summary>
	/// A player already present is skipped, so repeated trigger entries leave a single entry.
	/// </summary>
	public override void AddToProxyTrigger(mPlayerControl nPlayer)
	{
		if (proxyPlayers.Contains (nPlayer) == false) {
			proxyPlayers.Add (nPlayer);
		}
	}

	/// <summary>
	/// Removing a player that is not in the list does nothing.
	/// </summary>
	public override void RemoveFromProxyTrigger(mPlayerControl nPlayer)
	{
		if (proxyPlayers.Contains (nPlayer)) {
			proxyPlayers.Remove (nPlayer);
		}
	}

	/// <summary>
	/// Draws a delay between the mAIManager minimum and maximum; the float overload of Random.Range
	/// can return either bound.
	/// </summary>
	float GetRandomReactionTime()
	{
		return UnityEngine.Random.Range (mAIManager.ai_Reaction_Delay_Min, mAIManager.ai_Reaction_Delay_Max);
	}


	/// <summary>
	/// Called each frame while the ball is loose and the state is not yet BALL_FREE. The switch
	/// happens on the first frame that reactionTime exceeds the delay; for example, with a 0.2 s
	/// delay and 0.016 s frames, the thirteenth call switches because 0.208 &gt; 0.2.
	/// </summary>
	void BallJustWentFree()
	{
		if (reactionTime > nextReactionTime)
		{
			reactionTime = 0f;
			nextReactionTime = GetRandomReactionTime ();
			_mState = AI_State.BALL_FREE;
		}
		else
		{
			reactionTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// Picks how long the marked player must keep turning before the defender repositions, with
	/// 0.45 s as the upper bound.
	/// </summary>
	void SetRandomJukeTime()
	{
		defensiveRandomJukeTime = UnityEngine.Random.Range (DEFENSIVE_TARGET_JUKE_MIN, DEFENSIVE_TARGET_JUKE_MAX);
	}

	/// <summary>
	/// After the delay it clears every defensive timer and the offensive field point, and it zeroes
	/// the stored heading so that the first DefensiveMovement frame takes the turning branch.
	/// </summary>
	void JustSwappedToDefense()
	{
		if (reactionTime > nextReactionTime)
		{
			reactionTime = 0f;
			defensiveTargetUpdateTimer = 0;
			passRequestTimer = 0f;
			defensiveJukeTimer = 0f;
			SetRandomJukeTime ();

			_mState = AI_State.DEFENSIVE;
			defensive_Target_Heading = Vector3.zero;
			nextReactionTime = GetRandomReactionTime ();
			_tar_FPD = null;
		}
		else
		{
			reactionTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// After the delay it starts the decision timer at zero and primes passRequestTimer at
	/// PassRequestTime, so the first clear frame on offense requests a pass immediately.
	/// </summary>
	void JustSwappedToOffense()
	{
		if (reactionTime > nextReactionTime)
		{
			reactionTime = 0f;
			offensiveDecisionTimer = 0f;
			passRequestTimer = PassRequestTime;
			_mState = AI_State.OFFENSIVE;
			nextReactionTime = GetRandomReactionTime ();

		}
		else
		{
			reactionTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// A loose ball is checked first; once the state is BALL_FREE, the player only chases the
	/// mAIManager ball position and returns. With an owner present, each player either attacks or
	/// defends, and each branch first waits out the reaction delay through its JustSwapped method
	/// before the per-frame movement runs.
	/// </summary>
	public override void ControlUpdate()
	{
		if (mBallStateManager.instance.GetState () == mBallStateManager.Ball_State.Free)
		{
			if (_mState == AI_State.BALL_FREE)
			{
				Vector3 ballFreePostion = mAIManager.instance.GetBallFreePosition (mControl);

				// Within 0.25 units no move is issued this frame.
				if (Vector3.Distance (ballFreePostion, this.mControl.transform.position) > 0.25f)
				{
					HandleMovement (ballFreePostion);
				}
				return;
			}
			else
			{
				BallJustWentFree ();
			}
		}
		// Without a ball or an owner there is nothing to attack or defend this frame.
		if (mArenaController.instance.Ball == null || mArenaController.instance.Ball.owner == null)
			return;

		// When the owner carries playerTag, players with that same tag attack; otherwise players
		// tagged oponentTag attack, and everyone else defends.
		if (mArenaController.instance.Ball.owner.tag == mArenaController.instance.playerTag)
		{
			if (this.mControl.gameObject.tag == mArenaController.instance.playerTag)
			{
				if (_mState == AI_State.OFFENSIVE)
				{
					OffensiveMovement ();
				}
				else
				{
					JustSwappedToOffense ();
				}
			}
			else
			{
				if (_mState == AI_State.DEFENSIVE)
				{
					DefensiveMovement ();
				}
				else
				{
					JustSwappedToDefense ();
				}
			}
			return;
		}
		if (this.mControl.gameObject.tag == mArenaController.instance.oponentTag)
		{
			if (_mState == AI_State.OFFENSIVE)
			{
				OffensiveMovement ();
			}
			else
			{
				JustSwappedToOffense ();
			}
		}
		else
		{
			if (_mState == AI_State.DEFENSIVE)
			{
				DefensiveMovement ();
			}
			else
			{
				JustSwappedToDefense ();
			}
		}
	}

	void DefensiveMovement()
	{
		SeekDefensiveTarget ();
		// With no marked player yet, the defender does not move.
		if (_tar_Player == null)
			return;

		// The stored heading is the previous frame's forward, so this measures how far the marked
		// player turned in one frame. A turn over 45 degrees, or the first frame, is treated as a
		// feint: the defender keeps its old spot until defensiveJukeTimer passes the random juke
		// time. Steady movement is tracked every frame.
		if (defensive_Target_Heading == Vector3.zero || mMathConstants.GetAngleBetweenTwoVectors(_tar_Player.transform.forward, defensive_Target_Heading) > 45)
		{
			
			if (defensiveJukeTimer > defensiveRandomJukeTime )
			{
				setDefensivePosition ();
			}
			defensiveJukeTimer += Time.deltaTime;
		}
		else
		{
			setDefensivePosition ();
		}

		defensive_Target_Heading = _tar_Player.transform.forward;

		Vector3 destination = defensive_Target_Destination;

		// When close enough, the defender snaps to the spot in X and Z and keeps its current
		// height.
		if (Vector3.Distance (destination, mControl.transform.position) > 0.25f)
		{
			HandleMovement (destination);
		}
		else
		{
			mControl.transform.position = new Vector3 (destination.x, mControl.transform.position.y, destination.z);
		}
	}

	/// <summary>
	/// The manager's chosen field point is compared with the current one each frame. If they match,
	/// the player goes to the stored spot and, once there, either acts on the ball or waits for a
	/// pass. If they differ, the switch waits for 0.35 s of reactionTime.
	/// </summary>
	void OffensiveMovement()
	{
		Vector3 _optimalMovePosition;
		mFieldPointData newFPD = mAIManager.instance.CalculateTeammateOffensiveTarget(this.mControl);
		if (newFPD == _tar_FPD)
		{
			// GetPosition keeps the stored spot while the player is inside the zone; otherwise it
			// clamps the player's position to just inside the zone's edge.
			_optimalMovePosition = _tar_FPD.GetPosition (this.mControl.transform.position);

			if (Vector3.Distance (_optimalMovePosition, this.mControl.transform.position) > 0.25f)
			{
				HandleMovement (_optimalMovePosition);
			}
			else
			{
				mControl.transform.position = new Vector3 (_optimalMovePosition.x, this.mControl.transform.position.y, _optimalMovePosition.z);


				if (mArenaController.instance.Ball.owner == this.mControl.gameObject)
				{
					AI_Try_Shoot ();
					return;
				}

				// With a clear line to the ball owner, the player faces them; passRequestTimer
				// must exceed 3 s before RequestPass resets it, so requests repeat after every 3 s
				// of clear sight.
				if (isClearForPass ())
				{
					mControl.transform.LookAt (mArenaController.instance.Ball.owner.transform.position);
					passRequestTimer += Time.deltaTime;
					if (passRequestTimer > PassRequestTime)
					{
						RequestPass ();
					}
					return;
				}


				// if the ball isn't clear for pass and the optimal position isn't changing, just go someplace new
				if (passUnclearNewTarget > PASS_UNCLEAR_JUKE_TIME)
				{
					// After each 0.15 s of blocked sight, a new random spot is drawn on the far
					// side of the zone's center from the player.
					passUnclearNewTarget = 0;
					_tar_FPD.GetNewPosition (this.mControl.transform.position);
				}
				passUnclearNewTarget += Time.deltaTime;
			}
		}
		else
		{
			// A match does not reset reactionTime, so time left over from an earlier mismatch that
			// flipped back still counts toward the 0.35 s.
			reactionTime += Time.deltaTime;
			if (reactionTime > 0.35f)
			{
				reactionTime = 0;
				// Adopting a new point draws a fresh spot and primes the pass timer again, so the
				// next clear frame requests a pass at once.
				passRequestTimer = PassRequestTime;
				_tar_FPD = newFPD;
				_tar_FPD.GetNewPosition (this.mControl.transform.position);
			}
		}
	}


	/// <summary>
	/// When the ball is at or beyond x = ±15, no decision is made and the timer does not advance.
	/// Otherwise, once the timer passes 0.05 s, the player shoots if mMathConstants.isLineClear
	/// approves the line to the goal center at height 0.25, and tries a pass if it does not. Team 0
	/// aims at VisitGoalZone and other teams aim at LocalGoalZone.
	/// </summary>
	void AI_Try_Shoot()
	{
		if(mArenaController.instance.Ball.transform.position.x >= 15f || mArenaController.instance.Ball.transform.position.x <= -15f)
			return;
		if (offensiveDecisionTimer > OFFENSIVE_DECISION_TIME)
		{
			Transform goal = (mControl.teamID == 0 ? mArenaController.instance.VisitGoalZone : mArenaController.instance.LocalGoalZone).transform;
			enemyGoalie = mControl.teamID == 0 ? mArenaController.instance.playersVisit [3] : mArenaController.instance.playersLocal [3];
			Vector3 goalPostion = new Vector3 (goal.position.x, 0.25f, goal.position.z);
			if (mMathConstants.isLineClear (this.mControl, goalPostion, enemyGoalie.gameObject))
			{
				AI_Player_Shoot ();
			}
			else
			{
				AI_Player_Pass ();
			}
		}
		offensiveDecisionTimer += Time.deltaTime;
	}

	void AI_Player_Shoot()
	{
		
		mControl.eventManager.AI_Shoot ();
		offensiveDecisionTimer = 0f;
		return;
	}

	/// <summary>
	/// Tries teammate1 before teammate2, each only when it is controlling and in a clear line at
	/// height 0.25. If neither qualifies, no pass is made, yet the decision timer still restarts,
	/// so the next try comes after another 0.05 s.
	/// </summary>
	void AI_Player_Pass()
	{
		if (teammate1.stateManager.GetState () == mPlayerStateManager.Player_State.CONTROLLING
			&& mMathConstants.isLineClear (this.mControl, new Vector3 (teammate1.transform.position.x, 0.25f, teammate1.transform.position.z), null))
		{
			mControl.eventManager.ReleasePass (teammate1);
		}
		else if (teammate2.stateManager.GetState () == mPlayerStateManager.Player_State.CONTROLLING
			&& mMathConstants.isLineClear (this.mControl, new Vector3 (teammate2.transform.position.x, 0.25f, teammate2.transform.position.z), null))
		{
			mControl.eventManager.ReleasePass (teammate2);
		}
		offensiveDecisionTimer = 0f;
	}

	void RequestPass()
	{
		passRequestTimer = 0;
	}

	void SeekDefensiveTarget()
	{
		// Asks mAIManager again at most once per 0.05 s; between updates the previous target is
		// kept.
		defensiveTargetUpdateTimer += Time.deltaTime;
		if (defensiveTargetUpdateTimer > DEFENSIVE_TARGET_LOC_TIME)
		{
			defensiveTargetUpdateTimer = 0f;
			_tar_Player = mAIManager.instance.CalculateDefensivePlayerTarget (this.mControl);
		}
	}

	void setDefensivePosition()
	{
		// A nonzero juke timer means the call came from the turning branch, so a new random juke
		// time is drawn and the timer restarts.
		if (defensiveJukeTimer != 0)
			{
				SetRandomJukeTime ();
				defensiveJukeTimer = 0f;
			}
		// The spot is always 2 units from the marked player. While they shoot, it lies beyond them
		// on the line from this defender. When they lack the ball, it lies toward the ball owner.
		// Otherwise it lies toward the goal this team does not shoot at, which is LocalGoalZone
		// for team 0. For example, a carrier at (0,0,0) with that goal at (10,0,0) gives (2,0,0).
		if (_tar_Player.stateManager.GetState () == mPlayerStateManager.Player_State.SHOOTING)
		{
			defensive_Target_Destination = _tar_Player.transform.position + (_tar_Player.transform.position - this.mControl.transform.position).normalized * 2f;
		}
		else if (mArenaController.instance.Ball.owner != _tar_Player.gameObject)
		{
			defensive_Target_Destination = _tar_Player.transform.position + (mArenaController.instance.Ball.owner.transform.position - _tar_Player.transform.position).normalized * 2f;
		}
		else
		{
			Vector3 attackingGoalPost = mArenaController.instance.VisitGoalZone.transform.position;
			if (mControl.teamID == 0)
			{
				attackingGoalPost = mArenaController.instance.LocalGoalZone.transform.position;
			}
			defensive_Target_Destination = _tar_Player.transform.position + (attackingGoalPost - _tar_Player.transform.position).normalized * 2f;
		}

	}
	/// <summary>
	/// Returns true when mMathConstants.isLineClear approves the line from this player to the ball
	/// owner's position at height 0.25, with the owner passed as the third argument.
	/// </summary>
	bool isClearForPass()
	{
		mPlayerControl closestPlayer = mAIManager.instance.GetClosestPlayer (this.mControl);
			
		if (mMathConstants.isLineClear (this.mControl, new Vector3(mArenaController.instance.Ball.owner.transform.position.x,0.25f,mArenaController.instance.Ball.owner.transform.position.z), mArenaController.instance.Ball.owner))
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// A sprint starts only at 5 or more units from the target with at least 75% stamina. It stops
	/// only when stamina is under 30% while still over 5 units away, so a sprint near the target
	/// continues on low stamina. Steering then probes a point one unit toward the target and routes
	/// around the nearest avoidance sphere touching it.
	/// </summary>
	void HandleMovement(Vector3 _Target)
	{
		if (!mControl.eventManager.isSprinting())
		{
			float distanceFromTarget = Vector3.Distance (this.mControl.transform.position, _Target);
			if (distanceFromTarget >= 5)
			{
				float currentStamPercentage = this.mControl.m_Data.m_Stats.GetCurrentStamina()/this.mControl.m_Data.m_Stats.GetTotalStamina();
				if (currentStamPercentage >= .75f)
				{
					mControl.eventManager.PressSprint (true);
				}
			}
		}
		else
		{
			float currentStamPercentage = this.mControl.m_Data.m_Stats.GetCurrentStamina()/this.mControl.m_Data.m_Stats.GetTotalStamina();
			if (currentStamPercentage < .3f)
			{
				float distanceFromTarget = Vector3.Distance (this.mControl.transform.position, _Target);
				if (distanceFromTarget > 5f)
				{
					mControl.eventManager.ReleaseSprint (true);
				}
			}
		}
		Vector3 direction = (_Target - this.mControl.transform.position).normalized;
		// ahead vector represents the heading of the player

		Vector3 ahead = this.mControl.transform.position + direction;

		// find the sphere collider that represents the most threatening obstacle
		SphereCollider obstacleInWay = findMostThreateningObstacle(ahead);

		// if there is more than one sphere collider in the way,
		// simply choosing the one with the smallest distance does NOT guarantee 
		// that there isn't another sphere collider that is farther away, but still in the way
		// but it is overkill to calculate for this case



		Vector3 avoidance = new Vector3(0, 0, 0);

		Vector3 desiredVelocity = new Vector3 ();
		if (obstacleInWay != null)
		{

			// If the target lies inside the obstacle's sphere, the player goes straight when it is
			// nearer the target than the obstacle center's distance plus 0.2; otherwise it aims
			// 0.1 past the sphere's edge on the target side.
			float toTargetDistance = this.distance (_Target, obstacleInWay.gameObject.transform.position);
			if (toTargetDistance < obstacleInWay.radius)
			{

				float mToTargetDist = this.distance (_Target, this.mControl.transform.position);
				float obstacleToTarget = this.distance (_Target, obstacleInWay.gameObject.transform.position);
				if (mToTargetDist < obstacleToTarget + 0.2f)
				{
					desiredVelocity = _Target;
				}
				else
				{
					desiredVelocity = obstacleInWay.gameObject.transform.position + (_Target - obstacleInWay.gameObject.transform.position).normalized * (obstacleInWay.radius + 0.1f);
				}

			}
			else
			{
				// Otherwise the player pushes out from the obstacle along the XZ line through the
				// probe point, scaled to radius plus 1, and each axis is widened to at least 1
				// unit with its sign, so a zero axis becomes +1. For example, an obstacle at the
				// origin with radius 0.5 and a probe at (0.3, y, 0.4) gives (0.9, 1.2), with x
				// raised to 1, so the aim point is the obstacle position plus (1, 0, 1.2).
				avoidance.x = ahead.x - obstacleInWay.transform.position.x;
				avoidance.z = ahead.z - obstacleInWay.transform.position.z;


				avoidance = avoidance.normalized * (obstacleInWay.radius + 1f);

				if (avoidance.x <= 1.0f && avoidance.x >= 0)
				{
					avoidance.x = 1.0f;
				}
				else if (avoidance.x >= -1.0f && avoidance.x < 0)
				{
					avoidance.x = -1.0f;
				}

				if (avoidance.z <= 1.0f && avoidance.z >= 0)
				{
					avoidance.z = 1.0f;
				}
				else if (avoidance.z >= -1.0f && avoidance.z < 0)
				{
					avoidance.z = -1.0f;
				}

				desiredVelocity = obstacleInWay.transform.position + avoidance;

			}

		}
		else
		{
			desiredVelocity = _Target;
		}

		// calculate the final intermediate destination, 100 units from the player
		// the global point is accounted for by adding the player's position

		Vector3 localDestination = (desiredVelocity - this.mControl.transform.position).normalized * 100 + this.mControl.transform.position;

		// apply this point to the player's movement

		mControl.MoveCharacter (localDestination);

	}


	// Node #1
	/// determines if a line intersects a circle
	// ahead = end point of line
	// obstacle = center of circle
	// radius = radius of the circle
	float distance(Vector3 a, Vector3 b)
	{
		// Planar distance in X and Z; every obstacle test here ignores height.
		return Mathf.Sqrt(((a.x - b.x) * (a.x - b.x)) + ((a.z - b.z) * (a.z - b.z)));
	}
	bool lineIntersectsCircle(Vector3 ahead, Vector3 obstacle, float radius)
	{
		// Tests only whether the probe point lies within radius of the center in the XZ plane.
		return distance(obstacle, ahead) <= radius;
	}

	// Node #2
	SphereCollider findMostThreateningObstacle(Vector3 ahead)
	{
		// Among spheres whose enlarged radius contains the probe point, keeps the one whose center
		// is nearest this player, and on equal distance the earlier list entry wins. Returns null
		// when none qualify, which sends HandleMovement straight to the target.
		SphereCollider mostThreatening = null;
		// loop through all obstacles in current avoidance settings
		for (int i = 0; i < mArenaController.instance.avoidanceObjects.Count; i++)
		{
			// skip the object if this is the current mControl's avoidanceZone
			if (mArenaController.instance.avoidanceObjects[i] == mControl.avoidanceZone)
			{
				continue;
			}

			// grab the current collider through a reference variable
			SphereCollider currentObstacle = mArenaController.instance.avoidanceObjects[i];

			// check to see if player is colliding with object surface
			bool collision = lineIntersectsCircle(ahead, currentObstacle.gameObject.transform.position, currentObstacle.radius + AVOIDANCE_RADIUS);

			// if is a current collision and is closer than the mostThreatening obstacle thus far, reassign temp var
			if ((collision) && (mostThreatening == null ||
				distance(this.mControl.transform.position, currentObstacle.transform.position) < distance(this.mControl.transform.position, mostThreatening.transform.position)))
			{
				mostThreatening = currentObstacle;
			}
		}
		// return most threatening obstacle for deeper code
		return mostThreatening;
	}


	/// <summary>
	/// BALL_FREE, DEFENSIVE and OFFENSIVE are entered only through their reaction-delayed switch
	/// methods; RESTING is only the starting state.
	/// </summary>
	private enum AI_State
	{
		RESTING,
		BALL_FREE,
		DEFENSIVE,
		OFFENSIVE
	};
}
