/*
 * Holds a team of three outfield players and a goalie, each wearing a stick, jersey and shoes,
 * along with a name and game totals. A team is built from an XML node, from lookup IDs, or from
 * existing player objects. GenerateTeamXMLNode writes the same element and attribute names that
 * UnSerealizedTeam reads, so a saved node loads back into the same lineup. On load the equipment
 * slot attributes are applied after the players are read, so they decide what each player wears.
 * BuildTeam then spawns the four players at the positions it is given.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/*
 * This class will act as our internal representation of a team.
 */
public class mTeamData
{
    //String name of the team
    private string mName = "Custom Team";

    /// <summary>
    /// Positions 1 to 3 map to Player1 to Player3 and position 4 to Goalie, both in
    /// SetPlayerAtIndex and in the order of the XML child nodes.
    /// </summary>
    private mPlayerData Player1, Player2, Player3, Goalie;
    private List<mPlayerData> Roster = new List<mPlayerData>();

    /// <summary>
    /// Each count is saved with ToString and read back with int.Parse, so it round-trips as a plain
    /// decimal integer.
    /// </summary>
    private int Total_Games;
    private int Wins, Loses;

    /*
     * Constructor that acts as our serealization from xml files.
     */
    public mTeamData( XmlNode teamData )
    {
        // A missing attribute or a non-numeric count in teamData throws out of this constructor,
        // so the caller never receives a half-built team.
        UnSerealizedTeam( teamData );
    }

    /*
	 * Constructor to build a team from predefined parts.
     * All values are string IDs that can be looked up
     * with the constant data.
	 */
    public mTeamData( string nName, string p1, string p1st, string p1j, string p1sh,
                                    string p2, string p2st, string p2j, string p2sh,
                                    string p3, string p3st, string p3j, string p3sh,
                                    string g, string gst, string gj, string gsh )
    {
        mName = nName;

        // Each ID is resolved through the constant player data and the data manager. The equipment
        // is set after the player is fetched, so the items named here are what that player wears.
        Player1 = mPlayerConstantData.instance.GetPlayerData( p1 );
        Player1.SetStick( mDataManager.instance.GetStick( p1st ) );
        Player1.SetJersey( mDataManager.instance.GetJersey( p1j ) );
        Player1.SetShoes( mDataManager.instance.GetShoes( p1sh ) );

        Player2 = mPlayerConstantData.instance.GetPlayerData( p2 );
        Player2.SetStick( mDataManager.instance.GetStick( p2st ) );
        Player2.SetJersey( mDataManager.instance.GetJersey( p2j ) );
        Player2.SetShoes( mDataManager.instance.GetShoes( p2sh ) );

        Player3 = mPlayerConstantData.instance.GetPlayerData( p3 );
        Player3.SetStick( mDataManager.instance.GetStick( p3st ) );
        Player3.SetJersey( mDataManager.instance.GetJersey( p3j ) );
        Player3.SetShoes( mDataManager.instance.GetShoes( p3sh ) );

        Goalie = mPlayerConstantData.instance.GetPlayerData( g );
        Goalie.SetStick( mDataManager.instance.GetStick( gst ) );
        Goalie.SetJersey( mDataManager.instance.GetJersey( gj ) );
        Goalie.SetShoes( mDataManager.instance.GetShoes( gsh ) );
    }

    public mTeamData( string nName, mPlayerData p1, mPlayerData p2, mPlayerData p3, mPlayerData g )
    {
        mName = nName;

        // These players are stored as given, with whatever they already wear; unlike
        // SetPlayerAtIndex, nothing is carried over from earlier occupants.
        Player1 = p1;
        Player2	= p2;
        Player3 = p3;
        Goalie = g;
    }

    /// <summary>
    /// Replacing a filled position hands the outgoing player's stick, jersey and shoes to the
    /// incoming one, so swapping a player keeps that position's equipment. Indices 1 to 3 are the
    /// outfield players and 4 is the goalie; any other index changes nothing. An empty position
    /// simply takes nPlayer with whatever it already wears.
    /// </summary>
    public void SetPlayerAtIndex( int index, mPlayerData nPlayer )
    {
        switch( index )
        {
            case 1:
                if(Player1 != null)
                {
                    nPlayer.SetStick( Player1.GetStick() );
                    nPlayer.SetJersey( Player1.GetJersey() );
                    nPlayer.SetShoes( Player1.GetShoes() );
                }

                Player1 = nPlayer;
            break;

            case 2:
                if (Player2 != null)
                {
                    nPlayer.SetStick( Player2.GetStick() );
                    nPlayer.SetJersey( Player2.GetJersey() );
                    nPlayer.SetShoes( Player2.GetShoes() );
                }

                Player2 = nPlayer;
            break;

            case 3:
                if (Player3 != null)
                {
                    nPlayer.SetStick( Player3.GetStick() );
                    nPlayer.SetJersey( Player3.GetJersey() );
                    nPlayer.SetShoes( Player3.GetShoes() );
                }

                Player3 = nPlayer;
            break;

            case 4:
                if (Goalie != null)
                {
                    nPlayer.SetStick( Goalie.GetStick() );
                    nPlayer.SetJersey( Goalie.GetJersey() );
                    nPlayer.SetShoes( Goalie.GetShoes() );
                }

                Goalie = nPlayer;
            break;
        }
    }

