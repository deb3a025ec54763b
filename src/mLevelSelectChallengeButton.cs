/*
 * Forwards this button's challenge index to the campaign UI when clicked.
 */
using UnityEngine;

public class mLevelSelectChallengeButton : MonoBehaviour
{
    public int index = 1;
    public void OnChallengeClicked()
    {
        mCampeignUI.instance.ClickChallenge(index);
    }
}
