using UnityEngine;

public class mGoalBounce : MonoBehaviour {

	bool recentReflection = false;
	float last_Reflect = 0.0f;

	float reflect_Force = 3.0f;

	void Update()
	{
		if(recentReflection && Time.time - last_Reflect > 0.25f)
		{
			recentReflection = false;
		}
	}

	/// <summary>
	/// While playing, the ball hitting the goal post when not during a deflection has its speed cut
	/// to 10 percent; only the ball's owner on the network passes true.
	/// </summary>
	void OnCollisionEnter(Collision coll)
	{
		if(coll.transform.tag == "Ball" && mBallStateManager.instance.GetState() != mBallStateManager.Ball_State.Deflected && mArenaStateManager.instance.GetState() == mArenaStateManager.InGameState.PLAYING)
		{
			mArenaController.instance.Ball.SetVelocity(mArenaController.instance.Ball.GetVelocity() * 0.1f, mArenaController.instance.Ball.photonView.isMine);
		}
	}

	/// <summary>
	/// Returns a diagonal push of reflect_Force on each axis, away from the origin in the ball's
	/// quadrant; a coordinate of exactly 0 counts as negative.
	/// </summary>
	Vector3 GetReflectionVector(Ball ball)
	{
		Vector3 reflectionVel = Vector3.zero;
		if(ball.transform.position.x > 0.0f)
		{
			if(ball.transform.position.z > 0.0f)
			{
				reflectionVel = new Vector3(reflect_Force, 0, reflect_Force);
			}
			else
			{
				reflectionVel = new Vector3(reflect_Force, 0, -reflect_Force);
			}
		}
		else
		{
			if(ball.transform.position.z > 0.0f)
			{
				reflectionVel = new Vector3(-reflect_Force, 0, reflect_Force);
			}
			else
			{
				reflectionVel = new Vector3(-reflect_Force, 0, -reflect_Force);
			}
		}
		return reflectionVel;
	}
}
