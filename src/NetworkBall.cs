/*
 * Plays a networked ball's Rigidbody back from up to twenty timestamped position and rotation
 * samples. It renders interpolationBackTime seconds behind PhotonNetwork.time, so buffered samples
 * can bracket the shown moment. Only the first m_TimestampCount entries are searched.
 */
using UnityEngine;

public class NetworkBall : Photon.MonoBehaviour
{
	private int m_TimestampCount;
	public double interpolationBackTime = .15;

	/// <summary>
	/// Read with index 0 as the newest sample and higher indices as older ones.
	/// </summary>
	private readonly State[] m_BufferedState = new State[20];

	void Update ()
	{
		double currentTime = PhotonNetwork.time;
		double interpolationTime = currentTime - interpolationBackTime;

		// If the newest sample is later than the playback time, the loop finds the first sample at
		// or before it and blends toward the next newer one. For example, at time 10.0 the
		// playback time is 9.85; samples at 9.80 and 9.90 give t = 0.5.
		if (m_BufferedState [0].timestamp > interpolationTime) 
		{
			for (int i = 0; i < m_TimestampCount; i++) 
			{
				if (m_BufferedState [i].timestamp <= interpolationTime || i == m_TimestampCount - 1) 
				{
					State rhs = m_BufferedState [Mathf.Max (i - 1, 0)];
					State lhs = m_BufferedState [i];
					double length = rhs.timestamp - lhs.timestamp;

					float t = 0.0F;

					// When the two samples coincide, as when i is 0, t stays 0 rather than
					// dividing by a near-zero gap.
					if (length > 0.0001)
						t = (float)((interpolationTime - lhs.timestamp) / length);

					transform.GetComponent<Rigidbody>().position = Vector3.Lerp (lhs.pos, rhs.pos, t);
					transform.GetComponent<Rigidbody>().rotation = Quaternion.Slerp (lhs.rot, rhs.rot, t);
					return;
				}
			}
		} 
		else 
		{
			// Otherwise every sample is in the past, so position covers 20×deltaTime of the
			// remaining gap per frame, about a third at 60 fps, while rotation snaps.
			State latest = m_BufferedState [0];
			transform.GetComponent<Rigidbody>().position = Vector3.Lerp (transform.GetComponent<Rigidbody>().position, latest.pos, Time.deltaTime * 20);
			transform.localRotation = latest.rot;
		}
	}

	internal struct State
	{
		internal double timestamp;
		internal Vector3 pos;
		internal Quaternion rot;
	}
}
