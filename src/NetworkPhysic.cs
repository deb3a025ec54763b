using UnityEngine;

/// <summary>
/// Pulls a networked rigidbody toward the last state received in an RPC. The received velocity is
/// applied at once; the position and rotation close in over the next frames while the target
/// travels on with the body, so only the difference is corrected. A kinematic body (the ball on a
/// stick) is placed by its parent instead.
/// </summary>
public class NetworkPhysic : MonoBehaviour
{
	Vector3 truePos;
	Quaternion trueRot;
	Vector3 trueVelo;
	Rigidbody rBody;

	private bool recievedData = false;

	float sync_Speed = 15f;

	void Awake()
	{
		rBody = GetComponent<Rigidbody>();
	}

	public void UpdateNetworkView(Vector3 pos, Quaternion rot, Vector3 velo)
	{
		truePos = pos;
		trueRot = rot;
		trueVelo = velo;
		recievedData = true;

		if (enabled && !rBody.isKinematic)
		{
			rBody.velocity = trueVelo;
		}
	}

	void Update()
	{
		if (!recievedData)
			return;

		if (rBody.isKinematic)
		{
			recievedData = false;
			return;
		}

		truePos += rBody.velocity * Time.deltaTime;
		rBody.position = Vector3.Lerp(rBody.position, truePos, sync_Speed * Time.deltaTime);
		rBody.rotation = Quaternion.Lerp(rBody.rotation, trueRot, sync_Speed * Time.deltaTime);

		// Close enough: physics carries on from here.
		if ((truePos - rBody.position).magnitude < 0.01f)
		{
			recievedData = false;
		}
	}
}
