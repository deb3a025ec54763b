/*
 * Runs the online menu: a main ranked panel showing the player's level, XP and team, and a friends
 * panel for naming private rooms. Buttons forward to mOnlineControl. Starting a ranked search,
 * leaving the friends panel and closing the menu each call Disconnect there first.
 */
using UnityEngine;
using UnityEngine.UI;

public class mOnlineUI : MonoBehaviour
{
	public static mOnlineUI instance;

	public GameObject Main_Panel;
	public GameObject friends_Panel;
	public Text ranked_Text;
	public Text name_Text;
	public Text Global_Text;
	public Text friend_Global_Text;
	public Image level_Slider;

	public Image portrait_1;
	public Image portrait_2;
	public Image portrait_3;
	public Image portrait_4;

	public Text portrait_1_Text;
	public Text portrait_2_Text;
	public Text portrait_3_Text;
	public Text portrait_4_Text;

	private bool isFreindsShowing = false;

	public InputField iField;

	void Awake()
	{
		instance = this;
		Close();
	}

	void Update ()
	{
	}

	public void OnClickRankedFindMatch(){
		// Disconnecting first resets the state, so needs_Connection starts a fresh connection on
		// mOnlineControl's next Update.
		mOnlineControl.instance.Disconnect();
		Global_Text.gameObject.SetActive(true);
		mOnlineControl.instance.SeekRankedMatch();
	}

	public void Open(){
		OpenMainConnectionPanel();
	}

	public void OnClickExit(){
		Close();
	}

	void OpenMainConnectionPanel(){
		Main_Panel.SetActive(true);

		Global_Text.text = "SELECT RANKED OR PRIVATE BELOW";

		ranked_Text.text = "Level\n" + mConstants.GetLevel().ToString();

		name_Text.text = mConstants.GetPlayerName();

		// Share of XP toward the next level, so 150 of 300 fills half the bar; the float casts
		// make this a fractional division.
		level_Slider.fillAmount = (float) mConstants.getXP() / (float) mConstants.Get_Required_XP(mConstants.GetLevel());

		// Portraits and names follow the active team's order, with the goalie last.
		portrait_1.sprite = mPlayerConstantData.instance.GetPortrait(mDataManager.instance.GetActiveTeam().GetPlayer1().GetPlayerID());
		portrait_2.sprite = mPlayerConstantData.instance.GetPortrait(mDataManager.instance.GetActiveTeam().GetPlayer2().GetPlayerID());
		portrait_3.sprite = mPlayerConstantData.instance.GetPortrait(mDataManager.instance.GetActiveTeam().GetPlayer3().GetPlayerID());
		portrait_4.sprite = mPlayerConstantData.instance.GetPortrait(mDataManager.instance.GetActiveTeam().GetGoalie().GetPlayerID());

		portrait_1_Text.text = mDataManager.instance.GetActiveTeam().GetPlayer1().GetName();
		portrait_2_Text.text = mDataManager.instance.GetActiveTeam().GetPlayer2().GetName();
		portrait_3_Text.text = mDataManager.instance.GetActiveTeam().GetPlayer3().GetName();
		portrait_4_Text.text = mDataManager.instance.GetActiveTeam().GetGoalie().GetName();


	}

	/// <summary>
	/// Also called from Awake, so the panels start hidden and any open connection, or search still
	/// connecting, is dropped.
	/// </summary>
	public void Close(){
		Main_Panel.SetActive(false);
		friends_Panel.SetActive(false);
		if(PhotonNetwork.connected || mOnlineControl.instance.networkState != mOnlineControl.update_State.not_Connecting){
			mOnlineControl.instance.Disconnect();
		}
	}

	void Start ()
	{
	
	}

	public void ClickFreindsButton(){
		isFreindsShowing = true;
		Main_Panel.SetActive(false);
		friends_Panel.SetActive(true);
	}

	public void ClickCreate(){
		// An empty name stops here with a message, and no connection is made.
		if(iField.text == string.Empty){
			friend_Global_Text.text = "You must enter a name for your room";
			return;
		}
		
		// Names are uppercased on both create and join, so the same room is found whatever case
		// each player typed.
		mOnlineControl.instance.HostFriendGame(iField.text.ToUpper());
	}

	public void ClickJoin(){
		if(iField.text == string.Empty){
			friend_Global_Text.text = "You must enter a name for your room";
			return;
		}
		
		mOnlineControl.instance.ConnectToFriend(iField.text.ToUpper());
	}

	public void BackFromFreinds(){
		// Leaving the friends panel drops any named room or connection still in progress.
		mOnlineControl.instance.Disconnect();
		isFreindsShowing = false;
		Main_Panel.SetActive(true);
		friends_Panel.SetActive(false);
	}
}
