/*
 * Drives the campaign menu's two panels: a level list of five fixed slots and a challenge list of
 * up to four slots for the chosen level. Open resets the selection and fills the level list from
 * mCampeignData, using mConstants.isIDUnlocked to decide which levels, challenges and card images
 * are revealed. ClickLevel switches to the challenge panel, stores the level in mDataManager and
 * selects a challenge through ClickChallenge. ClickChallenge also fills the reward, enemy and
 * player portraits. StartButtonClicked turns the selected challenge into an opposing team and
 * hands off to mGameManager, while mState decides where the Back button leads.
 */
using UnityEngine;
using UnityEngine.UI;

public class mCampeignUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other menus can reach this component.
    /// </summary>
    public static mCampeignUI instance;
    public GameObject container;

    public enum CampeignMenuState
    {
        Main,
        Challenge
    };

    public GameObject level_Panel;
    public GameObject challenge_Panel;

    // level buttons
    public Text level_1_Name;
    public Text level_1_Challenge_Text;

    public Text level_2_Name;
    public Text level_2_Challenge_Text;

    public Text level_3_Name;
    public Text level_3_Challenge_Text;

    public Text level_4_Name;
    public Text level_4_Challenge_Text;

    public Text level_5_Name;
    public Text level_5_Challenge_Text;

    // challenge buttons
    public Text challenge_1_Name;
    public Text challenge_2_Name;
    public Text challenge_3_Name;
    public Text challenge_4_Name;

    public Image challenge_1_Background;
    public Image challenge_2_Background;
    public Image challenge_3_Background;
    public Image challenge_4_Background;

    public GameObject challenge_2_OBJ;
    public GameObject challenge_3_OBJ;
    public GameObject challenge_4_OBJ;

    public Image level_2_Background;
    public Image level_3_Background;
    public Image level_4_Background;
    public Image level_5_Background;

    // lock image
    public Image level_1_Card_Img;
    public Image level_2_Card_Img;
    public Image level_3_Card_Img;
    public Image level_4_Card_Img;
    public Image level_5_Card_Img;
    public Sprite mystery_Icon;

    //  challenge selection text
    public Text challenge_Selected_Text;

    /// <summary>
    /// Main while the level list shows and Challenge after ClickLevel; BackButtonClicked branches
    /// on it.
    /// </summary>
    CampeignMenuState mState;

    mCampeignLevel active_Level_Data;
    mCampeignChallenge active_Challenge_Data;
    int active_Challenge_ID =1;

    void Awake()
    {
        instance = this;
        // Close hides the container and both panels, so the menu stays hidden until Open is
        // called.
        Close();
    }

    public void ClickMainMenu()
    {
        mMainMenuController.instance.CloseCampeignOpenMainMenu();
    }

    public void Open()
    {
        // reset campeign menu to default
        selectedIndex = 1;

        // Together with selectedIndex, the 1-based challenge slot that ClickLevel passes to
        // ClickChallenge, this makes each opening start on the first level and first challenge.
        selectedLevelIndex = 1;

        mState = CampeignMenuState.Main;
        container.SetActive(true);
        level_Panel.SetActive(true);
        RefreshCampeignMainMenu();
    }
    /// <summary>
    /// The 1-based level number last clicked; StartButtonClicked converts it to the 0-based
    /// activeLevelIndex.
    /// </summary>
    public int selectedLevelIndex = 1;

    /// <summary>
    /// Counts challenges from the start of the array that are training or already unlocked, and
    /// stops at the first one that is neither, so later unlocked challenges are not counted. The
    /// total comes from mCampeignData's own level entry. Example: training, unlocked, locked,
    /// unlocked gives "2/4".
    /// </summary>
    public string GetFormatedChallengeText(mCampeignChallenge[] challenges, int levelIndex)
    {
        int unlockCount = 0;
        for (int i = 0; i < challenges.Length; i++)
        {
            if (challenges[i].isTraining || mConstants.isIDUnlocked(challenges[i].mChallengeeID))
            {
                unlockCount++;
            }
            else
            {
                break;
            }
        }
        return unlockCount.ToString() + "/" + mCampeignData.instance.Levels[levelIndex].Challenges.Length;
    }

    public void RefreshCampeignMainMenu()
    {
        // get first level data
        level_1_Name.text = mCampeignData.instance.Levels[0]._Level_Name;
        // Level one is always shown by name, and only its card image depends on an unlock. The
        // method reads Levels[0] through Levels[4], so the campaign data must hold at least five
        // levels.
        level_1_Challenge_Text.text = GetFormatedChallengeText(mCampeignData.instance.Levels[0].Challenges, 0);
        if (!mConstants.isIDUnlocked(mCampeignData.instance.Levels[0].boosterUnlockID))
        {
            level_1_Card_Img.sprite = mystery_Icon;
        }

        // obtain each campeign level's data to display
        if (mConstants.isIDUnlocked(mCampeignData.instance.Levels[1].requiredLevelID))
        {
            // Reached when the level's requiredLevelID is unlocked; otherwise the text is masked
            // and the background takes lockedColor. Slots three to five repeat this pattern.
            level_2_Name.text = mCampeignData.instance.Levels[1]._Level_Name;
            level_2_Challenge_Text.text = GetFormatedChallengeText(mCampeignData.instance.Levels[1].Challenges, 1);
            level_2_Background.color = Color.white;
        }
        else
        {
            level_2_Challenge_Text.text = "???";
            level_2_Name.text = "LOCKED";
            level_2_Background.color = lockedColor;
        }
        // The card image is judged separately from the level lock, so a revealed level can still
        // show mystery_Icon while its booster ID is locked.
        if (!mConstants.isIDUnlocked(mCampeignData.instance.Levels[1].boosterUnlockID))
        {
            level_2_Card_Img.sprite = mystery_Icon;
        }
        if (mConstants.isIDUnlocked(mCampeignData.instance.Levels[2].requiredLevelID))
        {
            level_3_Name.text = mCampeignData.instance.Levels[2]._Level_Name;
            level_3_Challenge_Text.text = GetFormatedChallengeText(mCampeignData.instance.Levels[2].Challenges, 2);
            level_3_Background.color = Color.white;
        }
        else
        {
            level_3_Challenge_Text.text = "???";
            level_3_Name.text = "LOCKED";
            level_3_Background.color = lockedColor;
        }
        if (!mConstants.isIDUnlocked(mCampeignData.instance.Levels[2].boosterUnlockID))
        {
            level_3_Card_Img.sprite = mystery_Icon;
        }
        if (mConstants.isIDUnlocked(mCampeignData.instance.Levels[3].requiredLevelID))
        {
            level_4_Name.text = mCampeignData.instance.Levels[3]._Level_Name;
            level_4_Challenge_Text.text = GetFormatedChallengeText(mCampeignData.instance.Levels[3].Challenges, 3);
            level_4_Background.color = Color.white;
        }
        else
        {
            level_4_Challenge_Text.text = "???";
            level_4_Name.text = "LOCKED";
            level_4_Background.color = lockedColor;
        }
        if (!mConstants.isIDUnlocked(mCampeignData.instance.Levels[3].boosterUnlockID))
        {
            level_4_Card_Img.sprite = mystery_Icon;
        }
        if (mConstants.isIDUnlocked(mCampeignData.instance.Levels[4].requiredLevelID))
        {
            level_5_Name.text = mCampeignData.instance.Levels[4]._Level_Name;
            level_5_Challenge_Text.text = GetFormatedChallengeText(mCampeignData.instance.Levels[4].Challenges, 4);
            level_5_Background.color = Color.white;
        }
        else
        {
            level_5_Challenge_Text.text = "???";
            level_5_Name.text = "LOCKED";
            level_5_Background.color = lockedColor;
        }
        if (!mConstants.isIDUnlocked(mCampeignData.instance.Levels[4].boosterUnlockID))
        {
            level_5_Card_Img.sprite = mystery_Icon;
        }
    }

    // called via button
    public void ClickLevel(int levelIndex)
    {
       // levelIndex is 1-based as wired on the buttons, and mDataManager stores it 0-based. For
       // example, button 3 gives activeLevelIndex 2.
       mState = CampeignMenuState.Challenge;
       mDataManager.instance.activeLevelIndex = (levelIndex - 1);

       level_Panel.SetActive(false);
       challenge_Panel.SetActive(true);
        // Must be set before RefreshCampeignLevel and ClickChallenge, since both index into its
        // Challenges.
        active_Level_Data = mCampeignData.instance.GetLevel(levelIndex);
        RefreshCampeignLevel();
        selectedLevelIndex = levelIndex;

        mDataManager.instance.active_Challenge_Data = active_Challenge_Data;

        mDataManager.instance.Level_ID = active_Level_Data.Level_ID;

        // Reselects the slot that Open reset to 1. If that challenge is locked, ClickChallenge
        // only plays lockedAudio and leaves active_Challenge_Data unchanged.
        ClickChallenge(selectedIndex);
    }

    /// <summary>
    /// The first slot is always shown by name, so every level needs at least one challenge. Slots
    /// two to four are hidden when the level has fewer challenges; a level with three challenges
    /// hides challenge_4_OBJ. An empty mRequiredID means the challenge has no prerequisite.
    /// </summary>
    public void RefreshCampeignLevel()
    {
        // obtain data for first challenge
        challenge_1_Name.text = active_Level_Data.Challenges[0]._Challenge_Name;

        // obtain data for second challenge
        if (active_Level_Data.Challenges.Length >= 2)
        {
            if (active_Level_Data.Challenges[1].mRequiredID == string.Empty ||
               mConstants.isIDUnlocked(active_Level_Data.Challenges[1].mRequiredID))
            {
                challenge_2_Name.text = active_Level_Data.Challenges[1]._Challenge_Name;
                challenge_2_Background.color = Color.white;
            }
            else
            {
                challenge_2_Name.text = "Locked";
                challenge_2_Background.color = lockedColor;
            }
            challenge_2_OBJ.SetActive(true);
        }
        else
        {
            challenge_2_OBJ.SetActive(false);
        }

        // obtain data for third challenge
        if (active_Level_Data.Challenges.Length >= 3)
        {
            if (active_Level_Data.Challenges[2].mRequiredID == string.Empty ||
                mConstants.isIDUnlocked(active_Level_Data.Challenges[2].mRequiredID))
            {
                challenge_3_Name.text = active_Level_Data.Challenges[2]._Challenge_Name;
                challenge_3_Background.color = Color.white;
            }
            else
            {
                challenge_3_Name.text = "Locked";
                challenge_3_Background.color = lockedColor;
            }
            challenge_3_OBJ.SetActive(true);
        }
        else
        {
            challenge_3_OBJ.SetActive(false);
        }

        // obtain data for fourth challenge
        if (active_Level_Data.Challenges.Length >= 4)
        {
            if (active_Level_Data.Challenges[3].mRequiredID == string.Empty ||
                mConstants.isIDUnlocked(active_Level_Data.Challenges[3].mRequiredID))
            {
                challenge_4_Name.text = active_Level_Data.Challenges[3]._Challenge_Name;
                challenge_4_Background.color = Color.white;
            }
            else
            {
                challenge_4_Name.text = "Locked";
                challenge_4_Background.color = lockedColor;
            }
            challenge_4_OBJ.SetActive(true);
        }
        else
        {
            challenge_4_OBJ.SetActive(false);
        }
    }

    public AudioClip lockedAudio;
    public AudioClip unlockedAudio;

    public Sprite Selected_Ref;
    public Sprite Unselected_Ref;

    public Color lockedColor;
    /// <summary>
    /// challengeIndex is 1-based, matching the slot number. The lock test is the same one
    /// RefreshCampeignLevel uses, so a slot drawn as Locked only plays lockedAudio and changes
    /// nothing else.
    /// </summary>
    public void ClickChallenge(int challengeIndex)
    {
        if (active_Level_Data.Challenges[challengeIndex - 1].mRequiredID != string.Empty &&
            mConstants.isIDUnlocked(active_Level_Data.Challenges[challengeIndex - 1].mRequiredID) == false)
        {
            mGameManager.instance.PlayAudioFile(lockedAudio);
            return;
        }

        selectedIndex = challengeIndex;

        active_Challenge_Data = active_Level_Data.Challenges[selectedIndex - 1];

        reward_Text.text = active_Challenge_Data.moneyReward.ToString();

        challenge_Selected_Text.text = active_Challenge_Data._Challenge_Name;

        mGameManager.instance.PlayAudioFile(unlockedAudio);

        // Exactly one of the four backgrounds gets Selected_Ref and the rest are reset, so moving
        // from slot 2 to slot 3 clears slot 2's highlight.
        if (selectedIndex == 1)
        {
            challenge_1_Background.sprite = Selected_Ref;
        }
        else
        {
            challenge_1_Background.sprite = Unselected_Ref;
        }

        if (selectedIndex == 2)
        {
            challenge_2_Background.sprite = Selected_Ref;
        }
        else
        {
            challenge_2_Background.sprite = Unselected_Ref;
        }

        if (selectedIndex == 3)
        {
            challenge_3_Background.sprite = Selected_Ref;
        }
        else
        {
            challenge_3_Background.sprite = Unselected_Ref;
        }

        if (selectedIndex == 4)
        {
            challenge_4_Background.sprite = Selected_Ref;
        }
        else
        {
            challenge_4_Background.sprite = Unselected_Ref;
        }

        // refresh team portriats to battle
        if (active_Challenge_Data.isTraining)
        {
            // A training challenge shows only its goalie: the three field-player portraits are
            // hidden and their labels emptied, while the fourth portrait shows _Goalie.
            enemy_Portrait_1.gameObject.SetActive(false);
            enemy_Text_1.text = string.Empty;

            enemy_Portrait_2.gameObject.SetActive(false);
            enemy_Text_2.text = string.Empty;

            enemy_Portrait_3.gameObject.SetActive(false);
            enemy_Text_3.text = string.Empty;

            enemy_Portrait_4.gameObject.SetActive(true);
            enemy_Portrait_4.sprite = mPlayerConstantData.instance.GetPortrait(active_Challenge_Data._Goalie.mID);
            enemy_Text_4.text = active_Challenge_Data._Goalie.mName;
        }
        else
        {
            enemy_Portrait_1.gameObject.SetActive(true);
            enemy_Portrait_1.sprite = mPlayerConstantData.instance.GetPortrait(active_Challenge_Data._P1.mID);
            enemy_Text_1.text = active_Challenge_Data._P1.mName;

            enemy_Portrait_2.gameObject.SetActive(true);
            enemy_Portrait_2.sprite = mPlayerConstantData.instance.GetPortrait(active_Challenge_Data._P2.mID);
            enemy_Text_2.text = active_Challenge_Data._P2.mName;

            enemy_Portrait_3.gameObject.SetActive(true);
            enemy_Portrait_3.sprite = mPlayerConstantData.instance.GetPortrait(active_Challenge_Data._P3.mID);
            enemy_Text_3.text = active_Challenge_Data._P3.mName;

            enemy_Portrait_4.gameObject.SetActive(true);
            enemy_Portrait_4.sprite = mPlayerConstantData.instance.GetPortrait(active_Challenge_Data._Goalie.mID);
            enemy_Text_4.text = active_Challenge_Data._Goalie.mName;
        }

        // refresh player portrait and info
        player_Portrait_1.sprite = mPlayerConstantData.instance.GetPortrait(mDataManager.instance.GetActiveTeam().GetPlayer1().GetPlayerID());
        // These portraits and the names below always come from mDataManager's active team,
        // whichever challenge is picked.
        player_Portrait_2.sprite = mPlayerConstantData.instance.GetPortrait(mDataManager.instance.GetActiveTeam().GetPlayer2().GetPlayerID());
        player_Portrait_3.sprite = mPlayerConstantData.instance.GetPortrait(mDataManager.instance.GetActiveTeam().GetPlayer3().GetPlayerID());
        player_Portrait_4.sprite = mPlayerConstantData.instance.GetPortrait(mDataManager.instance.GetActiveTeam().GetGoalie().GetPlayerID());

        player_Text_1.text = mDataManager.instance.GetActiveTeam().GetPlayer1().GetName() ;
        player_Text_2.text = mDataManager.instance.GetActiveTeam().GetPlayer2().GetName();
        player_Text_3.text = mDataManager.instance.GetActiveTeam().GetPlayer3().GetName();
        player_Text_4.text = mDataManager.instance.GetActiveTeam().GetGoalie().GetName();
    }

    int selectedIndex = 1;
    public Image enemy_Portrait_1;
    public Image enemy_Portrait_2;
    public Image enemy_Portrait_3;
    public Image enemy_Portrait_4;

    public Text enemy_Text_1;
    public Text enemy_Text_2;
    public Text enemy_Text_3;
    public Text enemy_Text_4;
    
    public Image player_Portrait_1;
    public Image player_Portrait_2;
    public Image player_Portrait_3;
    public Image player_Portrait_4;

    public Text player_Text_1;
    public Text player_Text_2;
    public Text player_Text_3;
    public Text player_Text_4;

    public Text reward_Text;

    public void Close()
    {
        container.SetActive(false);
        level_Panel.SetActive(false);
        challenge_Panel.SetActive(false);
    }

    /// <summary>
    /// From the challenge panel, Back goes through Open. That resets both selections to 1 and
    /// redraws the level list instead of returning to the last level.
    /// </summary>
    public void BackButtonClicked()
    {
        if (mState == CampeignMenuState.Main)
        {
            mMainMenuController.instance.CloseCampeignOpenMainMenu();
        }
        else if (mState == CampeignMenuState.Challenge)
        {
            challenge_Panel.SetActive(false);
            Open();
        }
    }
    public void StartButtonClicked()
    {
        // Written on every start, replacing any earlier value under this key.
        PlayerPrefs.SetString("KindCompetition", "Friendly");

        // obtain the selected players and send information to game manager
        mTeamData opposingTeam = new mTeamData(active_Challenge_Data._Challenge_Name,
                                  active_Challenge_Data._P1.GetAsPlayer(), active_Challenge_Data._P2.GetAsPlayer(),
                                  active_Challenge_Data._P3.GetAsPlayer(), active_Challenge_Data._Goalie.GetAsPlayer()
                                 );

        // The team handed over takes the challenge name and its four entries converted by
        // GetAsPlayer. A training challenge still passes all four.
        mDataManager.instance.SetOpposingTeam(opposingTeam);

        mDataManager.instance.activeChallengeID = active_Challenge_Data.mChallengeeID;
        // Converted from the 1-based selectedLevelIndex, the same way ClickLevel converts its
        // argument.
        mDataManager.instance.activeLevelIndex = (selectedLevelIndex - 1);
        mGameManager.instance.EnterArena(false);

        // save current challenge information
        mDataManager.instance.active_Challenge_Data = active_Challenge_Data;
    }

    /// <summary>
    /// Records the current challenge as completed in mCampeignData for mDataManager's
    /// activeLevelIndex. It then redraws the challenge slots so their lock states are read again.
    /// </summary>
    public void UnlockCurrentChallenge()
    {
        mCampeignData.instance.CompleteChallenge(mDataManager.instance.activeLevelIndex, active_Challenge_Data.mChallengeeID);
        RefreshCampeignLevel();
    }
}
