/*
 * Holds a booster pack's name, cost, unlock ID, default flag, content items and player entries.
 * BuildDropData clears the list of drop names and refills it with item names first, then player
 * names, so repeated calls do not duplicate entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class mBoosterPackData
{

	int m_Value = 0;
	string mName = "NAME";
	string mUnlockID;
	bool isDefault = false;

	List<mContentItem> Item_Refs = new List<mContentItem>();
	List<mPlayerEntry> Player_Refs = new List<mPlayerEntry>();

	List<string> Drop_Strings = new List<string>();
	public void SetIsDefault(bool val)
	{
		isDefault = val;
	}

	public bool GetIsDefault()
	{
		return isDefault;
	}

	public void SetUnlockID(string id)
	{
		mUnlockID = id;
	}

	public string GetUnlockID()
	{
		return mUnlockID;
	}

	public void SetCost(int nVal)
	{
		m_Value = nVal;
	}

	public int GetCost()
	{
		return m_Value;
	}


	public void SetName(string nName)
	{
		mName = nName;
	}

	public string GetName()
	{
		return mName;
	}

	/// <summary>
	/// Returns the internal list itself, so a caller's changes alter the pack.
	/// </summary>
	public List<mContentItem> GetAllItems()
	{
		return Item_Refs;
	}

	public List<mPlayerEntry> GetAllPlayers()
	{
		return Player_Refs;
	}

	public void AddContentItem(mContentItem item)
	{
		Item_Refs.Add(item);
	}

	public void AddPlayerItem(mPlayerEntry item)
	{
		Player_Refs.Add(item);
	}

	public void BuildDropData()
	{
		Drop_Strings.Clear();
		for(int i = 0; i < Item_Refs.Count; ++i)
		{
			Drop_Strings.Add(Item_Refs[i].mName);
		}

		for(int i = 0; i < Player_Refs.Count; ++i)
		{
			Drop_Strings.Add(Player_Refs[i].mName);
		}
	}
}
