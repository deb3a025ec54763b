/*
 * Draws screen-space markers for the match: an arrow over the free ball, and for each of three
 * players either an edge arrow pointing toward them while they are off screen or a hover arrow
 * above them when they hold ball input. SetTargets must run before play leaves the waiting and
 * init states, because Update then reads those players each frame. Arrow positions are measured
 * from the screen centre.
 */
using UnityEngine;

public class mTargetingUI : MonoBehaviour 
{
	public static mTargetingUI instance;

	public Camera ui_Camera;
	public SpriteRenderer Arrow_P1;
	public SpriteRenderer Arrow_P2;
	public SpriteRenderer Arrow_P3;
	public SpriteRenderer Goalie_Arrow;
	public SpriteRenderer Ball_Arrow;

	private float screen_Width;
	private float screen_Height;

	private Vector3 P1_Screen_Position;
	private Vector3 P2_Screen_Position;
	private Vector3 P3_Screen_Position;

	private mPlayerControl p1;
	private mPlayerControl p2;
	private mPlayerControl p3;
	private mPlayerControl g;

	private Vector3 screenCenter;

	private Color input_Color = Color.green;

	void Awake()
	{
		instance = this;
	}

	void Start ()
	{
		// Cached once in Start, so a later change in screen size isn't picked up.
		screenCenter = new Vector3(Screen.width, Screen.height, 0) / 2;
		Arrow_P1.gameObject.SetActive(false);
		Arrow_P2.gameObject.SetActive(false);
		Arrow_P3.gameObject.SetActive(false);
		Goalie_Arrow.gameObject.SetActive(false);
	}

	void Update () 
	{
		// Arrows only update once the match has moved past the waiting and init states.
		if (mArenaStateManager.instance.GetState() != mArenaStateManager.InGameState.WAITING_ON_PLAYERS &&
		    mArenaStateManager.instance.GetState() != mArenaStateManager.InGameState.INIT_SCENE)
		{
			UpdateBallArrow();

			UpdatePlayerArrows();
		}
	}

	public void SetTargets(mPlayerControl p1, mPlayerControl p2, mPlayerControl p3, mPlayerControl goalie)
	{
		this.p1 = p1;
		this.p2 = p2;
		this.p3 = p3;
		this.g = goalie;
	}

	void UpdateBallArrow()
	{
		if(mBallStateManager.instance.GetState() == mBallStateManager.Ball_State.Free)
		{
			if(!Ball_Arrow.gameObject.activeSelf)
			{
				Ball_Arrow.gameObject.SetActive(true);
			}

			Vector3 ball_Position = 
				Camera.main.WorldToScreenPoint( 
				               new Vector3( mArenaController.instance.Ball.transform.position.x, 
				                           mArenaController.instance.Ball.transform.position.y+1.25f, 
				                           mArenaController.instance.Ball.transform.position.z) );

			// Turns the screen point into an offset from the centre, which is what the arrow's
			// local position uses.
			ball_Position -= screenCenter;

			Ball_Arrow.transform.localPosition = ball_Position;
		}
		else
		{
			if(Ball_Arrow.gameObject.activeSelf)
			{
				Ball_Arrow.gameObject.SetActive(false);
			}
		}
	}

	void Hover_Arrow(GameObject target, SpriteRenderer arrow, Color mColor)
	{
		if(!arrow.gameObject.activeSelf)
		{
			arrow.gameObject.SetActive(true);
		}
		
		// Placed 3 units above the player so it floats over the head; the 180 degree x turn flips
		// the sprite to point down.
		Vector3 screenPos = 
			Camera.main.WorldToScreenPoint( 
			               new Vector3( target.transform.position.x, 
			           				   target.transform.position.y + 3.0f, 
			                           target.transform.position.z) );
		
		screenPos -= screenCenter;
		
		arrow.color = mColor;
		arrow.transform.localPosition = screenPos;
		arrow.transform.localEulerAngles = new Vector3(180, 0, 0);
	}

