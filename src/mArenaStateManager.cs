/*
 * Runs the match flow as a state machine polled every frame. Awake starts in INIT_SCENE and turns
 * online mode on from a saved preference. Update moves to WAITING_ON_PLAYERS once the scene is set
 * up; online, this happens only on the master client after both peers report LOADED. It then moves
 * to KICK_OFF once both peers report Ready. SetState stores the new state and can mirror it to the
 * other peer through an RPC on the ball's view. A goal passes through PRE_GOAL into GOAL, which
 * waits four seconds and returns to KICK_OFF with the ball on a kick-off spot.
 */
using UnityEngine;
using System.Collections;

public class mArenaStateManager : MonoBehaviour {

	public enum InGameState
	{
		CAMERA_SHOW,
		PLAYING,
		TRAINING,
		TRAINING_FINISH,
		KICK_OFF, 
		PRE_GOAL, 
		GOAL,
		WAITING_ON_PLAYERS,
		INIT_SCENE,
		GAME_DONE,
		GAME_AT_DONE_MENU
	};

	private float timeToKickOff;
	private float timeToStartOnline;
	private float timeInitOnline;
	public bool isOnline = false;
	private float timeToChangeTimeMatch;
	public AudioClip finalSound;
	bool playedFinalSound = false;

	InGameState state;

	/// <summary>
	/// Static handle that other scripts use; Awake overwrites it, so the last instance to wake
	/// wins.
	/// </summary>
	public static mArenaStateManager instance = null;

	[HideInInspector]
	public int numConnected = 0;

	void Awake () 
	{	
		instance = this;
		// Online only when the stored string equals "Online" exactly; numConnected then counts the
		// local player.
		if(PlayerPrefs.GetString("KindCompetition") == "Online")
		{
			isOnline = true;
			numConnected++;
		}
		state = InGameState.INIT_SCENE;
	}

	public void SetState(InGameState nState, bool setOnNetwork)
	{
		state = nState;
		// When setOnNetwork is false, the state changes only locally and no RPC is sent.
		if(instance.isOnline && setOnNetwork)
		{
			mArenaController.instance.Ball.photonView.RPC("SetArenaOnlineState", PhotonTargets.Others,(int)nState);
		}

		// Entering kick-off with no input player yet hands local control to the player at index 2
		// of the caller's own team.
		if(state == InGameState.KICK_OFF && mArenaController.instance.Ball.inputPlayer == null)
		{
			if(mArenaController.instance.mTeamID == 0)
			{
				mArenaController.instance.Ball.SetNewInputPlayer(mArenaController.instance.playersLocal[2].gameObject);
			}
			else
			{
				mArenaController.instance.Ball.SetNewInputPlayer(mArenaController.instance.playersVisit[2].gameObject);
			}
			mArenaController.instance.SetControlsActive();
			MatchUIController.instance.SetUIInActive();
		}
	}

	public InGameState GetState()
	{
		return state;
	}

	void Update () 
	{
		switch(state)
		{
		case InGameState.WAITING_ON_PLAYERS:
			// Only the first entry of otherPlayers is checked, and both its "Ready" property and
			// the local one must be the int 1.
			if(isOnline && PhotonNetwork.otherPlayers.Length > 0 && (int)PhotonNetwork.otherPlayers[0].customProperties["Ready"] == 1 && (int)PhotonNetwork.player.customProperties["Ready"] == 1)
			{
				SetState(InGameState.KICK_OFF,false);
			}
			// Returning here keeps the if-chain below from running in the two pre-match states.
			return;
		case InGameState.INIT_SCENE:
			
			if(!isOnline)
			{
				mArenaController.instance.InitScene();
				SetState(InGameState.WAITING_ON_PLAYERS,false);
			}else if(PhotonNetwork.isMasterClient && PhotonNetwork.otherPlayers.Length > 0 && (int)PhotonNetwork.player.customProperties["LOADED"] == 1 && (int)PhotonNetwork.otherPlayers[0].customProperties["LOADED"] == 1)
			{
				mArenaController.instance.InitScene();
				mGameManager.instance.LoadArena();
				// Passes true so the other peer is moved to WAITING_ON_PLAYERS by the RPC.
				SetState(InGameState.WAITING_ON_PLAYERS,true);
			}
			return;
		}

		if(state == InGameState.TRAINING_FINISH)
		{ 
		}
		else if (state == InGameState.PLAYING)
		{
			Case_Playing();
		}
		else if (state == InGameState.PRE_GOAL)
		{
			Case_PreGoal();
		}
		else if (state == InGameState.GOAL)
		{
			Case_Goal();
		}
		else if (state == InGameState.KICK_OFF)
		{
			Case_Kickoff();
		}
		else if (state == InGameState.GAME_DONE)
		{	
			Case_Done();
		}
		else if (state == InGameState.GAME_AT_DONE_MENU)
		{	
			Case_Done_Menu();
		}
	}

	void Case_Playing()
	{
		if(mArenaController.instance.Ball.inputPlayer != null)
			mArenaController.instance.Ball.inputPlayer.GetComponent<mPlayerControl>().ArenaControl();
	}

	void Case_Done()
	{
		MatchUIController.instance.CompleteMatch();
		// Leaving GAME_DONE at once makes CompleteMatch run a single time.
		SetState(InGameState.GAME_AT_DONE_MENU, false);
	}

	void Case_Done_Menu()
	{
	}

	void Case_PreGoal()
	{
		// Starts the four-second countdown that Case_Goal consumes.
		timeToKickOff = 4.0f;
		SetState(InGameState.GOAL, false);
	}

	void Case_Goal()
	{
		// Counts down by frame time; at 60 frames per second that is about 240 frames before
		// kick-off.
		timeToKickOff -= Time.deltaTime;
		if(timeToKickOff < 0.0f)
		{
			timeToKickOff = 4.0f;
			// The ball is placed on ballPosLoc when scoredbylocal is true, otherwise on
			// ballPosVis.
			if(mArenaController.instance.scoredbylocal)
			{
				mArenaController.instance.Ball.transform.position = mArenaController.instance.ballPosLoc.position;
			}
			else
			{
				mArenaController.instance.Ball.transform.position = mArenaController.instance.ballPosVis.position;
			}
			mArenaInput.instance.RequestChangePlayer(true);
			SetState(InGameState.KICK_OFF, false);
		}
	}
	void Case_Kickoff()
	{
	}

	IEnumerator PlayFinalSound()
	{
		gameObject.GetComponent<AudioSource>().clip = finalSound;
		gameObject.GetComponent<AudioSource>().loop = true;
		gameObject.GetComponent<AudioSource>().Play();
			
		yield return new WaitForSeconds(10.0f);
	}

	IEnumerator LoadScene(string _name)
	{
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel(_name);
	}
}
