/*
 * Inspector-set booster pack; MakeIntoBoosterPackData copies it into a new mBoosterPackData,
 * adding items and players in array order and building the drop names last so all of them are
 * included.
 */
using UnityEngine;

public class mContentBoosterPack : MonoBehaviour 
{
	public string mID;
	public Sprite Booster_Icon_Ref;
	public int Money_Cost;
	public mContentItem[] Item_Refs;
	public mPlayerEntry[] Player_Refs;
	public bool isDefault;

	public string Booster_Name = string.Empty;

	public mBoosterPackData MakeIntoBoosterPackData()
	{
		mBoosterPackData nPack = new mBoosterPackData();
		nPack.SetName(Booster_Name);
		nPack.SetCost(Money_Cost);
		nPack.SetUnlockID(mID);
		nPack.SetIsDefault(isDefault);
		for(int i = 0; i < Item_Refs.Length; ++i)
		{
			nPack.AddContentItem(Item_Refs[i]);
		}

		for(int i = 0; i < Player_Refs.Length; ++i)
		{
			nPack.AddPlayerItem(Player_Refs[i]);
		}
		nPack.BuildDropData();
		return nPack;
	}
}
