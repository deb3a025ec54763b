/*
 * Keeps the ball, or the player who owns it, at the center of the view. Start picks a side:
 * offline and host cameras sit at x 14.76. An online non-master client sits at x -14.76 with its
 * yaw negated and uses the visitor clamp. Each LateUpdate then eases the camera toward that
 * target.
 */
using UnityEngine;

public class MyCamera : MonoBehaviour
{
	public Ball Ball;
	private Transform target;
	
	public Vector3 targetOffsetPos;
	private Vector3 oldPos;
	private Vector3 oldTarget;
	private Vector3 currentTarget;
	
	private bool hasOwner;
	/// <summary>
	/// Viewport conversions use the Camera on mArenaController's object, while positions are
	/// written to this object's transform.
	/// </summary>
	private Camera camera;
	private bool localCamera = true;
	private float dampTime = 0.1f;
	/// <summary>
	/// SmoothDamp's running velocity, shared by both follow modes; it carries smoothing across
	/// frames, so it must persist between calls.
	/// </summary>
	private Vector3 velocity = Vector3.zero;
	
	void Awake ()
	{
	}
	
	void Start ()
	{
		camera = mArenaController.instance.gameObject.GetComponent<Camera>();

		if(mArenaStateManager.instance.isOnline)
		{
			if(!PhotonNetwork.isMasterClient)  // visiting player!
			{
				localCamera = false;
				transform.position = new Vector3(-14.76f, transform.position.y, transform.position.z);
				// Negating the Y angle mirrors the view to match the mirrored x; for example, a
				// yaw of -90 becomes 90.
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, -transform.eulerAngles.y, transform.eulerAngles.z);
			}
			else // host player
			{
				transform.position = new Vector3(14.76f, transform.position.y, transform.position.z);
			}
		}
		else
		{
			transform.position = new Vector3(14.76f, transform.position.y, transform.position.z);
		}
	}
	
	/// <summary>
	/// Runs after all Update calls, so it follows positions already moved this frame; nothing moves
	/// until a ball exists.
	/// </summary>
	void LateUpdate ()
	{
		if (mArenaController.instance.Ball != null)
		{
			if(localCamera) {LocalLogic ();} 
			else {VisitorLogic ();}
		}
	}

	void LocalLogic ()
	{
		if (mBallStateManager.instance.GetState() == mBallStateManager.Ball_State.Owned) 
		{
			// The viewport z gives the target's depth, so the center point is taken at that depth,
			// and delta is the target's offset from screen center in world units.
			Vector3 localePos = camera.WorldToViewportPoint(mArenaController.instance.Ball.owner.transform.position);
			Vector3 delta = mArenaController.instance.Ball.owner.transform.position - camera.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, localePos.z));
			
			Vector3 destination = camera.transform.position + delta;
			// X is clamped to -2..25 and z to -1.5..1.5, while y keeps the current height; a
			// destination x of 30 becomes 25.
			destination = new Vector3(Mathf.Clamp(destination.x, -2f, 25f), camera.transform.position.y, Mathf.Clamp(destination.z, -1.5f, 1.5f));
			
			transform.position = Vector3.SmoothDamp (transform.position, destination, ref velocity, dampTime);
		}
		else 
		{
			// Same steps as the owned case, but aimed at the loose ball itself.
			Vector3 localePos = camera.WorldToViewportPoint(mArenaController.instance.Ball.transform.position);
			Vector3 delta = mArenaController.instance.Ball.transform.position - camera.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, localePos.z));
			
			Vector3 destination = camera.transform.position + delta;
			destination = new Vector3 (Mathf.Clamp(destination.x, -2f, 25f), camera.transform.position.y, Mathf.Clamp(destination.z, -1.5f, 1.5f));
			
			transform.position = Vector3.SmoothDamp (transform.position, destination, ref velocity, dampTime);
		}
	}
	
	void VisitorLogic ()
	{
		if (mBallStateManager.instance.GetState() == mBallStateManager.Ball_State.Owned) 
		{
			Vector3 localePos = camera.WorldToViewportPoint(mArenaController.instance.Ball.owner.transform.position);
			Vector3 centerPoint = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, localePos.z));
			
			Vector3 destination = camera.transform.position + (mArenaController.instance.Ball.owner.transform.position - centerPoint);
			// The visitor uses an x range of -24.5..5 instead; a destination x of -30 becomes
			// -24.5.
			destination = new Vector3(Mathf.Clamp(destination.x, -24.5f, 5f), camera.transform.position.y, Mathf.Clamp(destination.z, -1.5f, 1.5f));
			
			transform.position = Vector3.SmoothDamp (transform.position, destination, ref velocity, dampTime);
		}
		else
		{
			Vector3 localePos = camera.WorldToViewportPoint(mArenaController.instance.Ball.transform.position);
			Vector3 centerPoint = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, localePos.z));
			
			Vector3 destination = camera.transform.position + (mArenaController.instance.Ball.transform.position - centerPoint);
			destination = new Vector3(Mathf.Clamp(destination.x, -24.5f, 5f), camera.transform.position.y, Mathf.Clamp(destination.z, -1.5f, 1.5f));
			
			transform.position = Vector3.SmoothDamp (transform.position, destination, ref velocity, dampTime);
		}
	}
}
