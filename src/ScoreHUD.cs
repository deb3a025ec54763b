/*
 * Shows the local and visiting score each frame. After SetScoreAnimation, it pulses its scale for
 * two seconds; the last instance to wake becomes the static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreHUD : MonoBehaviour
{
	public static ScoreHUD instance;
	private float _Time_Stamp;
	private bool isAnimating;
	
	void Awake ()
	{
		instance = this;
	}
	
	void LateUpdate () 
	{
		GetComponent<Text>().text = mArenaController.instance.score_local + " - " + mArenaController.instance.score_visiting;
        
		if(isAnimating)
		{
			if (Time.time - _Time_Stamp <= 2.0f) 
			{
				// PingPong over 0.5 makes the scale swing between 1.0 and 1.5, then reset to 1
				// once the two seconds pass.
				float phi = Mathf.PingPong(Time.time, 0.5f);
				transform.localScale = new Vector3 (1.0f + phi, 1.0f + phi, 1.0f + phi);
			} 
			else 
			{
				isAnimating = false;
				transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			}
		}
	}
	
	public void SetScoreAnimation ()
	{
		_Time_Stamp = Time.time;
		isAnimating = true;
	}
}
