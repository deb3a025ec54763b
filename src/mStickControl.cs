using UnityEngine;

public class mStickControl : MonoBehaviour
{

	/// <summary>
	/// Stick tip point where the carried ball is drawn.
	/// </summary>
	public Transform Ball_Point; 		//the little ball that can be seen on the tip of the stick

	public PhotonView photonView;		//the Photon Object reference
	public NetworkPhysic networkView;   //the NetworkPhysic component that is used to lerp rigidbody when recieved
}
