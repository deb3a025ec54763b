/*
 * Loads and holds the item catalog, the team roster and the saved team, and writes the active team
 * back to an XML file. The constructor registers the instance and builds stick, jersey and shoe
 * dictionaries plus ordered lists from the item constant data. It then converts the roster entries
 * and booster content and reads the player teams from the saved XML or from a bundled resource.
 * Ownership queries filter the ordered item lists through the mConstants unlock flags in
 * PlayerPrefs. SavePlayerData, reached through Close, rebuilds the XML from the active team and
 * overwrites the file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class mDataManager{

    /// <summary>
    /// Set by the constructor each time one is built; mGameManager creates one during its Awake,
    /// and other code reaches it through this field.
    /// </summary>
    public static mDataManager instance;

    private mTeamData activeTeam;
    
    public XmlDocument Player_Data;
    public XmlDocument Item_Data;

    /// <summary>
    /// Both LoadXMLFiles and SavePlayerData use this path, so what Close saves here is what the
    /// next construction loads.
    /// </summary>
    public string playerDataPath = Application.persistentDataPath + Path.AltDirectorySeparatorChar + "Player_Data.xml";
    private List<mPlayerData> roster_Players = new List<mPlayerData>();

    /// <summary>
    /// Each dictionary maps an item ID to the built item. The matching list below holds the same
    /// objects in load order, with the default item first.
    /// </summary>
    public Dictionary<string, mItemData> stickDictionary = new Dictionary<string, mItemData>();
    public Dictionary<string, mItemData> jerseyDictionary = new Dictionary<string, mItemData>();
    public Dictionary<string, mItemData> shoesDictionary = new Dictionary<string, mItemData>();

    public List<mItemData> stick_Data_List = new List<mItemData>();
    public List<mItemData> jersey_Data_List = new List<mItemData>();
    public List<mItemData> shoes_Data_List = new List<mItemData>();

    public mContentItem[] stickList;
    public mContentItem[] jerseyList;
    public mContentItem[] shoesList;

    public mTeamData opposingTeam;
    // Challenge Data
    public int activeLevelIndex = 0;
    public string activeChallengeID = string.Empty;
    public mCampeignChallenge active_Challenge_Data;

    //Card Data
    public List<mBoosterPackData> booster_Packs = new List<mBoosterPackData>();
    public mContentBoosterPack[] booster_Data;

    // Determines the XML Used
    public Level_Types Level_ID;

    // Use this for initialization
    public mDataManager ()
	{		
        // Assigned first so that code running during the loads below can already reach this
        // instance. The loads read mItemConstantData, mCardConstantData and mPlayerConstantData
        // through their instance fields, so those must be set beforehand.
        instance = this;
        //LOAD ITEMS
        LoadItemData();

        List<mPlayerEntry> holder = mPlayerConstantData.instance.player_Entrys;

        //LOAD ALL PLAYERS
        for (int i = 0; i < holder.Count; i++ )
        {
            roster_Players.Add(holder[i].GetAsPlayer());
        }

        //Instantiate XML Documents
        LoadXMLFiles();	
	}
    public void SetOpposingTeam (mTeamData nTeam)
    {
        opposingTeam = nTeam;
    }
    public mTeamData GetOpposingTeam()
    {
        return opposingTeam;
    }
    /// <summary>
    /// Creates all items from our item constant data to our item dictionary based on the ID
    /// </summary>
    private void LoadItemData()
    {
        stickList = mItemConstantData.instance.GenereateSticks();
        jerseyList = mItemConstantData.instance.GenerateJerseys();
        shoesList = mItemConstantData.instance.GenerateShoes();
        booster_Data = mCardConstantData.instance.GetBoosterContent();

        // Dictionary.Add throws on a repeated ID, so the default item and the generated items must
        // all have distinct IDs. The default is unlocked in PlayerPrefs each time the manager is
        // built, so it counts as owned after every build.
        stickDictionary.Add(mItemConstantData.instance.Default_Stick.mID, mItemConstantData.instance.Default_Stick.BuildItem(mItemData.ITEM_TYPE.STICK));
        mConstants.UnlockID(mItemConstantData.instance.Default_Stick.mID);
        stick_Data_List.Add(stickDictionary[mItemConstantData.instance.Default_Stick.mID]);
        for(int i = 0; i < stickList.Length; i++)
        {
            stickDictionary.Add(stickList[i].mID, stickList[i].BuildItem(mItemData.ITEM_TYPE.STICK));
            stick_Data_List.Add(stickDictionary[stickList[i].mID]);
        }

        jerseyDictionary.Add(mItemConstantData.instance.Default_Jersey.mID, mItemConstantData.instance.Default_Jersey.BuildItem(mItemData.ITEM_TYPE.JERSEY));
        mConstants.UnlockID(mItemConstantData.instance.Default_Jersey.mID);
        jersey_Data_List.Add(jerseyDictionary[mItemConstantData.instance.Default_Jersey.mID]);
        for (int i = 0; i < jerseyList.Length; i++)
        {
            jerseyDictionary.Add(jerseyList[i].mID, jerseyList[i].BuildItem(mItemData.ITEM_TYPE.JERSEY));
            jersey_Data_List.Add(jerseyDictionary[jerseyList[i].mID]);
        }

        shoesDictionary.Add(mItemConstantData.instance.Default_Shoes.mID, mItemConstantData.instance.Default_Shoes.BuildItem(mItemData.ITEM_TYPE.SHOES));
        mConstants.UnlockID(mItemConstantData.instance.Default_Shoes.mID);
        shoes_Data_List.Add(shoesDictionary[mItemConstantData.instance.Default_Shoes.mID]);
        for (int i = 0; i < shoesList.Length; i++)
        {
            shoesDictionary.Add(shoesList[i].mID, shoesList[i].BuildItem(mItemData.ITEM_TYPE.SHOES));
            shoes_Data_List.Add(shoesDictionary[shoesList[i].mID]);
        }
        //BOOSTER PACKS
        for(int i = 0; i < booster_Data.Length; i++)
        {
            booster_Packs.Add(booster_Data[i].MakeIntoBoosterPackData());
        }
    }

    public mBoosterPackData GetBoosterSet(int index)
    {
        return booster_Packs[index];
    }

    public mItemData GetStick(string id)
    {
        // A missing ID is logged, and the indexer then still throws KeyNotFoundException, so
        // callers must pass a known ID.
        if(!stickDictionary.ContainsKey(id)) { Debug.Log(id + " not found"); }
        return stickDictionary[id];
    }

    public mItemData GetJersey(string id)
    {
        if (!jerseyDictionary.ContainsKey(id)) { Debug.Log(id + " not found"); }
        return jerseyDictionary[id];
    }

    public mItemData GetShoes(string id)
    {
        if (!shoesDictionary.ContainsKey(id)) { Debug.Log(id + " not found"); }
        return shoesDictionary[id];
    }

    /// <summary>
    /// Returns the live list, so changes a caller makes to it alter this manager's catalog.
    /// </summary>
    public List<mItemData> GetAllSticks()
    {
        return stick_Data_List;
    }

    public List<mItemData> GetAllJerseys()
    {
        return jersey_Data_List;
    }

    public List<mItemData> GetAllShoes()
    {
        return shoes_Data_List;
    }

    private void LoadXMLFiles()
    {
        Player_Data = new XmlDocument();
        // With no resolver, the loader does not fetch external DTDs or entities that the file
        // references.
        Player_Data.XmlResolver = null;

        if(File.Exists(playerDataPath))
        {
            using (StreamReader _Stream_Reader = new StreamReader(playerDataPath))
            {
                Player_Data.LoadXml(_Stream_Reader.ReadToEnd());
            }
            // ChildNodes[1] assumes the XML declaration is node 0 and the root element is node 1,
            // which is the layout SavePlayerData writes. If Player_Teams has no children,
            // activeTeam stays unset.
            XmlNodeList _Team_Nodes = Player_Data.ChildNodes[1].SelectSingleNode("Player_Teams").ChildNodes;
            // Each team node overwrites the last, so only the final team ends up as active team,
            // and a copy read from the same node as opposing team.
            foreach (XmlNode _Node in _Team_Nodes)
            {
                activeTeam = new mTeamData(_Node);
                opposingTeam = new mTeamData(_Node);
            }
        } else
        {
            // Without a save file, the bundled Player_Data text asset supplies the starting teams.
            TextAsset _Text = (TextAsset)Resources.Load("Player_Data", typeof(TextAsset));
            Player_Data.LoadXml(_Text.text);
            XmlNodeList _Team_Nodes = Player_Data.ChildNodes[1].SelectSingleNode("Player_Teams").ChildNodes;
            foreach (XmlNode _Node in _Team_Nodes)
            {
                activeTeam = new mTeamData(_Node);
                opposingTeam = new mTeamData(_Node);
            }
        }
        
        // The parsed document is not kept; team data lives only in the mTeamData objects built
        // above.
        Player_Data = null;
    }
    #region Player Inventory
    public List<mItemData> GetSticksOwned()
    {
        // The result keeps catalog order and holds only items whose ID has an unlock flag in
        // PlayerPrefs; if none are unlocked it is empty.
        List<mItemData> ret = new List<mItemData>();

        for (int i = 0; i < stick_Data_List.Count; i++ )
        {
            if (mConstants.isIDUnlocked(stick_Data_List[i].mID))
            {
                ret.Add(stick_Data_List[i]);
            }
        }
        return ret;
    }
    
    public List<mItemData> GetJerseysOwned()
    {
        List<mItemData> ret = new List<mItemData>();

        for (int i = 0; i < jersey_Data_List.Count; i++)
        {
            if (mConstants.isIDUnlocked(jersey_Data_List[i].mID))
            {
                ret.Add(jersey_Data_List[i]);
            }
        }
        return ret;
    }
    
    public List<mItemData> GetShoesOwned()
    {
        List<mItemData> ret = new List<mItemData>();

        for (int i = 0; i < shoes_Data_List.Count; i++)
        {
            if (mConstants.isIDUnlocked(shoes_Data_List[i].mID))
            {
                ret.Add(shoes_Data_List[i]);
            }
        }
        return ret;
    }
    #endregion

    public void SavePlayerData()
    {
        XmlDocument _Document = new XmlDocument();
        
        XmlDeclaration xmldecl;
        xmldecl = _Document.CreateXmlDeclaration("1.0", "UTF-8", null);

        // On a fresh document DocumentElement is null, so InsertBefore appends the declaration as
        // the first node, ahead of the root added next.
        XmlElement root = _Document.DocumentElement;
        _Document.InsertBefore(xmldecl, root);
        XmlElement master_Node = _Document.CreateElement(string.Empty, "root", string.Empty);
        _Document.AppendChild(master_Node);
        
        // Player Teams Node
        XmlElement teams_Node = _Document.CreateElement(string.Empty, "Player_Teams", string.Empty);
        // Only the active team is written. On the next load, both the active and the opposing team
        // are rebuilt from this one node.
        teams_Node.AppendChild(GetActiveTeam().GenerateTeamXMLNode(_Document));
        
        master_Node.AppendChild(teams_Node);
        
        // Team Data Node
        XmlElement team_Data_Node = _Document.CreateElement(string.Empty, "Player_TeamData", string.Empty);

        // Written as an empty element; loading reads only Player_Teams.
        master_Node.AppendChild(team_Data_Node);

        // Overwrites any existing file at playerDataPath.
        _Document.Save(playerDataPath);
    }

    public List<mPlayerData> GetRoster()
    {
        return roster_Players;
    }

    public mTeamData GetActiveTeam()
    {
        return activeTeam;
    }

    /// <summary>
    /// mGameManager calls this on pause and on quit, so each call rewrites the save file.
    /// </summary>
    public void Close()
    {
        SavePlayerData();
    }
}
