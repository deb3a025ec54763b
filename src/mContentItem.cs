/*
 * Inspector-editable item definition. BuildItem creates a new mItemData and copies the name, ID,
 * rarity and all eleven augment values into it. It sets the item's type from the tag argument. It
 * also writes that tag back into mTag, so the component keeps the tag of its latest build.
 */
using UnityEngine;

public class mContentItem : MonoBehaviour 
{
	public string mName = "NAME";
	public string mID = "ID";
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
	public Card_Rarity _Rarity;

	public mItemData.ITEM_TYPE mTag;

	public mItemData BuildItem(mItemData.ITEM_TYPE tag)
	{
		mItemData nItem = new mItemData(); 
		nItem.mName = mName;
		nItem.mID = mID;
		nItem.iType = tag;
		// Overwrites any mTag value set in the Inspector with the tag of this call.
		mTag = tag;
		nItem.mRarity = _Rarity;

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
