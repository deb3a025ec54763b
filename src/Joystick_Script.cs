using UnityEngine;

/// <summary>
/// On-screen stick. center and radius are in screen pixels; only a touch that begins inside the
/// circle drives it, and position is that touch's offset from center over radius, at most 1 long.
/// </summary>
public class Joystick_Script : MonoBehaviour 
{
	public Vector2 center = new Vector2(150, 150);
	public float radius = 100f;
	[HideInInspector]
	public Vector2 position = Vector2.zero;

	private int fingerId = -1;

	void Update () 
	{
		bool held = false;

		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);

			if (fingerId == -1 && touch.phase == TouchPhase.Began && (touch.position - center).magnitude <= radius)
			{
				fingerId = touch.fingerId;
			}

			if (touch.fingerId == fingerId && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				held = true;
				position = (touch.position - center) / radius;
				if (position.magnitude > 1)
				{
					position = position.normalized;
				}
			}
		}

		// Released, or the finger is gone: the stick springs back.
		if (!held)
		{
			fingerId = -1;
			position = Vector2.zero;
		}
	}
}
