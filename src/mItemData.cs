/*
 * Describes one equipment item with eleven stat bonuses. GetDescription turns the positive bonuses
 * into display text, EquipToPlayer and UnequipFromPlayer add or remove those same bonuses on a
 * player's stats, and Unseralize and SeralizeXMLNode read and write the item as attributes of an
 * XML element. A bonus only takes effect when it is above zero, in both text and stats.
 */
using System.Xml;
using UnityEngine;

public class mItemData {


    /// <summary>
    /// Rarity is not among the attributes read or written by the XML methods below.
    /// </summary>
    public Card_Rarity mRarity;

    /// <summary>
    /// Saved as its integer value, so member order fixes the stored numbers: STICK 0, JERSEY 1,
    /// SHOES 2; reordering would change what saved items load as.
    /// </summary>
    public enum ITEM_TYPE
    {
        STICK,
        JERSEY,
        SHOES

    }

    public ITEM_TYPE iType;


    public string mName { get; set; }

    public string mID { get; set; }

    public string mDescription { get; set; }

    public string mPortraitID { get; set; }

    /* stats of the item */
    public int mStrengthAugment{get;set;}
	/// <summary>
	/// Each of these bonuses has matching handling in GetDescription, EquipToPlayer,
	/// UnequipFromPlayer and both XML methods, so a new stat needs all five updated to stay
	/// consistent.
	/// </summary>
	public int mEndurancehAugment{get;set;}
	public int mControlAugment{get;set;}
	public int mReactionAugment{get;set;}
	public int mShootingAugment{get;set;}
	public int mTacklingAugment { get; set; }
    public int mPassBlockingAugment { get; set; }
    public int mShotBlockingAugment{get;set;}
	public int mShotStrengthAugment{get;set;}
	public int mPassingAugment{get;set;}
	public int mMoveSpeedAugment{get;set;}

    /// <summary>
    /// Adds one line per positive bonus in a fixed order, each ending in a newline, and skips zero
    /// or negative ones: strength 2 and speed 1 give "Strength + 2\nSpeed + 1\n". mDescription is
    /// not used here.
    /// </summary>
    public string GetDescription()
    {
        string fullD = string.Empty ; 

        // Labels are fixed English text; Reactions and Speed differ from the property names.
        if (mStrengthAugment > 0)
            fullD += "Strength + " + mStrengthAugment + "\n";
        if (mEndurancehAugment > 0)
            fullD += "Endurance + " + mEndurancehAugment + "\n";
        if (mControlAugment > 0)
            fullD += "Control + " + mControlAugment + "\n";
        if (mReactionAugment > 0)
            fullD += "Reactions + " + mReactionAugment+ "\n";
        if (mShootingAugment > 0)
            fullD += "Shooting + " + mShootingAugment + "\n";
        if (mTacklingAugment > 0)
            fullD += "Tackling + " + mTacklingAugment+ "\n";
        if (mPassBlockingAugment > 0)
            fullD += "Pass Blocking + " + mPassBlockingAugment + "\n";
        if (mShotBlockingAugment > 0)
            fullD += "Shot Blocking + " + mShotBlockingAugment + "\n";
        if (mShotStrengthAugment > 0)
            fullD += "Shot Strength + " + mShotStrengthAugment + "\n";
        if (mPassingAugment > 0)
            fullD += "Passing + " + mPassingAugment + "\n";
        if (mMoveSpeedAugment > 0)
            fullD += "Speed + " + mMoveSpeedAugment + "\n";

        // Empty only when no bonus is positive, so a no-bonus item gets this fixed text.
        if (fullD == string.Empty)
            fullD = "A simple piece of equipment with no bonus";

        return fullD;
    }