	void UpdatePlayerArrows()
	{
		// ---------------------------------------------
		// Player 1
		// ---------------------------------------------

		P1_Screen_Position = Camera.main.WorldToScreenPoint(p1.transform.position);
		
		if (!isOnScreen(P1_Screen_Position))
		{
			DrawArrow(P1_Screen_Position, Arrow_P1, p1.GetTargetColor() );
		}
		else
		{
			// On screen, only the player that owns ball input gets a hover arrow; the others are
			// hidden.
			if(p1.gameObject == mArenaController.instance.Ball.inputPlayer)
			{
				Hover_Arrow(p1.gameObject, Arrow_P1, p1.GetTargetColor() );
			}
			else
			{
				Arrow_P1.gameObject.SetActive(false);
			}
		}

		// ---------------------------------------------
		// Player 2
		// ---------------------------------------------

		P2_Screen_Position = Camera.main.WorldToScreenPoint(p2.transform.position);
		
		if (!isOnScreen(P2_Screen_Position))
		{
			DrawArrow(P2_Screen_Position, Arrow_P2, p2.GetTargetColor() );
		}
		else
		{
			if(p2.gameObject == mArenaController.instance.Ball.inputPlayer)
			{
				Hover_Arrow(p2.gameObject, Arrow_P2, p2.GetTargetColor() );
			}
			else
			{
				Arrow_P2.gameObject.SetActive(false);
			}
		}
		
		// ---------------------------------------------
		// Player 3
		// ---------------------------------------------

		P3_Screen_Position = Camera.main.WorldToScreenPoint(p3.transform.position);
		
		if (!isOnScreen(P3_Screen_Position))
		{
			DrawArrow(P3_Screen_Position, Arrow_P3, p3.GetTargetColor() );
		}
		else
		{
			if(p3.gameObject == mArenaController.instance.Ball.inputPlayer)
			{
				Hover_Arrow(p3.gameObject, Arrow_P3, p3.GetTargetColor() );
			}
			else
			{
				Arrow_P3.gameObject.SetActive(false);
			}
		}
	}

	bool isOnScreen(Vector3 screen_Position)
	{
		// Margins aren't symmetric: 20 px beyond the left and right edges count as on screen, the
		// top edge cuts off 20 px inside, and the bottom allows 60 px below.
		if (screen_Position.x > Camera.main.pixelWidth + 20)
		{
			return false;
		}
		if (screen_Position.x < -20)
		{
			return false;
		}
		if (screen_Position.y > Camera.main.pixelHeight - 20)
		{
			return false;
		}
		if (screen_Position.y < -60)
		{
			return false;
		}
		return true;
	}

	void DrawArrow(Vector3 base_Position, SpriteRenderer arrow, Color color)
	{
		if(!arrow.gameObject.activeSelf)
		{
			arrow.gameObject.SetActive(true);
		}

		// Points behind the camera come back with a negative z and x and y mirrored about the
		// screen centre; mirroring them back makes the arrow point the right way.
		if (base_Position.z < 0)
		{
			base_Position = screenCenter - (base_Position - screenCenter);
		}

		Vector3 newPosition = base_Position - screenCenter;

		// After the 90 degree shift, sin holds the x part and cosin the y part of the direction
		// from the centre, and arrowSlope is their dy/dx.
		float arrow_Angle = Mathf.Atan2(newPosition.y, newPosition.x);

		arrow_Angle -= 90 * Mathf.Deg2Rad; // 90 degrees in radians

		float cosin = Mathf.Cos(arrow_Angle);
		float sin = -Mathf.Sin(arrow_Angle);

		newPosition = screenCenter + new Vector3(sin * 150, cosin * 150, 0);

		float arrowSlope = cosin / sin;

		// Clips the direction against a box at 90% of the half screen, first against the top or
		// bottom edge, then against the sides. For example, on a 1920x1080 screen with a target up
		// and right at 45 degrees, safeZone is (864, 486) and the result is (486, 486).
		Vector3 safeZone = screenCenter * 0.9f;

		if (cosin > 0)
		{
			newPosition = new Vector3(safeZone.y / arrowSlope, safeZone.y, 0);
		}
		else
		{
			newPosition = new Vector3(-safeZone.y / arrowSlope, -safeZone.y, 0);
		}

		if (newPosition.x > safeZone.x)
		{
			newPosition = new Vector3(safeZone.x, safeZone.x * arrowSlope, 0);
		}
		else if (newPosition.x < -safeZone.x)
		{
			newPosition = new Vector3(-safeZone.x, -safeZone.x * arrowSlope, 0);
		}

		arrow.transform.localPosition = newPosition;

		// Rotation 0 matches a target straight above the centre; the 45 degree example gets -45.
		arrow.transform.localRotation = Quaternion.Euler(0, 0, arrow_Angle * Mathf.Rad2Deg);

		arrow.color = color;
	}
}
