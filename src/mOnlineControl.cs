/*
 * Drives Photon matchmaking as a state machine held in networkState, which Update polls each
 * frame. A ranked search connects, publishes the player's rating and team loadout as custom
 * properties, then joins a random room in an SQL lobby through a level filter. When no room fits
 * it creates its own room, which widens the filter for the next search, and it leaves and retries
 * after a timeout. Friend games instead create or join a room by name. Once a room holds two
 * players, the other player's properties become the opposing team, and the arena loads with the
 * message queue paused until OnLevelWasLoaded resumes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class mOnlineControl : MonoBehaviour
{
	public static mOnlineControl instance;

	/// <summary>
	/// Moment from which the five-second seek timeout counts; JoinSQLRoom sets it into the future.
	/// </summary>
	private float time_Since_Queued;

	private List<PhotonPlayer> acceptable_Player_List = new List<PhotonPlayer>();

	private PhotonPlayer other_Player;

	/// <summary>
	/// OnConnectedToMaster and the failure callbacks branch on this value, so the friend states
	/// must be set before connecting.
	/// </summary>
	public enum update_State{not_Connecting = 0, needs_Connection = 1, seeking_Player = 2, player_Found = 3, currently_In_Match = 4, hosting_Friend = 5, joining_Friend = 6};
	public update_State networkState;

	/// <summary>
	/// Guards needs_Connection so that Connect_To_Server runs once per search; Disconnect clears
	/// it.
	/// </summary>
	private bool ConnectingToServer;

	private string _Game_Name = string.Empty;

	/// <summary>
	/// Half-width of the level window in JoinSQLRoom; it is reset to 1 on each connect and raised
	/// by one each time this client creates its own ranked room.
	/// </summary>
	private float num_Attempts_To_Join = 1;

	void Awake(){
		// Only the first instance is kept; the send rates are per second.
		if(instance == null){
			instance = this;
		}

		PhotonNetwork.sendRate = 15;
		PhotonNetwork.sendRateOnSerialize = 15;
	}

	public virtual void Start()
	{
		PhotonNetwork.autoJoinLobby = false;    																														// we join randomly. always. no reason to join a lobby to get the list of rooms.
	}

	public virtual void Update(){

		switch(instance.networkState){

		case update_State.needs_Connection:

			Update_Needs_Connection();

			break;

		case update_State.seeking_Player:

			Update_Seeking_Player();
		
			break;

		case update_State.player_Found:
		
			break;

		case update_State.currently_In_Match:
		
			break;

		case update_State.hosting_Friend:

			// Friend states poll each frame until the room holds two players.
			TryJoinmatch();

			break;

		case update_State.joining_Friend:

			TryJoinmatch();

			break;
		}

	}

	void Connect_To_Server(){
		num_Attempts_To_Join = 1;

		Debug.Log("Update() was called by Unity. Scene is loaded. Let's connect to the Photon Master Server. Calling: PhotonNetwork.ConnectUsingSettings();");
		mOnlineUI.instance.Global_Text.text = "Connecting to server...";

		// The game version sent is "2." plus the loaded scene index, and Photon only matches
		// clients with the same version, so both players must connect from the same scene.
		PhotonNetwork.ConnectUsingSettings("2." + Application.loadedLevel);

		PhotonNetwork.playerName = mConstants.GetPlayerName();

		ExitGames.Client.Photon.Hashtable playerProperties = new ExitGames.Client.Photon.Hashtable();
		// R (rating) and LOADED 0 go out now; OnLevelWasLoaded flips LOADED to 1 after the arena
		// scene loads.
		playerProperties.Add("R", mConstants.GetRating());
		playerProperties.Add("LOADED", 0);
		PhotonNetwork.player.SetCustomProperties(playerProperties);
	}

	void Update_Needs_Connection(){

		if(!PhotonNetwork.connected && !ConnectingToServer){
			ConnectingToServer = true;
			Connect_To_Server();
		}


	}

	public virtual void OnConnectedToMaster()
	{
		mTeamData team = mDataManager.instance.GetActiveTeam();

		// TryJoinmatch reads these keys back one for one to rebuild this team on the other client.
		ExitGames.Client.Photon.Hashtable team_Data = new ExitGames.Client.Photon.Hashtable();
		team_Data.Add("Ready", 0);
		team_Data.Add("P1_ID", team.GetPlayer1().GetPlayerID());
		team_Data.Add("P1_STICK", team.GetPlayer1().GetStick().mID);
		team_Data.Add("P1_JERSEY", team.GetPlayer1().GetJersey().mID);
		team_Data.Add("P1_SHOES", team.GetPlayer1().GetShoes().mID);
		team_Data.Add("P2_ID", team.GetPlayer2().GetPlayerID());
		team_Data.Add("P2_STICK", team.GetPlayer2().GetStick().mID);
		team_Data.Add("P2_JERSEY", team.GetPlayer2().GetJersey().mID);
		team_Data.Add("P2_SHOES", team.GetPlayer2().GetShoes().mID);
		team_Data.Add("P3_ID", team.GetPlayer3().GetPlayerID());
		team_Data.Add("P3_STICK", team.GetPlayer3().GetStick().mID);
		team_Data.Add("P3_JERSEY", team.GetPlayer3().GetJersey().mID);
		team_Data.Add("P3_SHOES", team.GetPlayer3().GetShoes().mID);
		team_Data.Add("G_ID", team.GetGoalie().GetPlayerID());
		team_Data.Add("G_STICK", team.GetGoalie().GetStick().mID);
		team_Data.Add("G_JERSEY", team.GetGoalie().GetJersey().mID);
		team_Data.Add("G_SHOES", team.GetGoalie().GetShoes().mID);

		PhotonNetwork.player.SetCustomProperties(team_Data);

		if ((PhotonNetwork.networkingPeer.AvailableRegions) != null)
		{
			Debug.Log("List of available regions counts " + PhotonNetwork.networkingPeer.AvailableRegions.Count + ". First: " + PhotonNetwork.networkingPeer.AvailableRegions[0] + " \t Current Region: " + PhotonNetwork.networkingPeer.CloudRegion);
		}

		Debug.Log("OnConnectedToMaster() was called by PUN. Now this client is connected and could join a room. Changing state to seek an opponent");

		if(networkState == update_State.hosting_Friend){

			CreateFriendRoom(_Game_Name);

		}else if(networkState == update_State.joining_Friend){

			JoinFreindRoom(_Game_Name);

		}else{

			// Ranked is the default branch. It is reached again after the seek timeout leaves a
			// room, because OnLeftRoom keeps the connection while seeking.
			JoinSQLRoom();

			instance.networkState = update_State.seeking_Player;
		}
	}



	void TryJoinmatch(){

		if(PhotonNetwork.room != null){

			// The scene name check keeps this from firing again once the arena is loaded.
			if(PhotonNetwork.room.playerCount == 2 && Application.loadedLevelName != "Arena_Scene"){

				// With two players in the room, otherPlayers holds just the opponent.
				PhotonPlayer opp = (PhotonNetwork.otherPlayers)[0];

				mTeamData opposing_Team = new mTeamData(opp.name, (string)opp.customProperties["P1_ID"], 
				                                        (string)opp.customProperties["P1_STICK"],
				                                        (string)opp.customProperties["P1_JERSEY"],
				                                        (string)opp.customProperties["P1_SHOES"],
				                                        (string)opp.customProperties["P2_ID"],
				                                        (string)opp.customProperties["P2_STICK"],
				                                        (string)opp.customProperties["P2_JERSEY"],
				                                        (string)opp.customProperties["P2_SHOES"],
				                                        (string)opp.customProperties["P3_ID"],
				                                        (string)opp.customProperties["P3_STICK"],
				                                        (string)opp.customProperties["P3_JERSEY"],
				                                        (string)opp.customProperties["P3_SHOES"],
				                                        (string)opp.customProperties["G_ID"],
				                                        (string)opp.customProperties["G_STICK"],
				                                        (string)opp.customProperties["G_JERSEY"],
				                                        (string)opp.customProperties["G_SHOES"]);

				mDataManager.instance.SetOpposingTeam(opposing_Team);
				PlayerPrefs.SetString("KindCompetition", "Online");

				// Pausing the queue keeps incoming network messages from being dispatched while
				// the scene changes; OnLevelWasLoaded turns it back on.
				PhotonNetwork.isMessageQueueRunning = false;
				networkState = update_State.currently_In_Match;
				mGameManager.instance.EnterArena(true);

			}
		}
	}

	void Update_Seeking_Player(){



		// Example: a search joined at time 100 with a random 3 added sets time_Since_Queued to
		// 103, so the room is left after time 108 if no opponent arrived. Each following search
		// resets the timer the same way.
		if((Time.time - time_Since_Queued) > 5){
			Debug.Log(PhotonNetwork.room.name);
			PhotonNetwork.LeaveRoom();
			time_Since_Queued = Time.time;
		}

		mOnlineUI.instance.Global_Text.text = "Looking for opponent...";


		TryJoinmatch();

	}

	void JoinFreindRoom(string game_Name){

		PhotonNetwork.JoinRoom(game_Name);

	}

	void CreateFriendRoom(string game_Name){
		
		TypedLobby sqlLobby = new TypedLobby("LacrosseArenaLobby", LobbyType.SqlLobby);
		
		ExitGames.Client.Photon.Hashtable rm_Props = new ExitGames.Client.Photon.Hashtable();
		// C0 holds the creator's level and is listed for the lobby, which is what the SQL filter
		// in JoinSQLRoom compares against.
		rm_Props.Add("C0", mConstants.GetLevel());

		string[] room_Prop_Names = { "C0" };
		
		RoomOptions ro = new RoomOptions(){maxPlayers=2, customRoomProperties=rm_Props, customRoomPropertiesForLobby=room_Prop_Names};
		
		PhotonNetwork.CreateRoom(game_Name, ro, sqlLobby);
	}

	void CreateSQLRoom()
	{
		TypedLobby sqlLobby = new TypedLobby("LacrosseArenaLobby", LobbyType.SqlLobby);
		
		ExitGames.Client.Photon.Hashtable rm_Props = new ExitGames.Client.Photon.Hashtable();
		rm_Props.Add("C0", mConstants.GetLevel());

		string[] room_Prop_Names = { "C0" };
		
		RoomOptions ro = new RoomOptions(){maxPlayers=2, customRoomProperties=rm_Props, customRoomPropertiesForLobby=room_Prop_Names};
		
		// A null name lets the server assign one; the attempt counter grows so the next search
		// from here looks one level wider each way.
		PhotonNetwork.CreateRoom(null, ro, sqlLobby);

		num_Attempts_To_Join++;

	}

	void JoinSQLRoom()
	{

		// Random.Range with ints excludes 10, so the first timeout lands 6 to 14 seconds out and
		// clients that queued together time out at different moments.
		time_Since_Queued = Time.time + Random.Range(1, 10);

		if(num_Attempts_To_Join > mConstants.BIGGEST_POSSIBLE_SKILL_GAP){
			num_Attempts_To_Join = mConstants.BIGGEST_POSSIBLE_SKILL_GAP;
		}


		TypedLobby sqlLobby = new TypedLobby("LacrosseArenaLobby", LobbyType.SqlLobby);
		string sqlLobbyFilter;

		// The bounds are strict: level 10 with 1 attempt matches only C0 = 10, and with 3 attempts
		// it matches 8 through 12.
		sqlLobbyFilter = "C0 < " + ((mConstants.GetLevel() + num_Attempts_To_Join)) + " AND C0 > " + (mConstants.GetLevel() - num_Attempts_To_Join);
		
		// On failure, OnPhotonRandomJoinFailed creates this client's own room instead.
		PhotonNetwork.JoinRandomRoom(null, 0, MatchmakingMode.FillRoom, sqlLobby, sqlLobbyFilter);
	}


	public virtual void OnPhotonCreateRoomFailed()
	{
		// Only friend hosting reacts here; a failed ranked create leaves the state unchanged.
		if(networkState == update_State.hosting_Friend){
			mOnlineUI.instance.friend_Global_Text.text = "Room with name: " + _Game_Name + " already exists";
			Disconnect();
		}
	}

	public virtual void OnPhotonJoinRoomFailed()
	{
		if(networkState == update_State.joining_Friend){
			mOnlineUI.instance.friend_Global_Text.text = "No room found with name " + _Game_Name;
			Disconnect();
		}
	}

	public virtual void OnPhotonRandomJoinFailed()
	{

		if(PhotonNetwork.inRoom){
			Debug.Log("IN A ROOM!");
			return;
		}
		
		Debug.Log("OnPhotonRandomJoinFailed() was called by PUN. No random room available, so we create one. Calling: PhotonNetwork.CreateRoom(null, new RoomOptions() {maxPlayers = 4}, null);");
		CreateSQLRoom();


	}

	public void OnJoinedRoom ()
	{
		Debug.Log("OnJoinedRoom() called by PUN. Now this client is in a room. From here on, your game would be running. For reference, all callbacks are listed in enum: PhotonNetworkingMessage");


		string name = string.Empty;

		foreach(PhotonPlayer p in PhotonNetwork.otherPlayers){

			name += p.name + " " + ((int)p.customProperties["R"]) + " ";

		}

		Debug.Log("Currently players: " + name);

		if(networkState == update_State.hosting_Friend){
			
			mOnlineUI.instance.friend_Global_Text.text = "In room: " + _Game_Name;
			
		}else if(networkState == update_State.joining_Friend){
			
			mOnlineUI.instance.friend_Global_Text.text = "In room: " + _Game_Name;
		}

	}

	public virtual void OnJoinedLobby()
	{
		Debug.Log("OnJoinedLobby(). Use a GUI to show existing rooms available in PhotonNetwork.GetRoomList().");
	}

	/// <summary>
	/// Unity calls this after a scene load; it resumes the queue paused in TryJoinmatch and reports
	/// LOADED 1.
	/// </summary>
	void OnLevelWasLoaded(){
		PhotonNetwork.isMessageQueueRunning = true;

		ExitGames.Client.Photon.Hashtable playerProperties = new ExitGames.Client.Photon.Hashtable();
		playerProperties.Add("LOADED", 1);
		PhotonNetwork.player.SetCustomProperties(playerProperties);
	}

	/// <summary>
	/// Leaving a room ends the whole connection, except during the ranked retry: back on the master
	/// server, OnConnectedToMaster searches again with the widened window.
	/// </summary>
	public virtual void OnLeftRoom()
	{
		if(networkState != update_State.seeking_Player) Disconnect();
	}

	public void SeekRankedMatch(){
		instance.networkState = update_State.needs_Connection;
	}

	public void Disconnect(){
		instance.networkState = update_State.not_Connecting;

		ConnectingToServer = false;
		// The state is reset before leaving, so OnLeftRoom does not treat this leave as a ranked
		// retry.
		if (PhotonNetwork.room != null) PhotonNetwork.LeaveRoom();
		if (PhotonNetwork.connected || PhotonNetwork.connecting) PhotonNetwork.Disconnect();

	}

	public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
		// Scene index 0 is the menu, where the online panel closes; in any other scene an
		// unfinished match ends at the done menu.
		if(Application.loadedLevel == 0){
			mOnlineUI.instance.Close();
		}else{
			//if currently in a match
			if(mArenaStateManager.instance.GetState() != mArenaStateManager.InGameState.GAME_DONE && mArenaStateManager.instance.GetState() != mArenaStateManager.InGameState.GAME_AT_DONE_MENU){
		
				Debug.Log(mArenaStateManager.instance.GetState());
				MatchUIController.instance.Disconnect_Match();
				mArenaStateManager.instance.SetState(mArenaStateManager.InGameState.GAME_AT_DONE_MENU, false);

			}
		}
	}

	public void ConnectToFriend(string game_Name){

		networkState = mOnlineControl.update_State.joining_Friend;
		// The name is stored before connecting because OnConnectedToMaster and the failure
		// callbacks read it.
		_Game_Name = game_Name;

		Connect_To_Server();

		mOnlineUI.instance.friend_Global_Text.text = "Connecting to Server";

	}

	public void HostFriendGame(string game_Name){
		networkState = update_State.hosting_Friend;
		_Game_Name = game_Name;
		
		Connect_To_Server();

		mOnlineUI.instance.friend_Global_Text.text = "Connecting to Server";
	}

}
