/*
 * Wraps one box collider as an area a player can occupy. It caches the collider's X and Z half
 * sizes at construction and holds one chosen spot inside the area. GetNewPosition draws a random
 * spot, and GetPosition returns that spot or, for a player outside the area, the player's position
 * clamped just inside.
 */
using UnityEngine;

public class mFieldPointData {
	private BoxCollider fieldPoint;
	public enum FIELD_POINT_TYPE {PARALLEL, PERPENDICULAR};
	private float rX;
	private float rZ;
	private Vector3 mPosition;
	private FIELD_POINT_TYPE mType;
		

	public mFieldPointData(BoxCollider _fieldPoint, FIELD_POINT_TYPE _type)
	{
		fieldPoint = _fieldPoint;
		rX = _fieldPoint.bounds.extents.x;
		rZ = _fieldPoint.bounds.extents.z;

		mType = _type;
	}

	/// <summary>
	/// Each axis lands on the side of the center away from the player, between half and all of the
	/// half size; for example, center x 10, rX 4 and player x 12 give x in [6, 8]. Height is set to
	/// 0.
	/// </summary>
	public void GetNewPosition(Vector3 playerPos)
	{
		float xPos;
		if(playerPos.x > fieldPoint.transform.position.x)
		{
			xPos = fieldPoint.transform.position.x - UnityEngine.Random.Range(rX/2, rX);
		}
		else
		{
			xPos = fieldPoint.transform.position.x + UnityEngine.Random.Range(rX/2, rX);
		}

		float zPos;
		if(playerPos.z > fieldPoint.transform.position.z)
		{
			zPos = fieldPoint.transform.position.z - UnityEngine.Random.Range(rZ/2, rZ);
		}
		else
		{
			zPos = fieldPoint.transform.position.z + UnityEngine.Random.Range(rZ/2, rZ);
		}
		mPosition = new Vector3(xPos, 0, zPos);
	}

	public Vector3 GetPosition(Vector3 playerPos)
	{
		if (Contains (playerPos) == false)
		{
			// This replaces the stored spot, so the spot stays clamped until GetNewPosition draws
			// again.
			mPosition = GetClosestPoint (playerPos);
		}
		return mPosition;
	}

	private bool Contains(Vector3 pos)
	{
		if(pos.x < (fieldPoint.transform.position.x + rX) && pos.x > (fieldPoint.transform.position.x - rX) && pos.z < (fieldPoint.transform.position.z + rZ) && pos.z > (fieldPoint.transform.position.z - rZ))
		{
			return true;
		}
		return false;
	}

	private Vector3 GetClosestPoint(Vector3 pos)
	{
		// Clamps each axis on its own to 0.05 inside the edge it crossed, keeping the input
		// height.
		Vector3 result = pos;

		if(result.x > fieldPoint.transform.position.x + rX)
		{
			result = new Vector3 (fieldPoint.transform.position.x + rX - 0.05f, result.y, result.z);
		}
		if(result.x < fieldPoint.transform.position.x - rX)
		{
			result = new Vector3 (fieldPoint.transform.position.x - rX + 0.05f, result.y, result.z);
		}

		if(result.z > fieldPoint.transform.position.z + rZ)
		{
			result = new Vector3 (result.x, result.y, fieldPoint.transform.position.z + rZ - 0.05f);
		}
		if(result.z < fieldPoint.transform.position.z - rZ)
		{
			result = new Vector3 (result.x, result.y, fieldPoint.transform.position.z - rZ + 0.05f);
		}
		return result;
	}
}
