/*
 * CompleteChallenge unlocks the given ID. When every challenge's mChallengeeID is unlocked, it
 * unlocks the level and booster IDs and, in scene 0, refreshes the campaign menu.
 */
using UnityEngine;

public class mCampeignLevel : MonoBehaviour 
{
	public string _Level_Name;
	public mCampeignChallenge[] Challenges;

	public Level_Types Level_ID;
	public string levelID;

	public string requiredLevelID;
	public string boosterUnlockID;
	
	public void CompleteChallenge(string challengeID)
	{
		mConstants.UnlockID(challengeID);
		CheckIfLevelComplete();
	}

	void CheckIfLevelComplete()
	{
		for(int i = 0; i < Challenges.Length; ++i)
		{
			// A single locked challenge ends the check early, so nothing else is unlocked.
			if(mConstants.isIDUnlocked(Challenges[i].mChallengeeID) == false)
			{
				return;
			}
		}
		mConstants.UnlockID(levelID);
		mConstants.UnlockID(boosterUnlockID);
		if(Application.loadedLevel == 0)
		{
			mCampeignUI.instance.RefreshCampeignMainMenu();
		}
	}
}
