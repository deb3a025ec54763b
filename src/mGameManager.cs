/*
 * Persistent manager that owns audio, scene changes and the startup of the game's data. On the
 * first Awake it wires the constant-data components on its own object, runs their ManualAwake in a
 * fixed order and then builds mDataManager; any later copy destroys its own object. It fades a
 * full-screen image before loading a scene (TweenSceneIn) or after arriving (TweenSceneOut). The
 * scene ID decides whether the menu or the match UI image is faded. It saves player data whenever
 * the app pauses or quits.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class mGameManager : MonoBehaviour {

    public static mGameManager instance;

    private mDataManager m_Data;

    public AudioSource mAudio;
    public AudioSource mMusic;

    /// <summary>
    /// Fade length in seconds. Each frame adds deltaTime/0.2 to t, so at 60 fps (about 0.0167 s a
    /// frame) t grows by about 0.083 and a fade takes about 12 frames.
    /// </summary>
    private float transitionTime = 0.2f;

    [HideInInspector]
    public mPlayerConstantData player_Const_Data;

    [HideInInspector]
    public mItemConstantData item_Const_Data;

    [HideInInspector]
    public FPSDisplay fpsDisplay;

    [HideInInspector]
    public mCardConstantData card_Const_Data;

    [HideInInspector]
    public mCampeignData camp_Const;

    public AudioClip _BGM;
    public AudioClip _BGVoice;
    public GameObject _SplashScreen;

    private bool _First_Run = true;
    void Awake()
    {
        // Only the first manager survives; any later copy is destroyed before it can reinitialise
        // shared data.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        // The hidden references are the components on this same object.
        fpsDisplay = GetComponent<FPSDisplay>();
        player_Const_Data = GetComponent<mPlayerConstantData>();
        item_Const_Data = GetComponent<mItemConstantData>();
        card_Const_Data = GetComponent<mCardConstantData>();
        camp_Const = GetComponent<mCampeignData>();

        //DEBUG ONLY
        fpsDisplay.manualSet();

        instance = this;
        // These ManualAwake calls run before mDataManager is built, and its constructor reads
        // mPlayerConstantData, mItemConstantData and mCardConstantData through their instance
        // fields.
        player_Const_Data.ManualAwake();
        item_Const_Data.ManualAwake();
        card_Const_Data.ManualAwake();
        camp_Const.ManualAwake();

        m_Data = new mDataManager();

        // Survives scene loads, so audio and data persist between the menu and the arena.
        DontDestroyOnLoad(this.gameObject);
        Application.targetFrameRate = 60;
        
        _First_Run = false;

        // The splash and the music start only when build-order scene 0 is the active scene at this
        // first Awake.
        if(Application.loadedLevel == 0)
        {
            StartCoroutine(FirstPlayRoutine());
        }
    }

    IEnumerator FirstPlayRoutine()
    {
        _SplashScreen.gameObject.SetActive(true);

        // The splash stays up for four seconds before the background music and voice begin.
        yield return new WaitForSeconds(4.0f);

        _SplashScreen.gameObject.SetActive(false);

        mMusic.clip = _BGM;
        mMusic.Play();
        mAudio.pitch = 1.0f;
        mAudio.clip = _BGVoice;
        mAudio.Play();
    }

    public void DeleteAllPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    public void Mute(bool b)
    {
        if(b)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1.0f;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            
        }

        if( Input.GetKeyDown(KeyCode.Escape) )
        {
            Application.Quit();    
        }
    }
    /// <summary>
    /// Starts an offline match in the arena scene
    /// </summary>
    public void MoveToArenaScene()
    {
        PlayerPrefs.SetString("KindCompetition", "Offlin");
        Application.LoadLevel(1);
    }
    /// <summary>
    /// Returns to the main menu scene
    /// </summary>
    public void MoveToMenu()
    {
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Unity calls this on both pause and resume, so the save file is written each time.
    /// </summary>
    void OnApplicationPause()
    {
        mDataManager.instance.Close();
    }

    void OnApplicationQuit()
    {
        mDataManager.instance.Close();
    }

    public void PlayAudioFile(AudioClip clip)
    {
        // When muted through Mute, the source volume is left unchanged; the clip still plays, but
        // the listener's zero volume silences it.
        if(AudioListener.volume != 0)
        {
            mAudio.volume = 1.0f;
        }

        mAudio.PlayOneShot(clip);
    }

    public void PlayAudioFile(AudioClip clip, float _Sound_Level)
    {
        if (AudioListener.volume != 0)
        {
            mAudio.volume = _Sound_Level;
        }

        mAudio.PlayOneShot(clip);
    }

    public void MONEY_CHEAT()
    {
        mConstants.AddMoney(1500);
        // RefreshMoney updates the shop display, so this needs a mShopController instance in the
        // scene.
        mShopController.instance.RefreshMoney();
    }

    public void EnterArena(bool isOnline)
    {
        mMusic.Stop();
        mAudio.Stop();
        
        // With scene 1, the coroutine fades the main menu image and then loads scene 1, through
        // Photon when online and through Unity's loader otherwise.
        StartCoroutine(TweenSceneIn(isOnline, 1));
    }

    public void LoadArena()
    {
        mMusic.Stop();
        mAudio.Stop();

        StartCoroutine(TweenSceneOut(1));
    }

    IEnumerator TweenSceneOut(int sceneID)
    {
        float t = 0.0f;
        // Alpha runs from 1 to 0 to reveal the new scene. Scene 1 uses the match UI fade and any
        // other ID uses the main menu fade, and the image is hidden afterwards.
        while (t < 1.0f)
        {
            if(sceneID == 1)
            {
                MatchUIController.instance.fade_Transition.color = new Color(MatchUIController.instance.fade_Transition.color.r,
                                                             MatchUIController.instance.fade_Transition.color.g,
                                                             MatchUIController.instance.fade_Transition.color.b,
                                                             Mathf.Lerp(1.0f, 0.0f, t));
            } else
            {
                mMainMenuController.instance.mTransitionFade.color = new Color(mMainMenuController.instance.mTransitionFade.color.r,
                                                            mMainMenuController.instance.mTransitionFade.color.g,
                                                            mMainMenuController.instance.mTransitionFade.color.b,
                                                            Mathf.Lerp(1.0f, 0.0f, t));
            }

            yield return null;
            // t advances after the yield, so the first frame shows full alpha. The loop ends as
            // soon as t reaches 1, so the last alpha set can be slightly above 0, and the image is
            // deactivated after the loop.
            t += Time.deltaTime / transitionTime;
        }
        if (sceneID == 1)
        {
            MatchUIController.instance.fade_Transition.gameObject.SetActive(false);
        }
        else
        {
            mMainMenuController.instance.mTransitionFade.gameObject.SetActive(false);
        }
    }

    IEnumerator TweenSceneIn(bool isOnline, int sceneID)
    {
        //Lock down input
        SwipeScript.instance.ClearInput();
        // Here sceneID names the destination: loading scene 1 fades the menu image in the current
        // scene, and any other ID fades the match image.
        if (sceneID == 1)
        {
            mMainMenuController.instance.mTransitionFade.gameObject.SetActive(true);
        }
        else
        {
            MatchUIController.instance.fade_Transition.gameObject.SetActive(true);
        }

        float t = 0.0f;
        while(t < 1.0f)
        {
            if (sceneID == 1)
            {
                mMainMenuController.instance.mTransitionFade.color = new Color(mMainMenuController.instance.mTransitionFade.color.r,
                                                                mMainMenuController.instance.mTransitionFade.color.g,
                                                                mMainMenuController.instance.mTransitionFade.color.b,
                                                                Mathf.Lerp(0.0f, 1.0f, t));
            }
            else
            {
                MatchUIController.instance.fade_Transition.color = new Color(MatchUIController.instance.fade_Transition.color.r,
                                                             MatchUIController.instance.fade_Transition.color.g,
                                                             MatchUIController.instance.fade_Transition.color.b,
                                                             Mathf.Lerp(0.0f, 1.0f, t));
            }
            yield return null;
            t += Time.deltaTime / transitionTime;
        }

        // Forces the menu fade to alpha 1, since the loop's last value can stop short of 1.
        mMainMenuController.instance.mTransitionFade.color = new Color(mMainMenuController.instance.mTransitionFade.color.r,
                                                                mMainMenuController.instance.mTransitionFade.color.g,
                                                                mMainMenuController.instance.mTransitionFade.color.b,
                                                                1.0f);

        if (isOnline)
        {
            // Online loads use PhotonNetwork.LoadLevel, and offline loads use Unity's scene
            // loader.
            PhotonNetwork.LoadLevel(sceneID);
        }
        else
        {
            Application.LoadLevel(sceneID);
        }
    }
}
