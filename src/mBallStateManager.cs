/*
 * Tracks the ball's motion mode and applies the physics setup each mode needs. SetState saves the
 * previous state and stamps the Photon time when online. It then sets parenting, gravity,
 * kinematic mode and scale, and works out speed and travel time for shots and passes. Update
 * dispatches every frame: shots and passes re-aim the velocity at their target at the stored
 * speed, and a deflection lasts half a second before the ball turns Free. A tackle drop moves the
 * ball between two points over a given duration, then frees it with a final velocity. Online, a
 * ball below ground is lifted back above it.
 */
using UnityEngine;
using System;

public class mBallStateManager : MonoBehaviour 
{
	public enum Ball_State
	{
		Free, Shot, Owned, Passing, Deflected, Tackle_Drop
	};

	public static mBallStateManager instance = null;

	/// <summary>
	/// Seconds the ball stays Deflected before Case_Deflected turns it Free.
	/// </summary>
	float deflectedTime = 0.5f;
	Vector3 Start_Position = Vector3.zero;
	Vector3 original_Ball_Scale; 
	/// <summary>
	/// Photon time of the latest SetState; it changes only in online play.
	/// </summary>
	double Last_State_Update = 0;

	/// <summary>
	/// The ball starts Free.
	/// </summary>
	Ball_State state = Ball_State.Free;
	Ball_State last_State = Ball_State.Free;

	float deflectedTimer = 0.0f;

	float calculated_Ball_Speed;
	float calculated_Time;

	Vector3 tackle_Ball_Start_Pos;
	Vector3 tackle_Ball_End_Pos;
	Vector3 tackle_Ball_End_Velo;
	float tackle_Ball_Duration;
	float tackle_Ball_Offline_Time;
	double tackle_Ball_Network_Time;
	
	public double GetLastNetworkStateTime()
	{
		return Last_State_Update;
	}

	void Awake () 
	{
		instance = this;
		original_Ball_Scale = transform.localScale;
	}

	public float GetTravelTime()
	{
		return calculated_Time;
	}

	public Ball_State getLastState()
	{
		return last_State;
	}
	public void SetState(Ball_State nState, bool isMyUpdate)
	{
		if(mArenaStateManager.instance.isOnline)
			Last_State_Update = PhotonNetwork.time;
		String owner = String.Empty;
		if(mArenaController.instance.Ball.GetLastOwner() == null)
		{
			owner += "Null";
		}
		else
		{
			if(mArenaStateManager.instance.isOnline)
				owner += "Player " + mArenaController.instance.Ball.GetLastOwner().teamID + " ";
			owner += mArenaController.instance.Ball.GetLastOwner().name;
		}

		// The old state is saved before being overwritten, so getLastState reports the state the
		// ball just left.
		last_State = state;
		state = nState;
		switch(state)
		{
		case Ball_State.Shot:
			transform.parent = null;
			mArenaController.instance.Ball.SetGravity(false);
			mArenaController.instance.Ball.SetKinematic(false);
			Start_Position = transform.position;
			// Speed comes from the last owner's data, so a shot needs GetLastOwner() to be
			// non-null here.
			calculated_Ball_Speed = mMathConstants.GetShotSpeed(mArenaController.instance.Ball.GetLastOwner().m_Data);
			// Travel time is distance over speed; a target 20 units away at 10 units per second
			// gives 2 seconds.
			calculated_Time = Vector3.Distance(mArenaController.instance.Ball.shootingDest,transform.position) / calculated_Ball_Speed;
			transform.localScale = original_Ball_Scale;
			break;

		case Ball_State.Passing:
			transform.parent = null;
			mArenaController.instance.Ball.SetGravity(false);
			mArenaController.instance.Ball.SetKinematic(false);
			Start_Position = transform.position;
			calculated_Ball_Speed = mMathConstants.GetPassSpeed(mArenaController.instance.Ball.GetLastOwner().m_Data);
			// A pass measures its distance to the receiving player's current position, not to
			// passingDest.
			calculated_Time = Vector3.Distance(mArenaController.instance.Ball.passingPlayer.transform.position,transform.position) / calculated_Ball_Speed;
			transform.localScale = original_Ball_Scale;
			break;

		case Ball_State.Deflected:
			transform.parent = null;
			deflectedTimer = 0.0f;
			mArenaController.instance.Ball.SetGravity(true);
			mArenaController.instance.Ball.SetKinematic(false);
			transform.localScale = original_Ball_Scale;
			break;

		case Ball_State.Free:
			transform.parent = null;
			mArenaController.instance.Ball.SetGravity(true);
			mArenaController.instance.Ball.SetKinematic(false);
			transform.localScale = original_Ball_Scale;
			break;

		case Ball_State.Owned:
			// The ball is stopped, parented to the owner's stick point and made kinematic, so it
			// follows the stick instead of physics.
			mArenaController.instance.Ball.SetVelocity(Vector3.zero,false);
			mArenaController.instance.Ball.transform.SetParent(mArenaController.instance.Ball.owner.GetComponent<mPlayerControl>().playerEquipment.Stick_Ball_Point);
			mArenaController.instance.Ball.SetGravity(false);
			mArenaController.instance.Ball.SetKinematic(true);
			transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			break;
		}
		if(mArenaStateManager.instance.isOnline && isMyUpdate)
		{
			// Sends the state together with the current Photon time, so the receiver can tell when
			// the change happened.
			mArenaController.instance.Ball.photonView.RPC("SetBallOnlineState", PhotonTargets.Others, (int)state, PhotonNetwork.time);
		}
		Debug.Log(state);
	}

