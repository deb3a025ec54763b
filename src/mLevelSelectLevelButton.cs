/*
 * On click, opens the level only when it needs no earlier level or that level is unlocked, and
 * plays the matching sound either way.
 */
using UnityEngine;

public class mLevelSelectLevelButton : MonoBehaviour
{
    public int index = 1;
    public AudioClip unlockedSFX;
    public AudioClip lockedSFX;
    public void OnLevelClicked()
    {
        // index is 1-based, so index 1 reads Levels[0].
        if(mCampeignData.instance.Levels[index-1].requiredLevelID == string.Empty || mConstants.isIDUnlocked(mCampeignData.instance.Levels[index - 1].requiredLevelID))
        {
            mCampeignUI.instance.ClickLevel(index);
            mGameManager.instance.PlayAudioFile(unlockedSFX);
        }
        else
        {
            mGameManager.instance.PlayAudioFile(lockedSFX);
        }
    }
}