    /// <summary>
    /// Mirrors EquipToPlayer stat for stat with the same positive-only checks, so an equip followed
    /// by an unequip removes exactly what was added as long as the bonus values do not change in
    /// between.
    /// </summary>
    public void UnequipFromPlayer(mPlayerData player)
    {
        //remove bonusses
        if (mStrengthAugment > 0)
            player.m_Stats.RemoveBonusPower(mStrengthAugment);

        if (mEndurancehAugment > 0)
            player.m_Stats.RemoveBonusEndurance(mEndurancehAugment);


        if (mControlAugment > 0)
            player.m_Stats.RemoveBonusControl(mControlAugment);

        if (mReactionAugment > 0)
            player.m_Stats.RemoveBonusReaction(mReactionAugment);

        if (mShootingAugment > 0)
            player.m_Stats.RemoveBonusShooting(mShootingAugment);

        if (mTacklingAugment > 0)
            player.m_Stats.RemoveBonusTackling(mTacklingAugment);

        if (mPassBlockingAugment > 0)
            player.m_Stats.RemoveBonusPassBlocking(mPassBlockingAugment);

        if (mShotBlockingAugment > 0)
            player.m_Stats.RemoveBonusShotBlocking(mShotBlockingAugment);

        if (mShotStrengthAugment > 0)
            player.m_Stats.RemoveBonusShotStrength(mShotStrengthAugment);

        if (mPassingAugment > 0)
            player.m_Stats.RemoveBonusPassing(mPassingAugment);

        if (mMoveSpeedAugment > 0)
            player.m_Stats.RemoveBonusMoveSpeed(mMoveSpeedAugment);
    }


    /// <summary>
    /// Only bonuses above zero are added; a negative value in the data never lowers a player's
    /// stat.
    /// </summary>
    public void EquipToPlayer(mPlayerData player)
    {
        //add bonusses
        if (mStrengthAugment > 0)
            player.m_Stats.AddBonusPower(mStrengthAugment);

        if (mEndurancehAugment > 0)
            player.m_Stats.AddBonusEndurance(mEndurancehAugment);


        if (mControlAugment > 0)
            player.m_Stats.AddBonusControl(mControlAugment);

        if (mReactionAugment > 0)
            player.m_Stats.AddBonusReaction(mReactionAugment);

        if (mShootingAugment > 0)
            player.m_Stats.AddBonusShooting(mShootingAugment);

        if (mTacklingAugment > 0)
            player.m_Stats.AddBonusTackling(mTacklingAugment);

        if (mPassBlockingAugment > 0)
            player.m_Stats.AddBonusPassBlocking(mPassBlockingAugment);

        if (mShotBlockingAugment > 0)
            player.m_Stats.AddBonusShotBlocking(mShotBlockingAugment);

        if (mShotStrengthAugment > 0)
            player.m_Stats.AddBonusShotStrength(mShotStrengthAugment);

        if (mPassingAugment > 0)
            player.m_Stats.AddBonusPassing(mPassingAugment);

        if (mMoveSpeedAugment > 0)
            player.m_Stats.AddBonusMoveSpeed(mMoveSpeedAugment);
    }

    /// <summary>
    /// Every attribute read here must be present: a missing one makes the indexer return null and
    /// .Value throw, and a non-integer makes int.Parse throw a FormatException. Fields assigned
    /// before the failing attribute keep their new values.
    /// </summary>
    public void Unseralize(XmlNode itemNode)
    {
        mName = itemNode.Attributes["NAME"].Value;
        mID =itemNode.Attributes["ID"].Value;
        mDescription = itemNode.Attributes["DESCRIPTION"].Value;
        mPortraitID = itemNode.Attributes["PORTRAIT"].Value;
        // The cast does not check range, so ITEM_TYPE "5" yields a value outside the three named
        // members.
        iType = (ITEM_TYPE)int.Parse(itemNode.Attributes["ITEM_TYPE"].Value);
        mStrengthAugment = int.Parse(itemNode.Attributes["STRENGTH"].Value);
        mEndurancehAugment = int.Parse(itemNode.Attributes["ENDURANCE"].Value);
        mControlAugment = int.Parse(itemNode.Attributes["CONTROL"].Value);
        mReactionAugment = int.Parse(itemNode.Attributes["REACTION"].Value);
        mShootingAugment = int.Parse(itemNode.Attributes["SHOOTING"].Value);
        mTacklingAugment = int.Parse(itemNode.Attributes["TACKLING"].Value);
        mPassBlockingAugment = int.Parse( itemNode.Attributes["PASSBLOCKING"].Value);
        mShotBlockingAugment = int.Parse(itemNode.Attributes["SHOTBLOCKING"].Value);
        mShotStrengthAugment = int.Parse( itemNode.Attributes["SHOTSTRENGTH"].Value);
        mPassingAugment = int.Parse(itemNode.Attributes["PASSING"].Value);
        mMoveSpeedAugment = int.Parse(itemNode.Attributes["MOVESPEED"].Value);
    }

