/*
 * Spawns the player's stick under the left hand and caches its ball point for other code;
 * DestroyStick removes the instance.
 */
using UnityEngine;

public class mPlayerEquipment : MonoBehaviour {

	public mPlayerControl pPlayer;

	public GameObject Stick_Prefab;
	[HideInInspector]
	public Transform Stick_Ball_Point;
	public Transform L_Hand_Transform;

	GameObject stickObjectInstance;

	public void AddStick(){
		stickObjectInstance = (GameObject) Instantiate(Stick_Prefab);
		Stick_Ball_Point = stickObjectInstance.GetComponent<mStickControl>().Ball_Point;
		stickObjectInstance.transform.parent = L_Hand_Transform;
		// Zeroed local position and rotation seat the stick exactly on the hand transform.
		stickObjectInstance.transform.localPosition = Vector3.zero;
		stickObjectInstance.transform.localEulerAngles = Vector3.zero;
	}

	public void DestroyStick(){
		Destroy(stickObjectInstance);
		stickObjectInstance = null;
	}
}