    public mPlayerData GetPlayer1()
    {
        return Player1;
    }

    public mPlayerData GetPlayer2()
    {
        return Player2;
    }

    public mPlayerData GetPlayer3()
    {
        return Player3;
    }

    public mPlayerData GetGoalie()
    {
        return Goalie;
    }

    public void SetGamesPlayed(int nGamesPlayed)
    {
        Total_Games = nGamesPlayed;
    }

    public int GetGamesPlayed()
    {
        return Total_Games;
    }

    public void SetGamesWon(int nGamesWon)
    {
        Wins = nGamesWon;
    }

    public int GetGamesWon()
    {
        return Wins;
    }

    public void SetGamesLost(int nGamesLost)
    {
        Loses = nGamesLost;
    }

    public int GetGamesLost()
    {
        return Loses;
    }

    public void SetTeamName( string nName )
    {
        mName = nName;
    }

    public string GetTeamName()
    {
        return mName;
    }

    /*
     * With the teamData, attempt to unserialize all of its members
     * into this object.
     */
    private void UnSerealizedTeam( XmlNode teamData )
    {
        // Every count must parse as an int; int.Parse throws on an empty or non-numeric value.
        mName = teamData.Attributes["Team_Name"].Value;
        Total_Games = int.Parse (teamData.Attributes["Total_Games"].Value);
        Wins		= int.Parse( teamData.Attributes["Wins"].Value);
		Loses		= int.Parse( teamData.Attributes["Loses"].Value );

        // Children are assigned in document order, the first to Player1 and the fourth to Goalie.
        // A fifth or later child gets index 5 or above, which SetPlayerAtIndex ignores. Because
        // this object starts with no players, no equipment is carried over while loading.
        int index = 1;
        //Loop through children of Player_team and build them into custom player data
        foreach( XmlNode child in teamData.ChildNodes )
        {
            mPlayerData nPlayer = new mPlayerData();
            nPlayer.UnserealizePlayer( child );

            SetPlayerAtIndex( index, nPlayer );
            index++;
        }

        // All four positions must be filled by this point, so the node needs at least four
        // children. For example, P1_STICK_SLOT holds the mID that GenerateTeamXMLNode wrote from
        // Player1.GetStick(), and it is looked up here to re-equip Player1.
        Player1.SetStick( mDataManager.instance.GetStick( teamData.Attributes["P1_STICK_SLOT"].Value ) );
        Player2.SetStick( mDataManager.instance.GetStick( teamData.Attributes["P2_STICK_SLOT"].Value ) );
        Player3.SetStick( mDataManager.instance.GetStick( teamData.Attributes["P3_STICK_SLOT"].Value ) );
        Goalie.SetStick( mDataManager.instance.GetStick( teamData.Attributes["G_STICK_SLOT"].Value ) );

        Player1.SetJersey( mDataManager.instance.GetJersey( teamData.Attributes["P1_JERSEY_SLOT"].Value ) );
        Player2.SetJersey( mDataManager.instance.GetJersey( teamData.Attributes["P2_JERSEY_SLOT"].Value ) );
        Player3.SetJersey( mDataManager.instance.GetJersey( teamData.Attributes["P3_JERSEY_SLOT"].Value ) );
        Goalie.SetJersey( mDataManager.instance.GetJersey( teamData.Attributes["G_JERSEY_SLOT"].Value ) );

        Player1.SetShoes( mDataManager.instance.GetShoes( teamData.Attributes["P1_SHOES_SLOT"].Value ) );
        Player2.SetShoes( mDataManager.instance.GetShoes( teamData.Attributes["P2_SHOES_SLOT"].Value ) );
        Player3.SetShoes( mDataManager.instance.GetShoes( teamData.Attributes["P3_SHOES_SLOT"].Value ) );
        Goalie.SetShoes( mDataManager.instance.GetShoes( teamData.Attributes["G_SHOES_SLOT"].Value ) );
    }

