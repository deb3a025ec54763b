/*
 * Drives the locker-room menu as a small state machine over Main, Team, Roster and Shop.
 * OpenLockerRoom shows the canvas, builds the 3D characters, enters Main and binds hold-swipe
 * input to camera rotation. In Main, holding A or D or a side swipe turns the locker-room camera,
 * clamped between 90 and 280 degrees of yaw. Each Make method switches the state and opens its
 * panel. CloseButtonClicked reads the current state to choose which panel to close, or leaves the
 * locker room from Main.
 */
using UnityEngine;

public class mLockerRoomUI : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so other scripts can reach the menu once it has awoken.
	/// </summary>
	public static mLockerRoomUI instance;
	public GameObject UI_Object;
	public GameObject mainDisplay;
	public GameObject teamDisplay;
	public mLockerRoomCharacterSlot slot1;
	public mLockerRoomCharacterSlot slot2;
	public mLockerRoomCharacterSlot slot3;
	public mLockerRoomCharacterSlot slot4;
	public mLockerRoomStatsPanel Stats_Panel;
	public mLockerRoomRosterPanel Roster_Panel;
	public Transform mCharacterSlot;
	public Canvas mLockerCanvas;

	/// <summary>
	/// Read by Update and CloseButtonClicked; only the Make methods change it.
	/// </summary>
	private LockerRoomState mState;
	public enum LockerRoomState
	{
		Main,
		Team,
		Roster,
		Shop
	}

	public LockerRoomState GetState()
	{
		return mState;
	}
	
	void Awake ()
	{
		instance = this;
	}
	
	/// <summary>
	/// Starts with everything hidden, so the menu shows nothing until OpenLockerRoom runs.
	/// </summary>
	void Start () 
	{
		mLockerCanvas.gameObject.SetActive(false);

		CloseRoster();
		CloseTeam();

		mMainMenuController.instance.LockerRoom3D.SetActive(false);
	}

	public void OpenLockerRoom()
	{
		mLockerCanvas.gameObject.SetActive(true);

		mainDisplay.SetActive(true);
		mLockerRoomAnimationController.instance.GenerateCharacters();
		mState = LockerRoomState.Main;

		// Binds the hold-swipe callbacks, so swipes turn the camera while in Main.
		FocusWindow();
	}

	public void FocusWindow()
	{
		// Clears earlier input first, so no callback from a previous screen keeps firing.
		SwipeScript.instance.ClearInput();

		SwipeScript.instance.mHoldLAction = RotateCameraLeft;
		SwipeScript.instance.mHoldRightAction = RotateCameraRight;
	}

	public void RotateCameraRight()
	{
		// Turns at 75 degrees per second whatever the frame rate; for example, at y 275 with a 0.1
		// s frame the result is 282.5, which is clamped to 280.
		float yVal = mMainMenuController.instance.LockerRoomCamera.transform.eulerAngles.y + (75 * Time.deltaTime);

		if (yVal > 280)
		{
			yVal = 280;
		}

		mMainMenuController.instance.LockerRoomCamera.transform.eulerAngles = new Vector3(
			mMainMenuController.instance.LockerRoomCamera.transform.eulerAngles.x,
			yVal,
			mMainMenuController.instance.LockerRoomCamera.transform.eulerAngles.z);
	}

	public void RotateCameraLeft()
	{
		// Mirror of RotateCameraRight: at y 95 with a 0.1 s frame, 95 - 7.5 = 87.5 is clamped up
		// to 90.
		float yVal = mMainMenuController.instance.LockerRoomCamera.transform.eulerAngles.y - (75 * Time.deltaTime);
		
		if (yVal < 90)
		{
			yVal = 90;
		}
		
		mMainMenuController.instance.LockerRoomCamera.transform.eulerAngles = new Vector3(
			mMainMenuController.instance.LockerRoomCamera.transform.eulerAngles.x,
			yVal,
			mMainMenuController.instance.LockerRoomCamera.transform.eulerAngles.z);
	}
	
	void Update () 
	{
		// Keyboard turning only works in Main; the Team, Roster and Shop states ignore A and D.
		switch (mState)
		{
		case LockerRoomState.Main:

		{
			float dir= 0;

			// Holding A and D together gives 0, so the camera stays still.
			if(Input.GetKey(KeyCode.A))
			{ dir -=1;}
			if(Input.GetKey(KeyCode.D))
			{ dir +=1;}

			if(dir!=0) { RotateCamera(dir); }
		}
			break;
		}
	}

	/// <summary>
	/// Only the sign of _dir matters: above zero turns right and zero or below turns left, with the
	/// same speed and 90 to 280 clamp as the swipe methods.
	/// </summary>
	void RotateCamera(float _dir)
	{
		if (_dir > 0)
		{
			float yVal = mMainMenuController.instance.LockerRoomCamera.transform.eulerAngles.y + (75 * Time.deltaTime);
			
			if (yVal > 280)
			{
				yVal = 280;
			}
			
			mMainMenuController.instance.LockerRoomCamera.transform.eulerAngles = new Vector3(
				mMainMenuController.instance.LockerRoomCamera.transform.eulerAngles.x,
				yVal,
				mMainMenuController.instance.LockerRoomCamera.transform.eulerAngles.z);
		}
		else
		{
			float yVal = mMainMenuController.instance.LockerRoomCamera.transform.eulerAngles.y - (75 * Time.deltaTime);
			
			if (yVal < 90)
			{
				yVal = 90;
			}
			
			mMainMenuController.instance.LockerRoomCamera.transform.eulerAngles = new Vector3(
				mMainMenuController.instance.LockerRoomCamera.transform.eulerAngles.x,
				yVal,
				mMainMenuController.instance.LockerRoomCamera.transform.eulerAngles.z);
		}
	}

	/// <summary>
	/// Fills the four slots from the active team, with the goalie always in slot4; a missing player
	/// empties its slot rather than leaving old data.
	/// </summary>
	public void RefreshPlayers()
	{
		mTeamData mTeam = mDataManager.instance.GetActiveTeam();
		
		if (mTeam.GetPlayer1() != null)
		{
			slot1.SetData(mTeam.GetPlayer1());
		}
		else
		{
			slot1.ClearSlot();
		}
		
		if (mTeam.GetPlayer2() != null)
		{
			slot2.SetData(mTeam.GetPlayer2());
		}
		else
		{
			slot2.ClearSlot();
		}
		
		if (mTeam.GetPlayer3() != null)
		{
			slot3.SetData(mTeam.GetPlayer3());
		}
		else
		{
			slot3.ClearSlot();
		}
		
		if (mTeam.GetGoalie() != null)
		{
			slot4.SetData(mTeam.GetGoalie());
		}
		else
		{
			slot4.ClearSlot();
		}
	}
	
	public void SelectPlayer(mLockerRoomCharacterSlot slot)
	{
		Stats_Panel.ChangeActiveSlot(slot);
	}
	
	public void CloseButtonClicked()
	{
		SwipeScript.instance.ClearInput();
		// Clears input first so a held swipe doesn't keep turning the camera after the screen
		// changes.
		switch (mState)
		{
		case LockerRoomState.Main:
			mMainMenuController.instance.CloseLockerRoomOpenMainMenu();
			break;
		case LockerRoomState.Roster:
			CloseRosterWithTransition();
			break;
		case LockerRoomState.Team:
			// In Team, the first press only closes an open equipment view; a second press fades
			// out the stats.
			if (Stats_Panel.isEquipOpen)
			{
				Stats_Panel.CloseEquipment();
			}
			else
			{
				CloseTeamWithFade();
			}
			break;
		case LockerRoomState.Shop:
			CloseShop();
			break;
		}
	}
	
	public void CloseLockerRoom()
	{
		mMainMenuController.instance.LockerRoom3D.SetActive(false);
		Stats_Panel.CloseStats();
		mLockerCanvas.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Refreshes the slots before opening stats so the panel starts on slot1's current player.
	/// </summary>
	void MakeTeam()
	{
		mState = LockerRoomState.Team;
		
		RefreshPlayers();
		
		mLockerRoomStatsPanel.instance.OpenStats();
		
		SelectPlayer(slot1);
	}
	
	void CloseTeam()
	{
		Stats_Panel.CloseStats();
		teamDisplay.SetActive(false);
	}
	
	void CloseTeamWithFade()
	{
		Stats_Panel.CloseStatsTransition();
	}
	
	void MakeRoster()
	{
		mState = LockerRoomState.Roster;
		
		RefreshPlayers();
		
		Roster_Panel.OpenRosterTransition();
	}
	
	void CloseRosterWithTransition()
	{
		Roster_Panel.CloseRosterTransition();
	}

	public void CloseTeamDisplay()
	{
		teamDisplay.SetActive(false);
	}

	public void OpenTeamDisplay()
	{
		teamDisplay.SetActive(true);
	}
	
	void CloseRoster()
	{
		teamDisplay.SetActive(false);
		Roster_Panel.Close();
	}
	
	void MakeShop()
	{
		mState = LockerRoomState.Shop;
		mShopController.instance.OpenShopTransition();
	}
	
	void CloseShop()
	{
		mShopController.instance.CloseShopTransition();
	}
	
	/// <summary>
	/// Public way back to Main; it rebinds the swipe callbacks that another screen may have
	/// replaced.
	/// </summary>
	public void MakeMain()
	{
		mainDisplay.SetActive(true);
		mState = LockerRoomState.Main;
		
		FocusWindow();
	}

	public void CloseMain()
	{
		mainDisplay.SetActive(false);
	}
	
	public void ClickTeam()
	{
		MakeTeam();
	}
	
	public void ClickRoster()
	{
		MakeRoster();
	}
	
	public void ClickShop()
	{
		MakeShop();
	}
}