    /// <summary>
    /// Builds an unattached item element with one attribute per field, using the same names
    /// Unseralize reads, so a round trip restores everything but mRarity; the caller must append
    /// the returned node to the document.
    /// </summary>
    public XmlNode SeralizeXMLNode(XmlDocument doc)
    {

        XmlNode Root = doc.CreateNode(XmlNodeType.Element, "item", null);

        XmlAttribute nameatt = doc.CreateAttribute("NAME");
        XmlAttribute iDAtt = doc.CreateAttribute("ID");
        XmlAttribute portraitIdAtt = doc.CreateAttribute("PORTRAIT");
        XmlAttribute descriptAtt = doc.CreateAttribute("DESCRIPTION");
        XmlAttribute TypeAtt = doc.CreateAttribute("ITEM_TYPE");

        //stats
        XmlAttribute strenAtt= doc.CreateAttribute("STRENGTH");
        XmlAttribute endAtt = doc.CreateAttribute("ENDURANCE");
        XmlAttribute contAtt = doc.CreateAttribute("CONTROL");
        XmlAttribute reactATT = doc.CreateAttribute("REACTION");
        XmlAttribute shootingATT = doc.CreateAttribute("SHOOTING");
        XmlAttribute passingATT = doc.CreateAttribute("PASSING");
        XmlAttribute shotStrengthATT = doc.CreateAttribute("SHOTSTRENGTH");
        XmlAttribute shotblockingATT= doc.CreateAttribute("SHOTBLOCKING");
        XmlAttribute passBlockingATT = doc.CreateAttribute("PASSBLOCKING");
        XmlAttribute tacklingATT = doc.CreateAttribute("TACKLING");
        XmlAttribute moveATT = doc.CreateAttribute("MOVESPEED");

        // set values
        nameatt.Value = mName;
        iDAtt.Value = mID;
        portraitIdAtt.Value = mPortraitID;
        descriptAtt.Value = mDescription;
        // Written as the enum's integer, matching the int.Parse cast in Unseralize.
        TypeAtt.Value = ((int)iType).ToString();

        strenAtt.Value = mStrengthAugment.ToString();
        endAtt.Value = mEndurancehAugment.ToString();
        contAtt.Value = mControlAugment.ToString();
        reactATT.Value = mReactionAugment.ToString();
        shootingATT.Value = mShootingAugment.ToString();
        passingATT.Value = mPassingAugment.ToString();
        shotStrengthATT.Value = mShotStrengthAugment.ToString();
        shotblockingATT.Value = mShotBlockingAugment.ToString();
        passBlockingATT.Value = mPassBlockingAugment.ToString();
        tacklingATT.Value = mTacklingAugment.ToString();
        moveATT.Value = mMoveSpeedAugment.ToString();

        // attach
        Root.Attributes.Append(nameatt);
        Root.Attributes.Append(iDAtt);
        Root.Attributes.Append(portraitIdAtt);
        Root.Attributes.Append(descriptAtt);
        Root.Attributes.Append(TypeAtt);
       
        Root.Attributes.Append(strenAtt);
        Root.Attributes.Append(endAtt);
        Root.Attributes.Append(contAtt);
        Root.Attributes.Append(reactATT);
        Root.Attributes.Append(shootingATT);
        Root.Attributes.Append(passingATT);
        Root.Attributes.Append(shotStrengthATT);
        Root.Attributes.Append(shotblockingATT);
        Root.Attributes.Append(passBlockingATT);
        Root.Attributes.Append(tacklingATT);
        Root.Attributes.Append(moveATT);


        return Root;
    }

}
