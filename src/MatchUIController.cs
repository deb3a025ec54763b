using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Singleton controller for the match overlay: names, ready lights, pause menu, end screen with XP
/// or gold, and leaving the match.
/// </summary>
public class MatchUIController : MonoBehaviour
{
    public static MatchUIController instance;   //Singleton

    public GameObject ui_Container; //All game ui elements
    public GameObject online_Loading;
    public GameObject startContainer;
    public GameObject online_Container, offline_Container;
    public GameObject disconnect_Container;
    public GameObject menu_Button_Container;
    public GameObject ui_Tips_Container;

    public Text Team_1;
    public Text Team_2;
    public Image P1_Ready_Icon, P2_Ready_Icon;
    public Image online_XP_Fill_Bar, fade_Transition;

    public Text Local_Name;
    public Text Visitor_Name;

    public Text online_Level_Text, offline_Gold_Text;

    private bool isReady;

    public Text heading_Text;

	private void Awake()
	{
        instance = this;

        ui_Container.SetActive( false );
        disconnect_Container.SetActive( false );
        menu_Button_Container.SetActive( false );

        // The fade image starts fully opaque and visible, so the arena opens covered. Only alpha
        // is forced and the image's own colour is kept.
        Color nFadeColor = new Color( instance.fade_Transition.color.r,
                                        instance.fade_Transition.color.g,
                                        instance.fade_Transition.color.b,
                                        1.0f );
        fade_Transition.color = nFadeColor;
        fade_Transition.gameObject.SetActive( true );
    }