    public XmlNode GenerateTeamXMLNode(XmlDocument doc)
    {
        // The element name and all attribute names here must match the ones UnSerealizedTeam
        // reads, or a saved team will not load back.
        XmlNode parent = doc.CreateNode( XmlNodeType.Element, "Player_Team", null );

        //Set team custom parameters
        XmlAttribute att_TeamName = doc.CreateAttribute( "Team_Name" );
        XmlAttribute att_TotalGames = doc.CreateAttribute( "Total_Games" );
        XmlAttribute att_Wins = doc.CreateAttribute( "Wins" );
        XmlAttribute att_Loses = doc.CreateAttribute( "Loses" );

        att_TeamName.Value = mName;
		att_TotalGames.Value = Total_Games.ToString();
		att_Wins.Value = Wins.ToString();
		att_Loses.Value = Loses.ToString();

        parent.Attributes.Append( att_TeamName );
        parent.Attributes.Append( att_TotalGames );
        parent.Attributes.Append( att_Wins );
        parent.Attributes.Append( att_Loses );

        //Set Stick_Slots
        XmlAttribute att_P1_STICK_SLOT = doc.CreateAttribute( "P1_STICK_SLOT" );
        // Each slot stores only the item's mID. Loading turns it back into an item through
        // mDataManager, so the ID must still exist there.
        att_P1_STICK_SLOT.Value = Player1.GetStick().mID;

        XmlAttribute att_P2_STICK_SLOT = doc.CreateAttribute( "P2_STICK_SLOT" );
        att_P2_STICK_SLOT.Value = Player2.GetStick().mID;

        XmlAttribute att_P3_STICK_SLOT = doc.CreateAttribute( "P3_STICK_SLOT" );
        att_P3_STICK_SLOT.Value = Player3.GetStick().mID;

        XmlAttribute att_G_STICK_SLOT = doc.CreateAttribute( "G_STICK_SLOT" );
        att_G_STICK_SLOT.Value = Goalie.GetStick().mID;

        //Set Jersey_Slots
        XmlAttribute att_P1_JERSEY_SLOT = doc.CreateAttribute( "P1_JERSEY_SLOT" );
        att_P1_JERSEY_SLOT.Value = Player1.GetJersey().mID;

        XmlAttribute att_P2_JERSEY_SLOT = doc.CreateAttribute( "P2_JERSEY_SLOT" );
        att_P2_JERSEY_SLOT.Value = Player2.GetJersey().mID;

        XmlAttribute att_P3_JERSEY_SLOT = doc.CreateAttribute( "P3_JERSEY_SLOT" );
        att_P3_JERSEY_SLOT.Value = Player3.GetJersey().mID;

        XmlAttribute att_G_JERSEY_SLOT = doc.CreateAttribute( "G_JERSEY_SLOT" );
        att_G_JERSEY_SLOT.Value = Goalie.GetJersey().mID;

        //Set Shoes_Slots
        XmlAttribute att_P1_SHOES_SLOT = doc.CreateAttribute( "P1_SHOES_SLOT" );
        att_P1_SHOES_SLOT.Value = Player1.GetShoes().mID;

        XmlAttribute att_P2_SHOES_SLOT = doc.CreateAttribute( "P2_SHOES_SLOT" );
        att_P2_SHOES_SLOT.Value = Player2.GetShoes().mID;

        XmlAttribute att_P3_SHOES_SLOT = doc.CreateAttribute( "P3_SHOES_SLOT" );
        att_P3_SHOES_SLOT.Value = Player3.GetShoes().mID;

        XmlAttribute att_G_SHOES_SLOT = doc.CreateAttribute( "G_SHOES_SLOT" );
        att_G_SHOES_SLOT.Value = Goalie.GetShoes().mID;

        parent.Attributes.Append( att_P1_STICK_SLOT );
        parent.Attributes.Append( att_P2_STICK_SLOT );
        parent.Attributes.Append( att_P3_STICK_SLOT );
        parent.Attributes.Append( att_G_STICK_SLOT );

        parent.Attributes.Append( att_P1_JERSEY_SLOT );
        parent.Attributes.Append( att_P2_JERSEY_SLOT );
        parent.Attributes.Append( att_P3_JERSEY_SLOT );
        parent.Attributes.Append( att_G_JERSEY_SLOT );

        parent.Attributes.Append( att_P1_SHOES_SLOT );
        parent.Attributes.Append( att_P2_SHOES_SLOT );
        parent.Attributes.Append( att_P3_SHOES_SLOT );
        parent.Attributes.Append( att_G_SHOES_SLOT );

        /*
         * Build each player's XmlNode Element and append it to this teams
         * parent element so that when we save to a file the structure is;
         * 
         * PlayerTeam Element
         *      - Player 1 Element
         *      - Player 2 Element
         *      - Player 3 Element
         *      - Goalie Element
         */
        parent.AppendChild( GetPlayer1().SeralizeXMLNode( doc ) );
        // Reading back depends on this order, since UnSerealizedTeam assigns the first child to
        // Player1 and the fourth to Goalie.
        parent.AppendChild( GetPlayer2().SeralizeXMLNode( doc ) );
        parent.AppendChild( GetPlayer3().SeralizeXMLNode( doc ) );
        parent.AppendChild( GetGoalie().SeralizeXMLNode( doc ) );

        return parent;
    }

    public mPlayerControl[] BuildTeam(Vector3 pos1, Vector3 pos2, Vector3 pos3, Vector3 pos4)
    {
        //Create a team of 4 players on the field and return all of
        //the player control scripts
        mPlayerControl[] nTeam = new mPlayerControl[ 4 ];

        // The array order is fixed: indices 0 to 2 hold the outfield players and index 3 holds the
        // goalie, placed at pos1 to pos4 in that order.
        nTeam[ 0 ] = Player1.BuildPlayer( pos1 );
        nTeam[ 1 ] = Player2.BuildPlayer( pos2 );
        nTeam[ 2 ] = Player3.BuildPlayer( pos3 );
		nTeam[ 3 ] = Goalie.BuildPlayer( pos4 );

        return nTeam;
    }
}
