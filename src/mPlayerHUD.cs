/*
 * Draws a flat ring under one player with charge and stamina fill bars, following the player on
 * the ground each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class mPlayerHUD : MonoBehaviour {

	public mPlayerControl mPlayer;
	public RectTransform mTrans;
	public Image Circle;
	public Image Stamina;
	public Image Charge;
	public Color Local_Color;
	public Color Visitor_Color;
	public Color Stamina_Color;
	public Color Charge_Color;
	
	void Awake()
	{
		// Shown only in scene index 1; in any other scene the HUD is disabled.
		if(Application.loadedLevel != 1)
		{
			transform.gameObject.SetActive(false);
		}
	}

	void Start () 
	{
	}

	public void SetColor(Color c)
	{
		Circle.color = c;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Pinned to x 90 so it lies flat on the ground.
		mTrans.eulerAngles = new Vector3(90,270,0);
		Charge.fillAmount = mPlayer.m_Data.GetChargePercent();
		// Fill ranges 0 to 1; for example, 30 stamina of 60 gives half a bar.
		Stamina.fillAmount = mPlayer.m_Data.m_Stats.GetCurrentStamina() / mPlayer.m_Data.m_Stats.GetTotalStamina();
		transform.position = new Vector3(mPlayer.gameObject.transform.position.x, .05f, mPlayer.gameObject.transform.position.z);
	}
}