	// Use this for initialization
	void Start()
	{
        startContainer.SetActive( true );

        if(mArenaStateManager.instance.isOnline)
        {
            online_Loading.SetActive( true );
            // The master client is always team 1 on the labels and the other client is always team
            // 2, on both machines.
            if(PhotonNetwork.isMasterClient)
            {
                Team_1.text = PhotonNetwork.player.name;
                // This reads the first other player, so it assumes one opponent is already in the
                // room when the scene starts.
                Team_2.text = PhotonNetwork.otherPlayers[ 0 ].name;

                Local_Name.text = PhotonNetwork.player.name;
                Visitor_Name.text = PhotonNetwork.otherPlayers[ 0 ].name;
			}else
            {
                Team_2.text = PhotonNetwork.player.name;
                Team_1.text = PhotonNetwork.otherPlayers[ 0 ].name;

                Visitor_Name.text = PhotonNetwork.player.name;
                Local_Name.text = PhotonNetwork.otherPlayers[ 0 ].name;
            }

        }else
        {
            online_Loading.SetActive( false );

            //Skip the ready system in single player, build the enemy once we enter
            //the match UI.
            mGameManager.instance.LoadArena();

            Team_1.text = mConstants.GetPlayerName();
            Team_2.text = mDataManager.instance.GetOpposingTeam().GetTeamName();

            // Offline, the opponent is shown as ready at once, since only the local player's click
            // starts the match.
            P2_Ready_Icon.color = Color.green;

            Local_Name.text = mConstants.GetPlayerName();
            Visitor_Name.text = mDataManager.instance.GetOpposingTeam().GetTeamName();
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        if ( mArenaStateManager.instance.GetState() == mArenaStateManager.InGameState.WAITING_ON_PLAYERS && mArenaStateManager.instance.isOnline )
        {
            online_Loading.SetActive( false );
            if(PhotonNetwork.isMasterClient)
            {
                // This unboxes the "Ready" property, so every player needs that property set
                // before this state is reached, or the cast fails.
                if( (int)PhotonNetwork.player.customProperties[ "Ready" ] == 1)
                {
                    P1_Ready_Icon.color = Color.green;
                }else
                {
                    P1_Ready_Icon.color = Color.red;
                }

                //do a check if another player actually exists
                if(PhotonNetwork.otherPlayers.Length > 0)
                {
                    if ( (int)PhotonNetwork.otherPlayers[ 0 ].customProperties[ "Ready" ] == 1 )
                    {
                        P2_Ready_Icon.color = Color.green;
                    } else
                    {
                        P2_Ready_Icon.color = Color.red;
                    }
                }

            }else
            {
                if ( (int)PhotonNetwork.player.customProperties[ "Ready" ] == 1 )
                {
                    P2_Ready_Icon.color = Color.green;
                } else
                {
                    P2_Ready_Icon.color = Color.red;
                }

                if( PhotonNetwork.otherPlayers.Length > 0)
                {
                    if ( (int)PhotonNetwork.otherPlayers[ 0 ].customProperties[ "Ready" ] == 1 )
                    {
                        P1_Ready_Icon.color = Color.green;
                    } else
                    {
                        P1_Ready_Icon.color = Color.red;
                    }
                }
            }
        }
    }

    public void ClickTipsButton()
    {
        ui_Tips_Container.SetActive( true );
    }

    public void CloseTipsButton()
    {
        ui_Tips_Container.SetActive( false );
    }

    /*
    * Called when we click on our Ready button.
    * 
    * We want to change our local status once we click, and set it back when
    * we unclick. We will then attempt to start the game when the system
    * begins.
    * 
    * Note that the button is off by default, if our ready system is off, we will need to enable this
    * button for the player to click.
    */
    public void ClickReadyButton()
    {
        if ( mArenaStateManager.instance.isOnline )
        {
            if ( !isReady )
            {
                isReady = true;

                ExitGames.Client.Photon.Hashtable nHash = new ExitGames.Client.Photon.Hashtable();
                nHash.Add( "Ready", 1 );

                // The ready flag goes out as a player property so both clients see it. Starting
                // the match happens elsewhere, not here.
                PhotonNetwork.player.SetCustomProperties( nHash );
            } else
            {
                isReady = false;

                ExitGames.Client.Photon.Hashtable nHash = new ExitGames.Client.Photon.Hashtable();
                nHash.Add( "Ready", 0 );

                PhotonNetwork.player.SetCustomProperties( nHash );
            }
        }else
        {
            //We are starting an offline match, so we dont need to
            //worry about updating all other players
            mArenaStateManager.instance.SetState(mArenaStateManager.InGameState.KICK_OFF, false);
            P1_Ready_Icon.color = Color.green;

            startContainer.SetActive( false );
        }
    }

    public void CompleteMatch()
    {
        bool hasLocalWon = false;

        online_Container.SetActive( false );
        offline_Container.SetActive( false );

        // The overlay is shown and the controls are turned off before the result is decided, so
        // input stops as soon as the match ends.
        instance.SetUIActive();
        mArenaController.instance.SetControlsInactive();
        
        if( !mArenaStateManager.instance.isOnline)
        {
            //Set endgame state depending on whether we won or not
            if (mArenaController.instance.score_local == mArenaController.instance.score_visiting)
            {
                heading_Text.text = "DRAW";
            }
            else if (mArenaController.instance.mTeamID == 0 && mArenaController.instance.score_local > mArenaController.instance.score_visiting)
            {
                heading_Text.text = "VICTORY";
                hasLocalWon = true;
            }else
            {
                heading_Text.text = "DEFEAT";
            }
        }
        else
        {
            //Set endgame state depending on whether we won or not
            if ( mArenaController.instance.score_local == mArenaController.instance.score_visiting )
            {
                heading_Text.text = "DRAW";
            } else if ( mArenaController.instance.mTeamID == 0 && mArenaController.instance.score_local > mArenaController.instance.score_visiting
                            || mArenaController.instance.mTeamID == 1 && mArenaController.instance.score_local < mArenaController.instance.score_visiting )
            {
                heading_Text.text = "VICTORY";
                hasLocalWon = true;
            } else
            {
                heading_Text.text = "DEFEAT";
            }
        }
        

        //We will not be adding money and xp through here, only updating
        //their ui
        if ( mArenaStateManager.instance.isOnline )
        {
            // Progress before the win is XP over the XP needed for the current level. For example,
            // 150 of 300 gives 0.5.
            float abs_Start = (float)mConstants.getXP() / (float)mConstants.Get_Required_XP( mConstants.GetLevel() );

            online_XP_Fill_Bar.fillAmount = abs_Start;

            //update on end screen
            online_Level_Text.text = "Level " + mConstants.GetLevel().ToString();

            online_Container.SetActive( true );

            if (hasLocalWon)
            {
                // A win adds a flat 100 XP here. The end fill is read after adding, so a level up
                // shows as a lower ratio against the new level's requirement.
                mConstants.AddXP( 100 );

                float abs_End = (float)mConstants.getXP() / (float)mConstants.Get_Required_XP( mConstants.GetLevel() );

                StartCoroutine( WinRoutine( abs_Start, abs_End ) );
            }
        }else
        {
            offline_Container.SetActive( true );

            if( hasLocalWon )
            {
                //We should only give money if we actually started the match through
                //our normal campeign. If we enter from a random seed, we should
                //make the game not crash but set our money reward to 0.
                if( mDataManager.instance.active_Challenge_Data != null)
                {
                    mConstants.AddMoney( mDataManager.instance.active_Challenge_Data.moneyReward );
                    mCampeignData.instance.CompleteChallenge( mDataManager.instance.activeLevelIndex,
                                                                mDataManager.instance.activeChallengeID );

                    offline_Gold_Text.text = "Gained " + mDataManager.instance.active_Challenge_Data.moneyReward + " Gold";
                } else
                {
                    offline_Gold_Text.text = "RAN FROM ARENA SCENE: SAFETY CASE RAN HERE";
                }
            }else
            {
                offline_Gold_Text.text = "Gained 0 Gold";
            }
        }
    }

    public void Disconnect_Match()
    {
        startContainer.SetActive( false );
        online_Loading.SetActive( false );
        disconnect_Container.SetActive( true );
    }

    public void SetUIActive()
    {
        ui_Container.SetActive(true);
    }

    public void SetUIInActive()
    {
        ui_Container.SetActive( false );
        startContainer.SetActive( false );
    }

    public void ClickMainMenu()
    {
        if(PhotonNetwork.connected)
        {
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.Disconnect();
        }

        StartCoroutine( LoadScene( "MainMenu" ));
    }

    public void ClickRematch()
    {
        // A rematch reloads the current scene, so all match state is rebuilt from scratch.
        Application.LoadLevel( Application.loadedLevel );
    }

    private IEnumerator LoadScene(string _name)
    {
        yield return new WaitForSeconds( 0.1f );
        // The music is changed after the load request, so it relies on mGameManager surviving the
        // scene change.
        Application.LoadLevel( _name );

        mGameManager.instance.mMusic.clip = mGameManager.instance._BGM;
        mGameManager.instance.mMusic.Play();
    }

    private IEnumerator WinRoutine(float start_Fill, float end_Fill)
    {
        // An end ratio of exactly 0 is treated as a full bar, so the bar fills all the way and the
        // level up effect plays.
        if(end_Fill == 0)
        {
            end_Fill = 1.0f;
        }

        float delta = end_Fill - start_Fill;
        float t = 0;

        //Play the fill effect, complete loop and reset to the new level
        while (t < 2.0f)
        {
            // Over 2 seconds, 0.5 times t sweeps from 0 to 1. For example, going from 0.5 to 0.75
            // the bar passes 0.625 at t = 1.
            float fill_Ammount = 0.5f * ( delta * t ) + start_Fill;
            online_XP_Fill_Bar.fillAmount = fill_Ammount;

            yield return null;

            t += Time.deltaTime;
        }

        //If we reset back to zero, this is a level up, so do some flashy stuff
        //and increment our level display
        if( end_Fill == 1.0f )
        {
            t = 0;
            while (t < 1.0f)
            {
                // The colour comes from real time rather than t, so the blend only covers the
                // first quarter from red toward cyan.
                float lerp = Mathf.PingPong( Time.time, 1 ) / 4;
                online_XP_Fill_Bar.color = Color.Lerp( Color.red, Color.cyan, lerp );

                yield return null;

                t += Time.deltaTime;
            }

            online_XP_Fill_Bar.fillAmount = 0.0f;
            online_XP_Fill_Bar.color = Color.red;

            online_Level_Text.text = "Level " + mConstants.GetLevel().ToString();
        }
    }

    public void Click_Menu_Button()
    {
        menu_Button_Container.SetActive( true );

        if(!mArenaStateManager.instance.isOnline)
        {
            PauseResumeHUD.instance.OnClickMenuOpen();
        }
    }

    public void Menu_Button_Close()
    {
        menu_Button_Container.SetActive( false );

        if( !mArenaStateManager.instance.isOnline)
        {
            PauseResumeHUD.instance.OnClickMenuClosed();
        }
    }

    public void Leave_Game()
    {
        if ( PhotonNetwork.connected )
        {
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.Disconnect();
        }

        // Time scale is reset so the next scene does not inherit a paused match.
        Time.timeScale = 1.0f;

        StartCoroutine( LoadScene( "MainMenu" ) );
    }

    /*
     * This is a cheat that allows us to score at our own goal
     * for testing.
     */
    public void SCORE_CHEAT()
    {
        // Scores into the player's own goal: team 0 passes 1 and team 1 passes 0.
        if(mArenaController.instance.mTeamID == 0)
        {
            mArenaController.instance.Score_Goal( 1, true );
        }else
        {
            mArenaController.instance.Score_Goal( 0, true );
        }
    }
}
