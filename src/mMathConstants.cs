/*
 * Static helpers for gameplay geometry and stat checks. The angle helpers flatten positions onto
 * the ground plane (x, z) and drive pass targeting. The speed, tackle, interception and goalie
 * helpers turn player stats and the ball's charge into numbers, comparing them against a roll the
 * caller supplies. Most of them read the ball and its last owner through
 * mArenaController.instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class mMathConstants
{
	public static float GetAngleBetweenTwoTransforms(Transform A, Transform B){

		// A minus B points from B toward A, so the result is how far A sits off B's facing, from 0
		// straight ahead to 180 straight behind.
		Vector2 aVector = (new Vector2(A.position.x, A.position.z) - new Vector2(B.position.x, B.position.z)).normalized;

		float angle = Vector2.Angle(aVector, new Vector2(B.forward.x, B.forward.z));

		return angle;
	}

	public static float GetAngleBetweenTwoVectors(Vector3 A, Vector3 B){
		
		// Unlike the transform overload, this measures between the two directions themselves, on
		// the ground plane.
		Vector2 aVector = new Vector2(A.x, A.z);
		
		float angle = Vector2.Angle(aVector, new Vector2(B.x, B.z));

		return angle;

	}

	public static float GetSignedAngleBetweenTwoVectors(Vector3 forward, Vector3 target_Vector){
		
		Vector3 n = forward;
		
		// In Unity's axes, up cross forward points to forward's right, so targets on the right
		// come out positive and targets on the left negative; Mathf.Sign gives 1 for a zero dot
		// product, so dead ahead or behind counts as positive.
		Vector3 perp = Vector3.Cross( Vector3.up, n);
		Vector3 v1 = target_Vector;
		
		
		float angle = Vector3.Angle(v1, n);
		float sign = Mathf.Sign(Vector3.Dot(v1, perp));
		
		float signed_Angle = sign * angle;

		return signed_Angle;
		
	}

	public static mPlayerControl GetBestPassTarget(int teamID, mPlayerControl player_Asking){
		
		List<mPlayerControl> valid_Players = mArenaController.instance.GetPlayersOnTeam(teamID);
		mPlayerControl best_Target = null;

		// Vector2.Angle tops out at 180, so null comes back only when the asker has no other
		// teammate; the teammate nearest the asker's facing wins, and on a tie the earlier one in
		// the list keeps it.
		float angle = 360;

		foreach(mPlayerControl ctrl in valid_Players){
			if(ctrl == player_Asking){
				continue;
			}

			float diff = mMathConstants.GetAngleBetweenTwoTransforms(ctrl.transform, player_Asking.transform); 

			if(diff < angle){
				angle = diff;
				best_Target= ctrl;
			}
		}

		return best_Target;

	}

	/// <summary>
	/// True when no opponent-tagged collider lies along the ray up to the target, apart from
	/// _Exception; opponents beyond the target do not count.
	/// </summary>
	public static bool isLineClear(mPlayerControl source, Vector3 target, GameObject _Exception){
		
		string my_Tag = source.transform.tag;
		string their_Tag;

		// Any source tag other than playerTag is treated as the opposing side, whose opponents
		// carry playerTag.
		if(my_Tag == mArenaController.instance.playerTag){
			their_Tag = mArenaController.instance.oponentTag;
		}else{
			their_Tag = mArenaController.instance.playerTag;
		}

		Vector3 source_Pos = new Vector3(source.transform.position.x, 0.25f, source.transform.position.z);
		Vector3 target_Pos = new Vector3(target.x, 0.25f, target.z);

		
		
		RaycastHit[] hits =  Physics.RaycastAll(source_Pos, (target_Pos - source_Pos).normalized, Vector3.Distance(source_Pos, target_Pos));
		
		for(int i = 0; i < hits.Length; i++){
			if(hits[i].transform.tag == their_Tag){				//check if the raycast is hitting the player
				if(hits[i].transform.gameObject != _Exception){
					return false;
				}
			}
		}
		
		return true;

	}

	#region SHOT STATS

	public static float GetShotSpeed(mPlayerData player_Data){
		float total = mConstants.BALL_MOVE_SPEED + (mArenaController.instance.Ball.Charge_Percent * 10) + (player_Data.m_Stats.GetTotalShotStrength()/ 4f);
		return total;
	}

	public static float GetPassSpeed(mPlayerData player_Data){
		float total = mConstants.BALL_MOVE_SPEED + (player_Data.m_Stats.GetTotalShotStrength()/ 4f);
		return total;
	}

	#endregion

	public static bool ResolvesTackleConflict(mPlayerControl player1, mPlayerControl player2){
		float strength1 = GetTackleStrength(player1);
		float strength2 = GetTackleStrength(player2);

		// Ties go to player1.
		if(strength1 >= strength2){
			return true;
		}
		return false;
	}

	public static float GetTackleStrength(mPlayerControl player){
		float total = (player.m_Data.m_Stats.GetCurrentStamina() / player.m_Data.m_Stats.GetTotalStamina()) * player.m_Data.m_Stats.GetTotalTackling();
		return total;
	}

	public static bool DoesPlayerIntercept(mPlayerControl blocker, float rng_Precalculation){
		bool result = true;
		float blocker_Stat = blocker.m_Data.m_Stats.GetTotalPassBlocking();
		float passer_Stat = mArenaController.instance.Ball.GetLastOwner().m_Data.m_Stats.GetTotalPassing();

		// Example: passing 70 against pass blocking 60 gives 60, so a roll below 60 lets the pass
		// through.
		float baseChance = 50f + (passer_Stat - blocker_Stat);

		if(rng_Precalculation < baseChance){
			return false;
		}

		return result;
	}

	public static bool DoesGoalieBlockShot(mPlayerControl goalie, float rng_Precalculation){
		float dist = Vector3.Distance(mArenaController.instance.Ball.releasePosition, mArenaController.instance.Ball.shootingDest) * 2;

		float control_Ratio = mArenaController.instance.Ball.GetLastOwner().m_Data.m_Stats.GetTotalControl() / 125f;

		if(control_Ratio > 1){
			control_Ratio = 1;
		}
		if(control_Ratio < 0){
			control_Ratio = 0;
		}

		// Inverted so that better control shrinks the distance penalty: control 100 gives 0.2, and
		// control 125 or more gives 0.
		control_Ratio = 1f - control_Ratio;


		//block for goal
		bool Blocked_For_Goal = true;

		float block = goalie.m_Data.m_Stats.GetTotalShotBlocking() - mArenaController.instance.Ball.GetLastOwner().m_Data.m_Stats.GetTotalShooting();

		// Example: shot blocking 60 against shooting 50 is +10, charge 0.5 times strength 40 is
		// -20, and a doubled distance of 20 times 0.2 is +4, so blockReq is 79 and rolls below 79
		// are blocked.
		float blockReq = 85f + block - (mArenaController.instance.Ball.Charge_Percent * 1f * mArenaController.instance.Ball.GetLastOwner().m_Data.m_Stats.GetTotalShotStrength() ) + (dist * control_Ratio);

		if(rng_Precalculation >= blockReq){
			return false;
		}

		return Blocked_For_Goal;
	}

	public static Vector3 LerpByDistance(Vector3 A, Vector3 B, float x)
	{
		// x is a fraction, not a distance: 0 gives A and 1 gives B, with both points flattened to
		// y 0.
		Vector3 P = new Vector3(A.x, 0, A.z);
		Vector3 Q = new Vector3(B.x, 0, B.z);
		return P + x * (Q - P);
	}


}
