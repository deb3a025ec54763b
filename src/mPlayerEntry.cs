using UnityEngine;

public class mPlayerEntry : MonoBehaviour {

	public string mName, mID;
	public Material mMaterial;
	public GameObject mPlayerPrefab;

	// contains the core index of all values that can be influenced by items or perks
	public float _Power, _Endurance, _Control, _Reactions, _Base_Speed;

	// used for default choice player info
	public bool unlockByDefault;

	public Card_Rarity _Rarity;

	/// <summary>
	/// Each call builds new data and a new stat manager, so results never share stats. An entry
	/// with unlockByDefault is unlocked again on every call.
	/// </summary>
	public mPlayerData GetAsPlayer(){
		// set up auto-unlock
		if(unlockByDefault){
			mConstants.UnlockID(mID);
		}

		// this function takes information from the player from the const stats player list, like player's names and whatever
		//    else. This is a middle man for data to allow setting and getting from same source, the character-specific
		//    item data can go here partially, and the rest can be simple personal favorites or derivatives from one of the core
		//    features or enums
		mPlayerData ret;

		ret = new mPlayerData();
		ret.SetName(mName);
		ret.SetPlayerID(mID);
		ret.mRarity = _Rarity;

		mPlayerStatManager psm = new mPlayerStatManager();
		psm.SetBasePower(_Power);
		psm.SetBaseEndurance(_Endurance);
		psm.SetBaseControl(_Control);
		psm.SetBaseReaction(_Reactions);
		psm.SetBaseMoveSpeed(_Base_Speed);

		ret.m_Stats = psm;

		return ret;
	}


}
