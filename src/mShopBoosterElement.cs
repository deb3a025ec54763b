using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// A shop card for one booster pack. It shows the pack as complete, priced or locked, and opens the
/// purchase popup when the pack is available.
/// </summary>
public class mShopBoosterElement : MonoBehaviour
{
    public Text mName;
    public Text mCost;

    public Image background;

    public mBoosterPackData boosterData;

    public Color unlockedColor, lockedColor;

    public AudioClip mfailSFX;

    /*
     * Called at the start of the scene, when we click
     * on the shop button, we load all of the booster
     * packs into this element and setup its
     * important values such as name and cost.
     */
    public void SetBoosterData(mBoosterPackData _data)
    {
        boosterData = _data;

        mName.text = boosterData.GetName();

        //check if all of the contents of this booster has been unlocked
        //if so, we should not display a lock type message
        List<mContentItem> items = boosterData.GetAllItems();
        List<mPlayerEntry> players = boosterData.GetAllPlayers();
        // This counts items and players in the pack that are still locked. Zero means everything
        // has been collected.
        int lockedCount = 0;

        for( int i = 0; i < items.Count; i++)
        {
            if(!mConstants.isIDUnlocked(items[i].mID))
            {
                lockedCount++;
            }
        }

        for(int i = 0; i < players.Count; i++)
        {
            if(!mConstants.isIDUnlocked(players[i].mID))
            {
                lockedCount++;
            }
        }

        // A complete pack shows the locked colour but stays clickable if the pack itself is
        // unlocked, because OnClick does not check completion.
        if( lockedCount == 0)
        {
            mCost.text = "COMPLETE";
            background.color = lockedColor;

        }else
        {
            if( boosterData.GetIsDefault() || mConstants.isIDUnlocked( boosterData.GetUnlockID() ) )
            {
                //our booster is unlocked by default or our player has unlocked
                //them, so we will set the cost and unlock color
                mCost.text = boosterData.GetCost().ToString();
                background.color = unlockedColor;


            }
            else
            {
                //the cost is set to locked and our color is locked
                mCost.text = "LOCKED";
                background.color = lockedColor;
            }
        }
    }

    public void OnClick()
    {
        // The same unlock test as in SetBoosterData decides whether the popup opens. A locked pack
        // only plays the fail sound.
        if ( boosterData.GetIsDefault() || mConstants.isIDUnlocked( boosterData.GetUnlockID() ) )
        {
            //Notify our shop ui to open up the pop-up for this booster data
            //if our booster for this type was not already unlocked
            mShopPopup.instance.Open( boosterData );
        } else
        {
            mGameManager.instance.PlayAudioFile(mfailSFX);
        }
    }
}
