/*
 * Shows the stats or equipment of the character in the selected team slot and points the
 * locker-room camera at that character's model. Entering the panel, or switching characters while
 * it is open, queues a CameraTransition chain. TweenCharacters fades the screen in fully, runs the
 * chain while it is covered, then fades back out. slotData must be set through ChangeActiveSlot
 * before OpenStats, because both the stat loading and the camera move read it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class mLockerRoomStatsPanel : MonoBehaviour
{
    public static mLockerRoomStatsPanel instance;
    public GameObject Team_Panel;
    public GameObject Stats_Panel;
    /// <summary>
    /// True from OpenStatsTween until CloseStats; ChangeActiveSlot only starts a reload and camera
    /// move while it is set.
    /// </summary>
    public bool isActive = false;
    mLockerRoomCharacterSlot slotData;
    mLockerRoomCharacterSlot lastSlotData;

    public Text name_Text;
    public Text speed_Text_Value;
    public Text power_Text_Value;
    public Text endurance_Text_Value;
    public Text control_Text_Value;
    public Text reactions_Text_Value;
    public Text pass_Blocking_Text_Value;
    public Text stamina_Text_Value;
    public Text shooting_Text_Value;
    public Text passing_Text_Value;
    public Text blocking_Text_Value;
    public Text checking_Text_Value;

    public Image stamina_Filler;
    public Image shooting_Filler;
    public Image passing_Filler;
    public Image blocking_Filler;
    public Image checking_Filler;
    public Image pass_Blocking_Filler;
    /// <summary>
    /// Decides what ChangeActiveSlot reloads for a new slot: equipment when true, stats when false.
    /// </summary>
    public bool isEquipOpen = false;
    public Image portraitImage;
    CameraTransition mCameraTransition;
    float transitionTime = 0.2f;
    private delegate void CameraTransition();

    void Awake()
    {
        instance = this;
    }

    public void OpenStats()
    {
        mCameraTransition = OpenStatsTween;
        // Stats load first, then the model turns and the camera moves, both while the screen is
        // covered.
        mCameraTransition += TransitionCameraBetweenCharacters;
        StartCoroutine(TweenCharacters());
    }
    void OpenStatsTween()
    {
        mLockerRoomUI.instance.CloseMain();
        mLockerRoomUI.instance.teamDisplay.SetActive(true);
        Team_Panel.SetActive(true);
        Stats_Panel.SetActive(true);
        LoadCharacter();
        isActive = true;
    }
    public void CloseStats()
    {
        Team_Panel.SetActive(false);
        isActive = false;
        mMainMenuController.instance.SetLockerRoomCamera();
        // After this is cleared, the next ChangeActiveSlot counts as a change even for the same
        // slot.
        slotData = null;
    }
    public void OpenEquipment()
    {
        Stats_Panel.SetActive(false);
        isEquipOpen = true;
        // No fade here; the equipment panel opens for the current slot right away.
        LoadEquipment();
    }

    public void CloseEquipment()
    {
        mLockerRoomEquipmentPanel.instance.Close();
        Stats_Panel.SetActive(true);
        isEquipOpen = false;
        // Reloads stats because the slot may have changed while equipment was shown.
        LoadCharacter();
    }

    public void ChangeActiveSlot(mLockerRoomCharacterSlot active_Slot)
    {
        // Selecting the slot already shown does nothing. While the panel is closed, a new slot is
        // only recorded for OpenStats to use.
        if(active_Slot != slotData)
        {
            slotData = active_Slot;
            if (isActive)
            {
                if (isEquipOpen)
                {
                    mCameraTransition = LoadEquipment;
                }else
                {
                    mCameraTransition = LoadCharacter;
                }
                mCameraTransition += TransitionCameraBetweenCharacters;
                StartCoroutine(TweenCharacters());
            }
        }
    }

    public mLockerRoomCharacterSlot GetActiveSlot()
    {
        return slotData;
    }

    void LoadEquipment()
    {
        mLockerRoomEquipmentPanel.instance.Open(this.slotData);
    }
    void LoadCharacter()
    {
        name_Text.text = slotData.GetData().GetName();
        speed_Text_Value.text = slotData.GetData().m_Stats.GetTotalMoveSpeed().ToString();
        portraitImage.sprite = mPlayerConstantData.instance.GetPortrait(slotData.GetData().GetPlayerID());

        power_Text_Value.text = slotData.GetData().m_Stats.GetTotalPower().ToString();
        endurance_Text_Value.text = slotData.GetData().m_Stats.GetTotalEndurance().ToString();
        control_Text_Value.text = slotData.GetData().m_Stats.GetTotalControl().ToString();
        reactions_Text_Value.text = slotData.GetData().m_Stats.GetTotalReaction().ToString();
        stamina_Text_Value.text = slotData.GetData().m_Stats.GetTotalStamina().ToString();
        // Bars scale each total against 150: a total of 75 fills half the bar, and Image clamps
        // fillAmount, so 150 or more shows a full bar.
        stamina_Filler.fillAmount = (slotData.GetData().m_Stats.GetTotalStamina() / 150f);
        shooting_Text_Value.text = slotData.GetData().m_Stats.GetTotalShooting().ToString();
        shooting_Filler.fillAmount = (slotData.GetData().m_Stats.GetTotalShooting() / 150f);
        passing_Text_Value.text = slotData.GetData().m_Stats.GetTotalPassing().ToString();
        passing_Filler.fillAmount = (slotData.GetData().m_Stats.GetTotalPassing() / 150f);
        blocking_Text_Value.text = slotData.GetData().m_Stats.GetTotalShotBlocking().ToString();
        blocking_Filler.fillAmount = (slotData.GetData().m_Stats.GetTotalShotBlocking() / 150f);
        pass_Blocking_Text_Value.text = slotData.GetData().m_Stats.GetTotalPassBlocking().ToString();
        pass_Blocking_Filler.fillAmount = (slotData.GetData().m_Stats.GetTotalPassBlocking() / 150f);
        checking_Text_Value.text = slotData.GetData().m_Stats.GetTotalTackling().ToString();
        checking_Filler.fillAmount = (slotData.GetData().m_Stats.GetTotalTackling() / 150f);
    }

    void TransitionCameraBetweenCharacters()
    {
        // Needs the animation slot set on the player data, which the locker-room controller's
        // spawn does. The model turns toward the view point, and the locker-room camera takes the
        // view point's position and rotation.
        slotData.GetData().GetAnimationSlot().FaceCamera();
        slotData.GetData().GetAnimationSlot().AllignToView(mMainMenuController.instance.LockerRoomCamera);
    }


    //Screen Transition
    public void CloseStatsTransition()
    {
        // Runs in order behind the fade: closes the stats, restores the main locker-room UI and
        // camera, then hides the team display.
        mCameraTransition = CloseStats;
        mCameraTransition += mLockerRoomUI.instance.MakeMain;
        mCameraTransition += mMainMenuController.instance.SetLockerRoomCamera;
        mCameraTransition += mLockerRoomUI.instance.CloseTeamDisplay;
        StartCoroutine(TweentMenus());
    }
    /// <summary>
    /// Each half takes transitionTime (0.2 s), so at t 0.5 the fade alpha is 0.5; only the alpha
    /// changes and the fade image's colour is kept.
    /// </summary>
    IEnumerator TweenCharacters()
    {
        SwipeScript.instance.ClearInput();
        mMainMenuController.instance.mTransitionFade.gameObject.SetActive(true);
        float t = 0f;
        while (t < 1f)
        {
            Color newColor = new Color(mMainMenuController.instance.mTransitionFade.color.r, mMainMenuController.instance.mTransitionFade.color.g, mMainMenuController.instance.mTransitionFade.color.b, Mathf.Lerp(0f, 1f, t));
            mMainMenuController.instance.mTransitionFade.color = newColor;
            yield return null;
            t += Time.deltaTime / transitionTime;
        }
        if (mCameraTransition != null)
        {
            mCameraTransition();
        }
        // Cleared once run, so steps queued while this fades back in are kept for their own tween,
        // which also keeps the fade shown.
        mCameraTransition = null;
        t = 0f;
        while (t < 1f)
        {
            Color newColor = new Color(mMainMenuController.instance.mTransitionFade.color.r, mMainMenuController.instance.mTransitionFade.color.g, mMainMenuController.instance.mTransitionFade.color.b, Mathf.Lerp(1f, 0f, t));
            mMainMenuController.instance.mTransitionFade.color = newColor;
            yield return null;
            t += Time.deltaTime / transitionTime;
        }
        if (mCameraTransition == null)
        {
            mMainMenuController.instance.mTransitionFade.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Runs the same fade, run and fade-back sequence as TweenCharacters, here for leaving the
    /// stats screen.
    /// </summary>
    IEnumerator TweentMenus()
    {
        SwipeScript.instance.ClearInput();
        mMainMenuController.instance.mTransitionFade.gameObject.SetActive(true);
        float t = 0f;
        while (t < 1f)
        {
            Color newColor = new Color(mMainMenuController.instance.mTransitionFade.color.r, mMainMenuController.instance.mTransitionFade.color.g, mMainMenuController.instance.mTransitionFade.color.b, Mathf.Lerp(0f, 1f, t));
            mMainMenuController.instance.mTransitionFade.color = newColor;
            yield return null;
            t += Time.deltaTime / transitionTime;
        }
        if (mCameraTransition != null)
        {
            mCameraTransition();
        }
        // Cleared once run, so steps queued while this fades back in are kept for their own tween,
        // which also keeps the fade shown.
        mCameraTransition = null;
        t = 0f;
        while (t < 1f)
        {
            Color newColor = new Color(mMainMenuController.instance.mTransitionFade.color.r, mMainMenuController.instance.mTransitionFade.color.g, mMainMenuController.instance.mTransitionFade.color.b, Mathf.Lerp(1f, 0f, t));
            mMainMenuController.instance.mTransitionFade.color = newColor;
            yield return null;
            t += Time.deltaTime / transitionTime;
        }
        if (mCameraTransition == null)
        {
            mMainMenuController.instance.mTransitionFade.gameObject.SetActive(false);
        }
    }
}
