using UnityEngine;

/// <summary>
/// Keeper of the Football_Match scene; its Goal sets goal. RESTING plays the rest pose. In
/// PASS_HAND the keeper holds the ball CoreGame handed it and, once the throw animation has had
/// timeToThrow seconds, throws it back into play and rests.
/// </summary>
public class GoalKeeper : MonoBehaviour 
{
	public enum GoalKeeper_State { RESTING, PASS_HAND };

	[HideInInspector]
	public Goal goal;
	public float timeToThrow = 1.0f;
	public float throwSpeed = 10.0f;

	[HideInInspector]
	public GoalKeeper_State state = GoalKeeper_State.RESTING;
	private float timeInState = 0;

	public void SetState(GoalKeeper_State _state)
	{
		state = _state;
		timeInState = 0;

		if (state == GoalKeeper_State.RESTING)
		{
			GetComponent<Animation>().Play("rest");
		}
	}

	void Update () 
	{
		if (state != GoalKeeper_State.PASS_HAND)
			return;

		// The ball is held above the keeper's head and leaves from there toward the field, with
		// physics back on.
		Ball ball = goal.Ball;
		ball.transform.position = transform.position + transform.forward + Vector3.up * 2;

		timeInState += Time.deltaTime;
		if (timeInState < timeToThrow)
			return;

		ball.owner = null;
		ball.GetComponent<Rigidbody>().isKinematic = false;
		ball.GetComponent<Rigidbody>().velocity = (transform.forward + Vector3.up * 0.5f) * throwSpeed;

		SetState(GoalKeeper_State.RESTING);
	}
}
