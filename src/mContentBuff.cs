/*
 * Inspector-editable buff definition. BuildItem returns a new mItemData on every call, copying the
 * name, ID, description and all eleven augment values. Later edits to the component therefore
 * leave items already built unchanged. Unlike mContentItem, it sets neither item type nor rarity.
 */
using UnityEngine;

public class mContentBuff : MonoBehaviour 
{
	public string mName = "NAME";
	public string mID = "ID";
	public string mDescription = "DESCRIPTION";
	
	public int mStrengthAugment = 0;
	public int mEndurancehAugment = 0;
	public int mControlAugment = 0;
	public int mReactionAugment = 0;
	public int mShootingAugment = 0;
	public int mTacklingAugment = 0;
	public int mPassBlockingAugment = 0;
	public int mShotBlockingAugment = 0;
	public int mShotStrengthAugment = 0;
	public int mPassingAugment = 0;
	public int mMoveSpeedAugment = 0;
	
	public mItemData BuildItem()
	{
		mItemData nItem = new mItemData(); 
		nItem.mName = mName;
		nItem.mID = mID;
		nItem.mDescription = mDescription;
		
		nItem.mStrengthAugment = mStrengthAugment;
		nItem.mEndurancehAugment = mEndurancehAugment;
		nItem.mControlAugment = mControlAugment;
		nItem.mReactionAugment = mReactionAugment;
		nItem.mShootingAugment = mShootingAugment;
		nItem.mTacklingAugment = mTacklingAugment;
		nItem.mPassBlockingAugment = mPassBlockingAugment;
		nItem.mShotBlockingAugment = mShotBlockingAugment;
		nItem.mShotStrengthAugment = mShotStrengthAugment;
		nItem.mPassingAugment = mPassingAugment;
		nItem.mMoveSpeedAugment = mMoveSpeedAugment;
		
		return nItem;
	}
}
