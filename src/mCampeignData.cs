/*
 * Holds the campaign levels and forwards challenge completion to a level by index.
 */
using UnityEngine;

public class mCampeignData : MonoBehaviour {

    public static mCampeignData instance;

    public mCampeignLevel[] Levels;

    public void ManualAwake()
    {
        instance = this;
    }


    public void CompleteChallenge(int levelIndex, string challengeID)
    {
        if(levelIndex >= Levels.Length || levelIndex < 0)
        {
            Debug.Log("level index " + levelIndex + " is out of range");
            return;
        }


        Levels[levelIndex].CompleteChallenge(challengeID);
    }

    public void UnlockAllAtLevel(int levelIndex)
    {
        // levelIndex is not checked here, so it must be valid; each challenge ID goes through
        // CompleteChallenge.
        for( int i = 0; i < Levels[levelIndex].Challenges.Length; i ++)
        {
            CompleteChallenge(levelIndex, Levels[levelIndex].Challenges[i].mChallengeeID);
        }
    }

    public mCampeignLevel GetLevel(int index)
    {
        // Takes a 1-based number: GetLevel(1) returns Levels[0].
        int i = index - 1;

        return Levels[i];
    }
}
