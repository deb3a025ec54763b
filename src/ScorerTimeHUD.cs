using UnityEngine;
using UnityEngine.UI;

public class ScorerTimeHUD : MonoBehaviour
{
	public float timeMatch;
	public int seconds;
	public int miliseconds;
	public static ScorerTimeHUD instance;

	void Awake ()
	{
		instance = this;

		// The kick-off countdown starts at 3 seconds.
		timeMatch = 3f;
	}

	void Update () 
	{
		if(mArenaStateManager.instance.GetState()==mArenaStateManager.InGameState.KICK_OFF)
		{
			if(!GetComponent <Text>().enabled) {GetComponent <Text>().enabled = true;}
			
			timeMatch -= Time.deltaTime;
		
			// At zero the text is hidden and the state moves to PLAYING. From the next frame on,
			// this branch no longer runs, and the countdown is set back for the next kick-off.
			if(timeMatch <= 0f)
			{
				timeMatch = 0f;
				GetComponent <Text>().enabled = false;
				mArenaStateManager.instance.SetState(mArenaStateManager.InGameState.PLAYING, false);
			}

			// Counts hundredths of a second. For example, 2.347 s gives 234, split into 2 and 34
			// and shown as "02:34".
			int hundredths = (int)(timeMatch * 100);
			seconds = (hundredths % 6000) / 100; 
			miliseconds = hundredths % 100; 

			string str_Timer = string.Format("{0:00}:{1:00}", seconds, miliseconds);
			
			GetComponent <Text>().text = str_Timer;
		}
		else
			timeMatch = 3f;
	}
}
