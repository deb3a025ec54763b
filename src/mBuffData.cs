/*
 * Holds a buff's name, ID and description plus eleven integer augment values; the strings start
 * null and the integers start at zero.
 */
using UnityEngine;

public class mBuffData  
{
	public string mName {get; set;}
	public string mID {get; set;}
	public string mDescription {get; set;}
	
	public int mStrengthAugment {get; set;}
	public int mEndurancehAugment {get; set;}
	public int mControlAugment {get; set;}
	public int mReactionAugment {get; set;}
	public int mShootingAugment {get; set;}
	public int mTacklingAugment {get; set;}
	public int mPassBlockingAugment {get; set;}
	public int mShotBlockingAugment {get; set;}
	public int mShotStrengthAugment {get; set;}
	public int mPassingAugment {get; set;}
	public int mMoveSpeedAugment {get; set;}
}
