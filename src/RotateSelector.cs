/*
 * Drives a player's ground selector: it is tinted by team, turned to the owner's heading and shows
 * charge bars. It hides itself in scene index 0.
 */
using UnityEngine;

public class RotateSelector : MonoBehaviour 
{
	public float speedRotation = 90f;
	public Renderer bar2;
	public Renderer bar3;
	public mPlayerControl owner;
	public Color player1Color;
	public Color player2Color;
	
	public MeshRenderer mesh;
	public MeshRenderer m1;
	public MeshRenderer m2;
	public MeshRenderer m3;
	private Color mColor;

	void Awake () 
	{
		if(Application.loadedLevel == 0)
		{
			this.transform.gameObject.SetActive(false);
		}
	}
	
	void Start ()
	{
		// Team 1 gets player2Color, and any other teamID gets player1Color.
		if (owner.teamID == 1) 
			mColor = player2Color;
		else 
			mColor = player1Color;
		
		mesh.material.SetColor ("_TintColor", mColor);
		m1.material.SetColor ("_TintColor", mColor);
		m2.material.SetColor ("_TintColor", mColor);
		m3.material.SetColor ("_TintColor", mColor);
	}
	
	void Update () 
	{
		if (mArenaStateManager.instance.GetState() == mArenaStateManager.InGameState.PLAYING ||
			mArenaStateManager.instance.GetState() == mArenaStateManager.InGameState.KICK_OFF) 
		{
			// Both bars are hidden every frame and then re-shown from the charge value, so they
			// never stay lit after the charge drops. For example, a charge of 0.7 shows bar2 only,
			// and 1.0 shows both.
			bar2.enabled = false;
			bar3.enabled = false;
			
			if (mArenaController.instance.Ball.inputPlayer != null)
			{
				// X at 90 lays the selector flat, and Y copies the owner's heading.
				transform.eulerAngles = new Vector3 (90, owner.transform.eulerAngles.y, 0);
				
				if (owner.m_Data.GetChargePercent () > 0.0f)
				{
					if (owner.m_Data.GetChargePercent () >= 0.5f)
						bar2.enabled = true;
					if (owner.m_Data.GetChargePercent () >= 1.0f) 
						bar3.enabled = true;
				}
			}
		}
		
		// Pinned just above its parent every frame, in every game state.
		transform.localPosition = new Vector3(0, 0.1f, 0);
	}
}
