/*
 * Drives the main menu scene. It shows the account-name panel for a new player, spawns the active
 * team's four characters for display, cycles their idle variations, and switches between the main
 * menu, locker room and Campeign views. Locker-room changes build a SceneTransition delegate
 * chain, and TweentMenus runs it while the full-screen fade image is opaque, so the panels swap
 * out of sight. Campeign changes swap directly, without a fade. Character models exist only while
 * the main menu is open: OpenMainMenu spawns them and CloseMainMenu destroys them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class mMainMenuController : MonoBehaviour {

    public static mMainMenuController instance;

    public GameObject MainMenu;

    public mLockerRoomUI LockerRoom;

    public GameObject MainMenu3D;
    public GameObject LockerRoom3D;
    public GameObject Campeign3D;
    public AudioClip sfx_Enter_Lockerroom;
    public Image mTransitionFade;

    public Camera LockerRoomCamera;
    public Transform lockerRoomCameraPoint;

    public SceneTransition mSceenTransition;

    public mOnlineUI onlineController;

    public GameObject Name_Panel;
    public InputField nameField;

    public Canvas mCanvas;
    // Func Scripts
    public void ResetData()
    {
        PlayerPrefs.DeleteAll();
    }

    // 'Core' Unity Functions
    void Awake()
    {
        // Set unconditionally; mGameManager's fades reach this scene's fade image through it.
        instance = this;
    }

    public void ClickOnline()
    {
        onlineController.Open();
    }

    // Use this for initialization
    void Start () {
        // Spawns the team models before the name check, so they exist even while the new-account
        // panel hides the menu.
        OpenMainMenu();
        // Picks a starting value of 0 to NumberOfRandomizedStates - 1 for the idle variations;
        // Update wraps it to 0 once it reaches NumberOfRandomizedStates.
        random_State_Index = UnityEngine.Random.Range(0, NumberOfRandomizedStates);

        if(mConstants.GetPlayerName() == string.Empty)
        {
            OpenNewAccountPanel();
            MainMenu.gameObject.SetActive(false);
        }
        else
        {
            CloseNewAccountPanel();
        }

        // Stores the competition kind in PlayerPrefs each time the menu starts, replacing the
        // value that MoveToArenaScene stores.
        PlayerPrefs.SetString("KindCompetition", "Friendly");
    }

    /// <summary>
    /// Needs at least four entries, because CreateTeamSlots places the three players and the goalie
    /// at slots 0 to 3.
    /// </summary>
    public List<GameObject> animationSlots = new List<GameObject>();
    private List<Animator> animators = new List<Animator>();
    public int NumberOfRandomizedStates = 3;
    private int random_State_Index;

    private static int idleState = Animator.StringToHash("Base.Idle");

    private void OpenNewAccountPanel()
    {
        Name_Panel.SetActive(true);
    }
    private void CloseNewAccountPanel()
    {
        Name_Panel.SetActive(false);
    }

    public void ClickCreateNewAccount()
    {
        // An empty name is ignored and the panel stays open. Only a non-empty name is saved, and
        // it reveals the menu, whose team models Start has already spawned.
        if(nameField.text != string.Empty)
        {
            mConstants.SetPlayerName(nameField.text);
            CloseNewAccountPanel();

            MainMenu.gameObject.SetActive(true);
        }
    }

    private void CreateTeamSlots()
    {
        // Each model is spawned by player ID from the active team and turned to face -135 degrees
        // about Y, and its Animator is recorded. That list is the only handle ClearTeamSlots has
        // for destroying the models.
        mPlayerControl newInstance_1 = mPlayerConstantData.instance.GeneratePlayerPrefab(mDataManager.instance.GetActiveTeam().GetPlayer1().GetPlayerID(), animationSlots[0].transform.position);
        animators.Add(newInstance_1.gameObject.GetComponent<Animator>());
        newInstance_1.transform.eulerAngles = new Vector3(0, -135, 0);

        mPlayerControl newInstance_2 = mPlayerConstantData.instance.GeneratePlayerPrefab(mDataManager.instance.GetActiveTeam().GetPlayer2().GetPlayerID(), animationSlots[1].transform.position);
        animators.Add(newInstance_2.gameObject.GetComponent<Animator>());
        newInstance_2.transform.eulerAngles = new Vector3(0, -135, 0);

        mPlayerControl newInstance_3 = mPlayerConstantData.instance.GeneratePlayerPrefab(mDataManager.instance.GetActiveTeam().GetPlayer3().GetPlayerID(), animationSlots[2].transform.position);
        animators.Add(newInstance_3.gameObject.GetComponent<Animator>());
        newInstance_3.transform.eulerAngles = new Vector3(0, -135, 0);

        mPlayerControl newInstance_4 = mPlayerConstantData.instance.GeneratePlayerPrefab(mDataManager.instance.GetActiveTeam().GetGoalie().GetPlayerID(), animationSlots[3].transform.position);
        animators.Add(newInstance_4.gameObject.GetComponent<Animator>());
        newInstance_4.transform.eulerAngles = new Vector3(0, -135, 0);
    }

    private void ClearTeamSlots()
    {
        for(int i = 0; i < animators.Count; i++)
        {
            // Destroys each model through its Animator's object, then empties the list so Update
            // stops touching destroyed animators.
            Destroy(animators[i].gameObject);
        }

        animators.Clear();
    }

    void Update()
    {
        for(int i = 0; i < animators.Count; i++ )
        {
            // While a model is in Idle, it gets the current index as RandomState and the index
            // advances; with 3 states and index 2, the model gets 2 and the index wraps to 0. This
            // runs on every frame a model stays in Idle, so the shared index keeps moving.
            if (animators[i].GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                FindNewState(animators[i], random_State_Index);
                random_State_Index++;
                if (random_State_Index >= NumberOfRandomizedStates)
                {
                    random_State_Index = 0;
                }
            }
        }
    }

    private void FindNewState(Animator animator, int rngInt)
    {
        animator.SetInteger("RandomState", rngInt);
    }

    private float transitionTime = 0.5f;


    public void ClickCampeign()
    {
        OpenCampeignCloseMainMenu();
    }
    public void ClickLeaveLockerRoom()
    {
        // The assignment replaces any pending chain, and += appends steps. Once the fade reaches
        // full, they run in this order: close the locker room, open the main menu (spawning the
        // team models), destroy the locker-room characters.
        mSceenTransition = CloseLockerRoom;
        mSceenTransition += OpenMainMenu;
        mSceenTransition += mLockerRoomAnimationController.instance.DestroyCharacters;
        StartCoroutine(TweentMenus());
    }

    public void ClickLockerRoom()
    {
        mGameManager.instance.PlayAudioFile(sfx_Enter_Lockerroom);
        mSceenTransition = CloseMainMenu;
        mSceenTransition += OpenLockerRoom;
        StartCoroutine(TweentMenus());
    }

    
    public void OpenCampeignCloseMainMenu()
    {
        CloseMainMenu();
        OpenCampeign();
    }

    public void CloseLockerRoomOpenMainMenu()
    {
        mGameManager.instance.PlayAudioFile(sfx_Enter_Lockerroom);
        mSceenTransition = CloseLockerRoom;
        mSceenTransition += OpenMainMenu;
        // The locker-room characters are removed while the screen is dark.
        mSceenTransition += mLockerRoomAnimationController.instance.DestroyCharacters;
        StartCoroutine(TweentMenus());
    }

    public void CloseCampeignOpenMainMenu()
    {
        CloseCampeign();
        OpenMainMenu();
    }

    void OpenLockerRoom()
    {
        SetLockerRoomCamera();
        LockerRoom3D.SetActive(true);
        LockerRoom.OpenLockerRoom();
    }

    public void OpenMainMenu()
    {
        MainMenu3D.SetActive(true);
        MainMenu.gameObject.SetActive(true);
        // Each call spawns a fresh set of four models, so pair it with CloseMainMenu to destroy
        // the earlier set.
        CreateTeamSlots();
    }

    void CloseMainMenu()
    {
        ClearTeamSlots();
        MainMenu.SetActive(false);
        MainMenu3D.SetActive(false);
    }

    public void CloseLockerRoom()
    {
        LockerRoom.CloseLockerRoom();
        LockerRoom3D.SetActive(false);
    }

    public void OpenCampeign()
    {
        Campeign3D.SetActive(true);
        mCampeignUI.instance.Open();
    }

    public void CloseCampeign()
    {
        Campeign3D.SetActive(false);
        mCampeignUI.instance.Close();
    }

    public void SetLockerRoomCamera()
    {
        LockerRoomCamera.transform.position = lockerRoomCameraPoint.position;
        LockerRoomCamera.transform.eulerAngles = lockerRoomCameraPoint.eulerAngles;
    }

    public delegate void SceneTransition();

    /// <summary>
    /// Clears SwipeScript input, then fades in over transitionTime (0.5 s) and runs the queued
    /// transition while the screen is fully covered. It then fades out, clears the delegate and
    /// hides the image.
    /// </summary>
    IEnumerator TweentMenus()
    {
        SwipeScript.instance.ClearInput();
        instance.mTransitionFade.gameObject.SetActive(true);

        float t = 0.0f;
        while(t < 1.0f)
        {
            Color newColor = new Color(instance.mTransitionFade.color.r,
                                       instance.mTransitionFade.color.g,
                                       instance.mTransitionFade.color.b,
                                       Mathf.Lerp(0.0f, 1.0f, t));

            instance.mTransitionFade.color = newColor;

            yield return null;
            t += Time.deltaTime / transitionTime;
        }

        // Null when no transition was queued, in which case the fade just runs in and out.
        if(mSceenTransition != null)
            mSceenTransition();

        t = 0.0f;
        while (t < 1.0f)
        {
            Color newColor = new Color(instance.mTransitionFade.color.r,
                                       instance.mTransitionFade.color.g,
                                       instance.mTransitionFade.color.b,
                                       Mathf.Lerp(1.0f, 0.0f, t));

            instance.mTransitionFade.color = newColor;

            yield return null;
            t += Time.deltaTime / transitionTime;
        }

        // Cleared so that a later fade does not run the finished chain again.
        mSceenTransition = null;
        instance.mTransitionFade.gameObject.SetActive(false);
    }
}
