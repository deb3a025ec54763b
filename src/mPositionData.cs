/*
 * A scene singleton that turns six box colliders into field points, three per half, and records
 * who occupies or targets what. Two dictionaries map players to points and points to players, and
 * they are always updated together, so each point has at most one holder and each player at most
 * one point. A third dictionary maps a runner to the players targeting them. The instance is set
 * in Awake, so callers need Awake to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class mPositionData : MonoBehaviour
{
	/**********FieldPoints***************
	 * A field point represents a place
	 * on the field that players will
	 * want to take up or avoid
	 * ***********************************/
	public static mPositionData instance;
	public BoxCollider Visitor_Left;
	public BoxCollider Visitor_Right;
	public BoxCollider Visitor_Center;

	public BoxCollider Local_Left;
	public BoxCollider Local_Right;
	public BoxCollider Local_Center;
	private  mFieldPointData vp_Center;
	private  mFieldPointData vp_Left;
	private  mFieldPointData vp_Right;

	private  mFieldPointData lp_Center;
	private  mFieldPointData lp_Left;
	private  mFieldPointData lp_Right;

	private  mFieldPointData bestNode;
	private  mFieldPointData secondBestNode;

	private Dictionary<GameObject,mFieldPointData> cur_Player_Point_Lib = new Dictionary<GameObject,mFieldPointData>();
	private Dictionary<mFieldPointData,GameObject> cur_FPD_lib = new Dictionary<mFieldPointData,GameObject>();
	private Dictionary<mPlayerControl,List<mPlayerControl>> cur_Player_Targeting_Me_Lib = new Dictionary<mPlayerControl,List<mPlayerControl>> ();


	private float bestDistance = 999f;
	private float secondBestDistance = 1000f;
	private float leftBounds;
	private float rightBounds;

	public mPositionData ()
	{
	}

	private void Awake ()
	{
		// Lef tand right depend if direction is flipped
		instance = this;

		// Center points are PERPENDICULAR and side points are PARALLEL; the visitor left and right
		// split in GetZoneAtPoint uses the fixed z bounds of ±2.5 set below.
		vp_Center = new mFieldPointData (Visitor_Center, mFieldPointData.FIELD_POINT_TYPE.PERPENDICULAR);
		vp_Left = new mFieldPointData (Visitor_Left, mFieldPointData.FIELD_POINT_TYPE.PARALLEL);
		vp_Right = new mFieldPointData (Visitor_Right, mFieldPointData.FIELD_POINT_TYPE.PARALLEL);

		lp_Center = new mFieldPointData (Local_Center, mFieldPointData.FIELD_POINT_TYPE.PERPENDICULAR);
		lp_Right = new mFieldPointData (Local_Right, mFieldPointData.FIELD_POINT_TYPE.PARALLEL);
		lp_Left = new mFieldPointData (Local_Left, mFieldPointData.FIELD_POINT_TYPE.PARALLEL);

		leftBounds = -2.5f;
		rightBounds = 2.5f;
	}

	public void ResetData()
	{
		// Each attacker list is emptied before the map is dropped, so lists already handed out by
		// GetPlayersAttackingPlayer are emptied too.
		cur_Player_Point_Lib.Clear();
		cur_FPD_lib.Clear();
		foreach (KeyValuePair<mPlayerControl,List<mPlayerControl>> entry in cur_Player_Targeting_Me_Lib)
		{
			entry.Value.Clear ();
		}
		cur_Player_Targeting_Me_Lib.Clear ();
	}

	public mFieldPointData GetZoneAtPoint (Vector3 point)
	{
		// Negative x is the visitor half, split by z at ±2.5. Otherwise, past the far x edge of
		// Local_Center only right or left is possible, split at Local_Center's upper z edge;
		// within that x range, z is split by Local_Center's z extent. For example, (-3, 0, 4)
		// gives vp_Right.
		if (point.x < 0f)
		{
			//visitor
			if (point.z > rightBounds)
				return vp_Right;
			else if (point.z < leftBounds)
				return vp_Left;
			else
				return vp_Center;
		}
		else
			if (point.x > (Local_Center.transform.position.x + Local_Center.bounds.extents.x))
			{
				if (point.z > Local_Center.transform.position.z + Local_Center.bounds.extents.z)
					return lp_Right;
				else
					return lp_Left;
			}
			else
			{
				if (point.z > (Local_Center.transform.position.z + Local_Center.bounds.extents.z))
					return lp_Right;
				else if (point.z < (Local_Center.transform.position.z - Local_Center.bounds.extents.z))
					return lp_Left;
				else
					return lp_Center;
			}
	}

	public List<mFieldPointData> GetAllFieldDataOnSide (int teamID)
	{
		// Team 0 receives the visitor points and any other team the local ones, in a new list
		// ordered left, right, center.
		List<mFieldPointData> side = new List<mFieldPointData> ();
		if (teamID == 0)
		{
			side.Add (vp_Left);
			side.Add (vp_Right);
			side.Add (vp_Center);
		}
		else
		{
			side.Add (lp_Left);
			side.Add (lp_Right);
			side.Add (lp_Center);
		}
		return side;
	}

	public mFieldPointData GetPlayerFPD (GameObject player)
	{
		// Returns null when the player holds no point, and also, with a log message, when the
		// reverse map lacks the player.
		if (!cur_Player_Point_Lib.ContainsKey (player))
		{
			return null;
		}
		else
		{
			if (!cur_FPD_lib.ContainsValue (player))
			{
				Debug.Log ("Clean up issue - check ran");
				return null;
			}
			return cur_Player_Point_Lib [player];
		}
	}

	public bool TryAddPlayerToPointData (GameObject player, mFieldPointData _fpd)
	{
		// Refuses when the player already holds a point or the point already has a holder;
		// otherwise writes both maps.
		if (cur_Player_Point_Lib.ContainsKey (player))
		{
			return false;
		}

		if (cur_FPD_lib.ContainsKey (_fpd))
		{
			return false;
		}

		cur_FPD_lib.Add (_fpd, player);
		cur_Player_Point_Lib.Add (player, _fpd);

		return true;
	}

	public bool TryRemovePlayerFromPointData (GameObject player)
	{
		// Frees the player's point in both maps, and returns false if the player held none.
		if (!cur_Player_Point_Lib.ContainsKey (player))
		{
			return false;
		}
		else
		{
			cur_FPD_lib.Remove (cur_Player_Point_Lib [player]);
			cur_Player_Point_Lib.Remove (player);
			return true;
		}
	}

	public void PlayerInputOverride (GameObject player, mFieldPointData _fpd)
	{
		//check if player is in the database
		if (cur_Player_Point_Lib.ContainsKey (player))
		{
			TryRemovePlayerFromPointData (player);
		}

		if (cur_FPD_lib.ContainsKey (_fpd))
		{
			cur_Player_Point_Lib.Remove (cur_FPD_lib [_fpd]);
			cur_FPD_lib.Remove (_fpd);
		}

		cur_FPD_lib.Add (_fpd, player);
		cur_Player_Point_Lib.Add (player, _fpd);
	}

	public List<mPlayerControl> GetPlayersAttackingPlayer (mPlayerControl player)
	{
		List<mPlayerControl> listiness = new List<mPlayerControl> ();
		// Returns the stored list itself when present, so the caller's changes alter the record;
		// an unknown runner gets a new empty list that is not stored.
		if (!cur_Player_Targeting_Me_Lib.ContainsKey (player))
			return listiness;
		else
			return cur_Player_Targeting_Me_Lib [player];
	}

	public void AddPlayerTarget (mPlayerControl attacker, mPlayerControl runner)
	{
		// Creates the runner's list on first use; there is no duplicate check, so the same
		// attacker added twice is listed twice.
		if (!cur_Player_Targeting_Me_Lib.ContainsKey (runner))
		{
			cur_Player_Targeting_Me_Lib.Add (runner, new List<mPlayerControl> ());
		}
		cur_Player_Targeting_Me_Lib [runner].Add (attacker);
	}
}