	/// <summary>
	/// Offline overload: start_Time is later compared against Time.time.
	/// </summary>
	public void SetTackleBallDrop(Vector3 start_Pos, Vector3 end_Pos, float duration, Vector3 after_Velo, float start_Time)
	{
		tackle_Ball_Offline_Time = start_Time;	
		tackle_Ball_Start_Pos = start_Pos;
		tackle_Ball_End_Pos = end_Pos;
		tackle_Ball_Duration = duration;
		tackle_Ball_End_Velo = after_Velo;
		SetState(Ball_State.Tackle_Drop, false);
		mArenaController.instance.Ball.SetGravity(true);
		mArenaController.instance.Ball.SetKinematic(false);
	}

	/// <summary>
	/// Online overload: networkTime is later compared against PhotonNetwork.time.
	/// </summary>
	public void SetTackleBallDrop(Vector3 start_Pos, Vector3 end_Pos, float duration, Vector3 after_Velo, double networkTime)
	{
		tackle_Ball_Network_Time = networkTime;
		tackle_Ball_Start_Pos = start_Pos;
		tackle_Ball_End_Pos = end_Pos;
		tackle_Ball_Duration = duration;
		tackle_Ball_End_Velo = after_Velo;
		// SetState has no Tackle_Drop case, so gravity and non-kinematic mode are applied after
		// the call.
		SetState(Ball_State.Tackle_Drop, false);
		mArenaController.instance.Ball.SetGravity(true);
		mArenaController.instance.Ball.SetKinematic(false);
	}

	public Ball_State GetState()
	{
		return state;
	}

	public float GetBallSpeed()
	{
		return calculated_Ball_Speed;
	}
	
	void Update () 
	{
		switch(state)
		{
		case Ball_State.Passing:
			Case_Passing();
			break;
		case Ball_State.Shot:
			Case_Shot();
			break;
		case Ball_State.Owned: 
			Case_Owned();
			break;
		case Ball_State.Free:
			Case_Free();
			break;
		case Ball_State.Deflected:
			Case_Deflected();
			break;
		case Ball_State.Tackle_Drop:
			Case_Ball_Tackle_Drop();
			break;
		}
		// Online, any ball below y = 0 is put back at height 0.25 while keeping its x and z.
		if(mArenaStateManager.instance.isOnline || mArenaController.instance.Ball.photonView.isMine)
		{
			if(gameObject.transform.position.y < 0.0f)
			{
				Debug.Log("ball through the earth");
				gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.25f, gameObject.transform.position.z);
			}	
		}
	}

	void Case_Deflected()
	{
		deflectedTimer += Time.deltaTime;
		if(deflectedTimer > deflectedTime)
		{
			// With deflectedTime at 0.5, the ball turns Free on the first frame more than half a
			// second after the deflection.
			SetState(Ball_State.Free, false);
			deflectedTimer = 0.0f;
		}
	}

	void Case_Free()
	{
	}

	void Case_Owned()
	{
		// The ball is pinned to the stick point every frame, and its scale is restored.
		transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		transform.localScale = original_Ball_Scale;
	}

	void Case_Passing()
	{
		// A pass turns into a deflection when the receiver is gone or has left WAITING_FOR_PASS.
		if(mArenaController.instance.Ball.passingPlayer == null || mArenaController.instance.Ball.passingPlayer.GetComponent<mPlayerControl>().stateManager.GetState() != mPlayerStateManager.Player_State.WAITING_FOR_PASS)
		{
			SetState(Ball_State.Deflected, false);
		}
		if(mArenaController.instance.Ball.passingDest != null)
		{
			// The ball aims at passingDest's x and z at a fixed height of 1.5.
			Vector3 destination = new Vector3(mArenaController.instance.Ball.passingDest.position.x, 1.5f, mArenaController.instance.Ball.passingDest.position.z);
			Vector3 unitVec = destination - transform.position;
			// The velocity is recomputed each frame at the stored speed, so the ball keeps heading
			// for a target that moves.
			Vector3 newVec = (calculated_Ball_Speed) * unitVec.normalized;
			mArenaController.instance.Ball.SetVelocity(newVec, false);
		}
	}

	void Case_Shot()
	{
		if(mArenaController.instance.Ball.GetLastOwner() == null)
		{
			Debug.Log("NO LAST OWNER CANT GET SHOOT VALUES");
			return;
		}
		// A shootingDest of Vector3.zero means no target, and the velocity is left unchanged.
		if(mArenaController.instance.Ball.shootingDest != Vector3.zero)
		{
			Vector3 unitVec = mArenaController.instance.Ball.shootingDest - transform.position;
			Vector3 newVec = (calculated_Ball_Speed) * unitVec.normalized;
			mArenaController.instance.Ball.SetVelocity(newVec, false);
		}
	}
	void Case_Ball_Tackle_Drop()
	{
		float real_time = 0.0f;
		if(mArenaStateManager.instance.isOnline)
		{
			// Elapsed time uses the shared network clock, so both peers place the ball alike.
			real_time = (float)(PhotonNetwork.time - tackle_Ball_Network_Time);
		}
		else
		{
			real_time = Time.time - tackle_Ball_Offline_Time;
		}

		// Progress is the elapsed time over the duration; 0.25 seconds into a 0.5-second drop
		// gives 0.5, the midpoint.
		float lerp = (real_time) / tackle_Ball_Duration;
		if(lerp >= 1.0f)
		{
			// At or past the end, the ball snaps to the end point, turns Free and takes the stored
			// velocity.
			mArenaController.instance.Ball.transform.position = tackle_Ball_End_Pos;
			instance.SetState(Ball_State.Free, false);
			mArenaController.instance.Ball.SetVelocity(tackle_Ball_End_Velo, false);
		}
		else
		{
			mArenaController.instance.Ball.transform.position = Vector3.Lerp(tackle_Ball_Start_Pos, tackle_Ball_End_Pos, lerp);
		}
	}
}
