/*
 * Sets up and runs one arena match between two four-player teams and a ball. Awake shows the
 * chosen field, reads the difficulty and, on an online non-master client, marks the room as
 * started. InitScene then picks the team tags and creates the ball before calling LoadTeams, which
 * builds both squads through GenerateTeams. On the online master, LoadTeams also numbers the
 * players 0 to 7 and sends their data to the other clients by RPC, and then it sets up avoidance
 * zones, the AI manager and stamina. Score_Goal later pushes the ball toward the net, updates the
 * score and advances the arena state machine, and other scripts reach all of this through the
 * static instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mArenaController : Photon.MonoBehaviour {
	public bool isEditor = false;

	public LayerMask defaultLayer;

	/// <summary>
	/// Spawn markers for each team's three field players and goalie. BuildTeam uses their
	/// positions, and GenerateTeams copies their rotations onto the spawned players.
	/// </summary>
	public Transform ball_Pos, localPosition1, localPosition2, localPosition3, localGoalie;
	public Transform visitorPosition1, visitorPosition2, visitorPosition3, visitorGoalie;
	public Transform ballPosCenter,ballPosVis,ballPosLoc;

	/// <summary>
	/// Player Variables
	/// </summary>
	public static mArenaController instance;
	/// <summary>
	/// Filled by GenerateTeams: indices 0 to 2 are field players and index 3 is given the GOALIE
	/// AI.
	/// </summary>
	public mPlayerControl[] playersLocal, playersVisit;
	public Material localTeam, visitTeam;

	/// <summary>
	/// After a goal with team ID 0 or 1, Score_Goal leaves exactly one of these true, naming the
	/// side whose score went up.
	/// </summary>
	[HideInInspector] public bool scoredbylocal;
	[HideInInspector] public bool scoredbyvisiting;

	//Used as general access for retrieving Players, for Players to locate themselves
	public List<GameObject> players;

	//used as general access for retrieving Opponents, for Players to locate themselves
	public List<GameObject> oponents;

	private GameObject goalkeeper;
	private GameObject GoalKeeper_Opponent;

	//Used to retrieve for Game logic
	public GameObject lastTouched;

	/// <summary>
	/// Score_Goal sets this to 0 just before it switches to PRE_GOAL.
	/// </summary>
	public float timeToChangeState = 0;
	public Ball Ball;

	public Transform center;

	private string whoLastTouched;

	/// <summary>
	/// Player Tags
	/// </summary>
	[HideInInspector] public string playerTag = "PlayerTeam1";
	[HideInInspector] public string oponentTag = "OponentTeam";

	private float timeToKickOff = 4f;
	public GameObject areaCorner, goalKeeper, lastCandidate;

	public int score_local, score_visiting;
	public Transform target_oponent_goal;

	public ScorerTimeHUD scorerTime;

	/// <summary>
	/// InitScene resets this to 0.
	/// </summary>
	public int bFirstHalf = 0;


	/// <summary>
	/// Used to retrieve Player Controllers during online gameplay
	/// </summary>
	Dictionary<int, mPlayerControl> onlinePlayerLib = new Dictionary<int, mPlayerControl>();

	public enum eKindCompetition
	{
		FRIENDLY = 0,
		ONLINE
	};

	public enum LevelOfDifficulty
	{
		EASY = 0, 
		MEDIUM,
		HARD
	};

	public eKindCompetition kindCompetition;

	private readonly Color[] colorsTeamLocal = new Color[8];
	private readonly Color[] colorsTeamVisit = new Color[8];

	public BoxCollider VisitGoalZone, LocalGoalZone;

	public LevelOfDifficulty difficulty = LevelOfDifficulty.MEDIUM;

	private float timeToChangeTimeMatch
	{
		get; set;
	}

	public Color friendlyColor, 
	enemyColor,
	passAvailableColor, 
	ballOwnerColor;

	/// <summary>
	/// The team whose field players RequestChangePlayer in mArenaInput chooses from.
	/// GetPlayersOnTeam treats 0 as the local side and any other value as the visitors.
	/// </summary>
	public int mTeamID = 0;

	public SphereCollider LocalGoalAvoidance, VisitorGoalAvoidance;

	/// <summary>
	/// InitAvoidanceTargets appends the six field-player zones and the two goal spheres to this
	/// list.
	/// </summary>
	public List<SphereCollider> avoidanceObjects = new List<SphereCollider>();

	public BoxCollider Vis_Goalie_Area, Local_Goalie_Area;

	public GameObject Homefield_Obj, Snowyfield_Obj, Spookyfield_Obj, Fantasyfield_Obj, Spacyfield_Obj;
	public GameObject Control_Obj;
	public Joystick_Script joystick;

	public AudioClip [] _Score_Sounds;

	public Vector3[] onlinePostionPlayers;
	public Player.TypePlayer[] onlineTypePlayers = {Player.TypePlayer.ATTACKER,Player.TypePlayer.DEFENDER,Player.TypePlayer.MIDDLER,Player.TypePlayer.MIDDLER };
	public string[] onlineNumbers = {"2", "3","4","9" };

	//used to add online players entering the game to a lib
	public void SetOnlinePlayerLib(int i, mPlayerControl player)
	{
		// Dictionary.Add throws if the key is already present, so each online ID can be registered
		// only once. On the master, LoadTeams already adds keys 0 to 7 itself.
		onlinePlayerLib.Add(i, player);
	}

	public mPlayerControl GetOnlinePlayer(int i)
	{
		// The indexer throws KeyNotFoundException for an ID that was never registered.
		return onlinePlayerLib[i];
	}

	private void Awake()
	{
		instance = this;
				
		// All five field variants are hidden first, and then only the one matching Level_ID is
		// shown. A Level_ID not handled by the switch leaves every variant hidden.
		Homefield_Obj.SetActive(false);
		Spookyfield_Obj.SetActive(false);
		Fantasyfield_Obj.SetActive(false);
		Spacyfield_Obj.SetActive(false);
		Snowyfield_Obj.SetActive(false);

		switch (mDataManager.instance.Level_ID)
		{
			case Level_Types.Homefield:
				Homefield_Obj.SetActive(true);
				break;
			case Level_Types.Snowy:
				Snowyfield_Obj.SetActive(true);
				break;
			case Level_Types.Spacey:
				Spacyfield_Obj.SetActive(true);
				break;
			case Level_Types.Fantasy:
				Fantasyfield_Obj.SetActive(true);
				break;
			case Level_Types.Spooky:
				Spookyfield_Obj.SetActive(true);
				break;
		}

		//target fps
		Application.targetFrameRate = 50;

		//we exit from an online match if Photon is not connected
		if(!PhotonNetwork.connected && kindCompetition == eKindCompetition.ONLINE)
		{
			Application.LoadLevel( "MainMenu" );
		}

		// On the first run "Medium" is stored, so the read below always finds a saved value.
		if(!PlayerPrefs.HasKey("LevelOfDifficulty"))
		{
			PlayerPrefs.SetString("LevelOfDifficulty", "Medium");
		}

		string lvString = PlayerPrefs.GetString("LevelOfDifficulty");

		// A stored string other than these three leaves difficulty unchanged, which is MEDIUM from
		// the field initializer unless the inspector set something else.
		if (lvString == "Easy")
		{
			difficulty = LevelOfDifficulty.EASY;
		}
		else if (lvString == "Medium")
		{
			difficulty = LevelOfDifficulty.MEDIUM;
		}
		else if (lvString == "Hard")
		{
			difficulty = LevelOfDifficulty.HARD;
		}

		string localString = PlayerPrefs.GetString("Local");
		string visitString = PlayerPrefs.GetString("Visit");

		if (localString == string.Empty && visitString == string.Empty)
		{

		}

		timeToChangeTimeMatch = 1f;

		if ( PlayerPrefs.GetString("KindCompetition") == "Online")
		{
			// Only a non-master client in an online competition writes the room's custom property
			// "Start" with the value 1.
			if(!PhotonNetwork.isMasterClient)
			{
				var props = new ExitGames.Client.Photon.Hashtable();
				props.Add("Start", 1);
					
				PhotonNetwork.room.SetCustomProperties(props);
			}
		}
	}

	private void GenerateTeams()
	{			
		// BuildTeam receives the four spawn positions in order, goalie marker last. The code below
		// treats element 3 as the goalie when it sets up the AI and the goalkeeper references.
		playersLocal = mDataManager.instance.GetActiveTeam().BuildTeam(localPosition1.position, localPosition2.position, localPosition3.position, localGoalie.position);

		playersLocal[0].transform.eulerAngles = localPosition1.eulerAngles;
		playersLocal[1].transform.eulerAngles = localPosition2.eulerAngles;
		playersLocal[2].transform.eulerAngles = localPosition3.eulerAngles;
		playersLocal[3].transform.eulerAngles = localGoalie.eulerAngles;

		// These writes use the list indexer, so players (and oponents below) must already hold at
		// least four entries, or List throws ArgumentOutOfRangeException.
		players[0] = playersLocal[0].gameObject;
		players[1] = playersLocal[1].gameObject;
		players[2] = playersLocal[2].gameObject;
		players[3] = playersLocal[3].gameObject;

		goalkeeper = players[3];

		playersLocal[0].stateManager.SetAI(mPlayerControl.Player_Type.STANDARD);
		playersLocal[1].stateManager.SetAI(mPlayerControl.Player_Type.STANDARD);
		playersLocal[2].stateManager.SetAI(mPlayerControl.Player_Type.STANDARD);
		playersLocal[3].stateManager.SetAI(mPlayerControl.Player_Type.GOALIE);

		playersLocal[0].playerEquipment.AddStick();
		playersLocal[1].playerEquipment.AddStick();
		playersLocal[2].playerEquipment.AddStick();
		playersLocal[3].playerEquipment.AddStick();

		playersLocal[0].tag = "PlayerTeam1";
		playersLocal[1].tag = "PlayerTeam1";
		playersLocal[2].tag = "PlayerTeam1";
		playersLocal[3].tag = "PlayerTeam1";

		//oponent has inverted orientation

		playersVisit = mDataManager.instance.GetOpposingTeam().BuildTeam(visitorPosition1.position, visitorPosition2.position, visitorPosition3.position, visitorGoalie.position);

		playersVisit[0].transform.eulerAngles = visitorPosition1.eulerAngles;
		playersVisit[1].transform.eulerAngles = visitorPosition2.eulerAngles;
		playersVisit[2].transform.eulerAngles = visitorPosition3.eulerAngles;
		playersVisit[3].transform.eulerAngles = visitorGoalie.eulerAngles;

		oponents[0] = playersVisit[0].gameObject;
		oponents[1] = playersVisit[1].gameObject;
		oponents[2] = playersVisit[2].gameObject;
		oponents[3] = playersVisit[3].gameObject;

		GoalKeeper_Opponent = playersVisit[3].gameObject;

		playersVisit[0].tag = "OponentTeam";
		playersVisit[1].tag = "OponentTeam";
		playersVisit[2].tag = "OponentTeam";
		playersVisit[3].tag = "OponentTeam";

		// Only the visitors get a teamID here (1). The local players keep whatever teamID they
		// already had.
		playersVisit[0].teamID = 1;
		playersVisit[1].teamID = 1;
		playersVisit[2].teamID = 1;
		playersVisit[3].teamID = 1;

		playersVisit[0].playerEquipment.AddStick();
		playersVisit[1].playerEquipment.AddStick();
		playersVisit[2].playerEquipment.AddStick();
		playersVisit[3].playerEquipment.AddStick();

		playersVisit[0].stateManager.SetAI(mPlayerControl.Player_Type.STANDARD);
		playersVisit[1].stateManager.SetAI(mPlayerControl.Player_Type.STANDARD);
		playersVisit[2].stateManager.SetAI(mPlayerControl.Player_Type.STANDARD);
		playersVisit[3].stateManager.SetAI(mPlayerControl.Player_Type.GOALIE);

		playersLocal[0].SetTargetColor(friendlyColor);
		playersLocal[1].SetTargetColor(friendlyColor);
		playersLocal[2].SetTargetColor(friendlyColor);
		playersLocal[3].SetTargetColor(friendlyColor);

		playersVisit[0].SetTargetColor(enemyColor);
		playersVisit[1].SetTargetColor(enemyColor);
		playersVisit[2].SetTargetColor(enemyColor);
		playersVisit[3].SetTargetColor(enemyColor);

		// Only the four local players are registered with the targeting UI.
		mTargetingUI.instance.SetTargets(playersLocal[0], playersLocal[1], playersLocal[2], playersLocal[3]);

		//in an offline training challenge the opposing field players are hidden
		if(!(mArenaStateManager.instance.isOnline) && mDataManager.instance.active_Challenge_Data != null && mDataManager.instance.active_Challenge_Data.isTraining)
		{
			// The visiting goalie at index 3 stays active, so a training challenge is played
			// against the keeper alone, and the tips panel is opened.
			playersVisit[0].gameObject.SetActive(false);
			playersVisit[1].gameObject.SetActive(false);
			playersVisit[2].gameObject.SetActive(false);
			MatchUIController.instance.ClickTipsButton();
		}

		playersLocal[0].playerHud.SetColor(playersLocal[0].playerHud.Local_Color);
		playersLocal[1].playerHud.SetColor(playersLocal[1].playerHud.Local_Color);
		playersLocal[2].playerHud.SetColor(playersLocal[2].playerHud.Local_Color);
		playersLocal[3].playerHud.SetColor(playersLocal[3].playerHud.Local_Color);

		playersVisit[0].playerHud.SetColor(playersVisit[0].playerHud.Visitor_Color);
		playersVisit[1].playerHud.SetColor(playersVisit[1].playerHud.Visitor_Color);
		playersVisit[2].playerHud.SetColor(playersVisit[2].playerHud.Visitor_Color);
		playersVisit[3].playerHud.SetColor(playersVisit[3].playerHud.Visitor_Color);
	}

	//used to call the generate teams, set the online sync and set the stamina.
	private void LoadTeams()
	{		
		// GenerateTeams must run first, because every step below reads playersLocal and
		// playersVisit.
		GenerateTeams();

		if (mArenaStateManager.instance.isOnline && PhotonNetwork.isMasterClient)
		{
			// Online IDs are 0 to 3 for locals and 4 to 7 for visitors. The same numbers are used
			// as keys in onlinePlayerLib and sent as the first argument of SetPlayerOnClients.
			playersLocal[0].onlinePlayerID = 0;
			playersLocal[1].onlinePlayerID = 1;
			playersLocal[2].onlinePlayerID = 2;
			playersLocal[3].onlinePlayerID = 3;

			// Sent once to every other client for each visiting player.
			playersVisit[0].photonView.RPC("SetOwnership", PhotonTargets.Others);
			playersVisit[1].photonView.RPC("SetOwnership", PhotonTargets.Others);
			playersVisit[2].photonView.RPC("SetOwnership", PhotonTargets.Others);
			playersVisit[3].photonView.RPC("SetOwnership", PhotonTargets.Others);

			playersVisit[0].onlinePlayerID = 4;
			playersVisit[1].onlinePlayerID = 5;
			playersVisit[2].onlinePlayerID = 6;
			playersVisit[3].onlinePlayerID = 7;

			onlinePlayerLib.Add(0, playersLocal[0]);
			onlinePlayerLib.Add(1, playersLocal[1]);
			onlinePlayerLib.Add(2, playersLocal[2]);
			onlinePlayerLib.Add(3, playersLocal[3]);

			onlinePlayerLib.Add(4, playersVisit[0]);
			onlinePlayerLib.Add(5, playersVisit[1]);
			onlinePlayerLib.Add(6, playersVisit[2]);
			onlinePlayerLib.Add(7, playersVisit[3]);

			// Each payload carries the online ID, the player ID, and the mID of the stick, jersey
			// and shoes.
			playersLocal[0].photonView.RPC("SetPlayerOnClients", PhotonTargets.Others
				, new object[]{0, playersLocal[0].m_Data.GetPlayerID(), playersLocal[0].m_Data.GetStick().mID, playersLocal[0].m_Data.GetJersey().mID, playersLocal[0].m_Data.GetShoes().mID});
			playersLocal[1].photonView.RPC("SetPlayerOnClients", PhotonTargets.Others
				, new object[]{1, playersLocal[1].m_Data.GetPlayerID(), playersLocal[1].m_Data.GetStick().mID, playersLocal[1].m_Data.GetJersey().mID, playersLocal[1].m_Data.GetShoes().mID});
			playersLocal[2].photonView.RPC("SetPlayerOnClients", PhotonTargets.Others
				, new object[]{2, playersLocal[2].m_Data.GetPlayerID(), playersLocal[2].m_Data.GetStick().mID, playersLocal[2].m_Data.GetJersey().mID, playersLocal[2].m_Data.GetShoes().mID});
			playersLocal[3].photonView.RPC("SetPlayerOnClients", PhotonTargets.Others
				, new object[]{3, playersLocal[3].m_Data.GetPlayerID(), playersLocal[3].m_Data.GetStick().mID, playersLocal[3].m_Data.GetJersey().mID, playersLocal[3].m_Data.GetShoes().mID});

			playersVisit[0].photonView.RPC("SetPlayerOnClients", PhotonTargets.Others
				, new object[]{4, playersVisit[0].m_Data.GetPlayerID(), playersVisit[0].m_Data.GetStick().mID, playersVisit[0].m_Data.GetJersey().mID, playersVisit[0].m_Data.GetShoes().mID});
			playersVisit[1].photonView.RPC("SetPlayerOnClients", PhotonTargets.Others
				, new object[]{5, playersVisit[1].m_Data.GetPlayerID(), playersVisit[1].m_Data.GetStick().mID, playersVisit[1].m_Data.GetJersey().mID, playersVisit[1].m_Data.GetShoes().mID});
			playersVisit[2].photonView.RPC("SetPlayerOnClients", PhotonTargets.Others
				, new object[]{6, playersVisit[2].m_Data.GetPlayerID(), playersVisit[2].m_Data.GetStick().mID, playersVisit[2].m_Data.GetJersey().mID, playersVisit[2].m_Data.GetShoes().mID});
			playersVisit[3].photonView.RPC("SetPlayerOnClients", PhotonTargets.Others
				, new object[]{7, playersVisit[3].m_Data.GetPlayerID(), playersVisit[3].m_Data.GetStick().mID, playersVisit[3].m_Data.GetJersey().mID, playersVisit[3].m_Data.GetShoes().mID});

			// These Ball RPCs work only because InitScene creates the Ball before calling
			// LoadTeams.
			Ball.photonView.RPC("Init_AI", PhotonTargets.Others);

			playersLocal[0].photonView.RPC("SetAIOnClients", PhotonTargets.Others, (int)playersLocal[0]._type);
			playersLocal[1].photonView.RPC("SetAIOnClients", PhotonTargets.Others, (int)playersLocal[1]._type);
			playersLocal[2].photonView.RPC("SetAIOnClients", PhotonTargets.Others, (int)playersLocal[2]._type);
			playersLocal[3].photonView.RPC("SetAIOnClients", PhotonTargets.Others, (int)playersLocal[3]._type);

			playersVisit[0].photonView.RPC("SetAIOnClients", PhotonTargets.Others, (int)playersVisit[0]._type);
			playersVisit[1].photonView.RPC("SetAIOnClients", PhotonTargets.Others, (int)playersVisit[1]._type);
			playersVisit[2].photonView.RPC("SetAIOnClients", PhotonTargets.Others, (int)playersVisit[2]._type);
			playersVisit[3].photonView.RPC("SetAIOnClients", PhotonTargets.Others, (int)playersVisit[3]._type);

			Ball.SetOpponentPlayer(playersVisit[2]);

			Ball.photonView.RPC("Transition_Fade", PhotonTargets.Others);

		}
		
		// This runs both offline and online. Because InitAvoidanceTargets only appends, each
		// LoadTeams call adds another eight entries.
		InitAvoidanceTargets();
		mAIManager.instance.Init();

		// Stamina is topped off for all eight players, goalies included.
		playersLocal[0].m_Data.m_Stats.TopOffStamina();
		playersLocal[1].m_Data.m_Stats.TopOffStamina();
		playersLocal[2].m_Data.m_Stats.TopOffStamina();
		playersLocal[3].m_Data.m_Stats.TopOffStamina();

		playersVisit[0].m_Data.m_Stats.TopOffStamina();
		playersVisit[1].m_Data.m_Stats.TopOffStamina();
		playersVisit[2].m_Data.m_Stats.TopOffStamina();
		playersVisit[3].m_Data.m_Stats.TopOffStamina();
	}

	private void Nothing(){}

	public void InitAvoidanceTargets()
	{
		// Goalies at index 3 are left out, so the list gains the three field-player zones of each
		// team plus both goal spheres.
		avoidanceObjects.Add(playersLocal[0].avoidanceZone);
		avoidanceObjects.Add(playersLocal[1].avoidanceZone);
		avoidanceObjects.Add(playersLocal[2].avoidanceZone);

		avoidanceObjects.Add(playersVisit[0].avoidanceZone);
		avoidanceObjects.Add(playersVisit[1].avoidanceZone);
		avoidanceObjects.Add(playersVisit[2].avoidanceZone);

		avoidanceObjects.Add(LocalGoalAvoidance);
		avoidanceObjects.Add(VisitorGoalAvoidance);
	}

	public void InitScene()
	{		
		// On a non-master online client, playerTag and oponentTag are swapped, so that client's
		// playerTag becomes "OponentTeam".
		if (mArenaStateManager.instance.isOnline && !PhotonNetwork.isMasterClient)
		{
			playerTag = "OponentTeam";
			oponentTag = "PlayerTeam1";
		}

		// These goalkeepers are found by tag, but GenerateTeams later overwrites both references
		// with the index-3 players it builds.
		goalkeeper = GameObject.FindGameObjectWithTag("GoalKeeper");
		GoalKeeper_Opponent = GameObject.FindGameObjectWithTag("GoalKeeper_Opponent");

		// Only the online master spawns a networked ball with PhotonNetwork.Instantiate and
		// announces it with Set_Ball. Every other case, including an online non-master client,
		// instantiates the Ball resource locally.
		if (mArenaStateManager.instance.isOnline && PhotonNetwork.isMasterClient)
		{
			if(PhotonNetwork.isMasterClient)
			{
				GameObject ball = PhotonNetwork.Instantiate("Ball",ball_Pos.position,Quaternion.identity,0);
				Ball = ball.GetComponent<Ball>();

				Ball.photonView.RPC("Set_Ball", PhotonTargets.Others);
			}
		}
		else
		{
			Ball = (Instantiate(Resources.Load("Ball"), ball_Pos.position, Quaternion.identity) as GameObject).GetComponent<Ball>();
		}

		//create the cpu's team and player team
		LoadTeams();

		//offline: disable the network components
		if(!mArenaStateManager.instance.isOnline)
		{
			// Offline, the photon view and network sync components are disabled on every player in
			// both lists and on the ball.
			for(int i = 0; i < players.Count; i++)
			{
				players[i].GetComponent<mPlayerControl>().photonView.enabled = false;
				players[i].GetComponent<mPlayerControl>().networkCharacter.enabled = false;
			}

			for(int i = 0; i < oponents.Count; i++)
			{
				oponents[i].GetComponent<mPlayerControl>().photonView.enabled = false;
				oponents[i].GetComponent<mPlayerControl>().networkCharacter.enabled = false;
			}

			Ball.photonView.enabled = false;
			Ball.networkPhysics.enabled = false;
		}

		if (mArenaStateManager.instance.isOnline )
		{
			PlayerPrefs.SetString("Local", "Player_1");
			PlayerPrefs.SetString("Visit", "Player_2");
		}

		string kind_compet = PlayerPrefs.GetString("KindCompetition");
		// "Friendly" also stores NeverPlayed = "Yes". The online check below runs afterwards, so
		// ONLINE wins whenever the arena is online.
		if (kind_compet == "Friendly")
		{
			kindCompetition = eKindCompetition.FRIENDLY;
			PlayerPrefs.SetString("NeverPlayed", "Yes");
		}

		if(mArenaStateManager.instance.isOnline)
		{
			kindCompetition = eKindCompetition.ONLINE;
		}

		bFirstHalf = 0;
	}

	private void Update()
	{
	}

	public List<mPlayerControl> GetPlayersOnTeam(int teamID)
	{		
		// Returns a new list on each call with only the three field players (indices 0 to 2). Team
		// 0 gives the locals and any other ID gives the visitors.
		List<mPlayerControl> players = new List<mPlayerControl>();

		//locals
		if(teamID == 0)
		{
			players.Add(playersLocal[0]);
			players.Add(playersLocal[1]);
			players.Add(playersLocal[2]);
		}
		//visitors
		else
		{
			players.Add(playersVisit[0]);
			players.Add(playersVisit[1]);
			players.Add(playersVisit[2]);
		}

		return players;
	}

	public void SetControlsActive()
	{
		Control_Obj.SetActive(true);
	}

	public void SetControlsInactive()
	{
		Control_Obj.SetActive(false);
	}

	/// <summary>
	/// Global Goal Method
	/// </summary>
	/// <param name="teamID"></param>
	public void Score_Goal( int teamID, bool isMyCall )
	{
		// The ball is set free before the goal impulse is applied.
		mBallStateManager.instance.SetState(mBallStateManager.Ball_State.Free, false);

		Vector3 a;

		//team who recieved the call was the visiting team. set a to self goal
		if (teamID == 1 )
		{
			// The aim point is 2 units along -x from the visitor goal zone for team 1. Other IDs
			// use +2 from the local goal zone.
			a = instance.VisitGoalZone.transform.position;
			a -= new Vector3(2, 0, 0);
		}
		else
		{
			a = instance.LocalGoalZone.transform.position;
			a += new Vector3(2, 0, 0);
		}

		//set the vector for force of goal
		a = a - Ball.transform.position;
		// Example: an offset of (3,4,0) normalizes to (0.6,0.8,0), becomes (6,8,0) at length 10,
		// and after x is doubled and y multiplied by 1.5 ends as (12,12,0).
		Vector3 b = a.normalized * 10f;

		b = new Vector3(b.x * 2, b.y * 1.5f, b.z);

		Debug.Log("goal");
		Ball.SetVelocity(b, false);

		// Only when isMyCall is true is the goal sent to the other clients. A call with isMyCall
		// false skips both RPCs.
		if (isMyCall && mArenaStateManager.instance.isOnline)
		{
			Ball.photonView.RPC("Network_Goal", PhotonTargets.Others, teamID);

			instance.Ball.photonView.RPC("SetGoalCorrection", PhotonTargets.Others, teamID);
		}

		//visiting team scored
		if (teamID == 0)
		{
			// Team ID 0 raises score_visiting and 1 raises score_local. Any other value changes no
			// score but still plays the sound and enters PRE_GOAL.
			instance.score_visiting++;
			instance.scoredbylocal = false;
			instance.scoredbyvisiting = true;

			// Reaching NUM_GOALS_TO_WIN sets GAME_DONE and returns at once, skipping the sound,
			// PRE_GOAL and the score animation.
			if(score_visiting >= mConstants.NUM_GOALS_TO_WIN)
			{
				mArenaStateManager.instance.SetState(mArenaStateManager.InGameState.GAME_DONE, false);
				return;
			}
		}
		else if (teamID == 1)
		{
			instance.score_local++;
			instance.scoredbylocal = true;
			instance.scoredbyvisiting = false;

			if (score_local >= mConstants.NUM_GOALS_TO_WIN)
			{
				mArenaStateManager.instance.SetState(mArenaStateManager.InGameState.GAME_DONE, false);
				return;
			}
		}

		//play sound
		this.gameObject.GetComponent<AudioSource>().pitch = 1;
		// The int overload of Random.Range excludes its maximum, so the index stays between 0 and
		// Length - 1.
		this.gameObject.GetComponent<AudioSource>().PlayOneShot(_Score_Sounds[Random.Range(0, _Score_Sounds.Length)]);

		instance.timeToChangeState = 0;
		mArenaStateManager.instance.SetState(mArenaStateManager.InGameState.PRE_GOAL, false);

		ScoreHUD.instance.SetScoreAnimation();
	}
}
