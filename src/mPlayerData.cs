/*
 * Holds one player's identity (name, model ID, rarity), stats and three equipped items, and
 * converts it to and from a "player" XML element or a spawned player. Item setters unequip the
 * outgoing item before equipping the new one; XML keeps only name and model ID.
 */
using UnityEngine;
using System.Xml;

public class mPlayerData{

	public mPlayerStatManager m_Stats;
	public mLockerRoomAnimationSlot animationSlotRef;

	private string mName = "Custom_Player";
	private string PlayerModelID = string.Empty;

	private float Charge_Percent;

	private mItemData mJersey, mShoes, mStick;

	public Card_Rarity mRarity;

	// Use this for initialization
	public mPlayerData (){
		m_Stats = new mPlayerStatManager();
	}
	
	public string GetName(){
		return mName;
	}
	public void SetName(string nName){
		mName = nName;
	}

	public float GetChargePercent(){
		return Charge_Percent;
	}
	public void SetChargePercent(float f){
		Charge_Percent = f;
	}

	// returns a generic description of the player data object
	public string GetDescription(){
		string retStr = string.Empty;
		retStr += "Power:   " + m_Stats.GetBasePower().ToString() + "\n";
		retStr += "Endurance:   " + m_Stats.GetBaseEndurance().ToString() +"\n";
		retStr += "Reactions:   " + m_Stats.GetBaseReaction().ToString() +"\n";
		retStr += "Control:   " + m_Stats.GetBaseControl().ToString() +"\n";
		retStr += "Speed:   " + m_Stats.GetBaseMoveSpeed().ToString();

		return retStr;
	}



	/// <summary>
	/// The previous stick is unequipped first so its effect is removed before the new one's
	/// applies; nStick must be non-null, since EquipToPlayer is called on it.
	/// </summary>
	public void SetStick(mItemData nStick){
		if(mStick != null){
			mStick.UnequipFromPlayer(this);
		}

		mStick = nStick;

		mStick.EquipToPlayer(this);
	}
	public mItemData GetStick(){
		return mStick;
	}

	public void SetJersey(mItemData nJersey){
		if(mJersey != null){
			mJersey.UnequipFromPlayer(this);
		}

		mJersey = nJersey;

		mJersey.EquipToPlayer(this);
	}
	public mItemData GetJersey(){
		return mJersey;
	}

	public void SetShoes(mItemData nShoes){
		if(mShoes != null){
			mShoes.UnequipFromPlayer(this);
		}

		mShoes = nShoes;

		mShoes.EquipToPlayer(this);
	}
	public mItemData GetShoes(){
		return mShoes;
	}

	public string GetPlayerID(){
		return PlayerModelID;
	}
	public void SetPlayerID(string id){
		PlayerModelID = id;
	}

	public void SetAnimationSlot(mLockerRoomAnimationSlot slot){
		animationSlotRef = slot;
	}
	public mLockerRoomAnimationSlot GetAnimationSlot(){
		return animationSlotRef;
	}

	// unwraps an object from XML
	public void UnserealizePlayer(XmlNode playerData){
		// Both attributes must be present: a missing one makes the indexer return null, and
		// reading Value then throws.
		mName = playerData.Attributes["name"].Value;
		PlayerModelID = playerData.Attributes["modelID"].Value;

		// Stats come from the template registered for this model ID, not from the XML.
		m_Stats = mPlayerConstantData.instance.GetPlayerData(PlayerModelID).m_Stats;
	}

	// wraps an object to XML node
	public XmlNode SeralizeXMLNode(XmlDocument doc){
		// The node is created but not attached; the caller must append it to the document.
		XmlNode xPData = doc.CreateNode(XmlNodeType.Element, "player", null);

		XmlAttribute xName = doc.CreateAttribute("name");
		XmlAttribute xModelID = doc.CreateAttribute("modelID");
		
		xName.Value = GetName();
		xModelID.Value = GetPlayerID();
		
		xPData.Attributes.Append(xName);
		xPData.Attributes.Append(xModelID);
		return xPData;
	}

	public mPlayerControl BuildPlayer(Vector3 pos){
		mPlayerControl ret = mPlayerConstantData.instance.GeneratePlayerPrefab(PlayerModelID, pos);
		// The spawned player gets this instance itself, so its stats and items drive that player.
		ret.m_Data = this;

		return ret;
	}
}
