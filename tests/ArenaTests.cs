// The offline match and the end of a campaign challenge, through the host's Arena scene, then the rules the match rests on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArenaTests
{
    static mArenaController A { get { return mArenaController.instance; } }
    static mArenaStateManager.InGameState MatchState { get { return mArenaStateManager.instance.GetState(); } }
    static void Run(params string[] lines) { foreach (string l in lines) Host.Run(l); }

    /// <summary>A fresh engine, a named player, and level 1's challenge started from the campaign.</summary>
    static void ToArena(int challenge)
    {
        string dir = Path.Combine(Path.GetTempPath(), "lax-arena-" + Guid.NewGuid().ToString("N"));
        Host.Start(dir, 1);
        Host.Frames(1);
        if (challenge > 1) mConstants.UnlockID("C1_" + (challenge - 1));
        Run("type mMainMenuController.nameField Sam", "call mMainMenuController ClickCreateNewAccount",
            "call mMainMenuController ClickCampeign", "frames 2", "call mCampeignUI ClickLevel 1",
            "call mCampeignUI ClickChallenge " + challenge, "call mCampeignUI StartButtonClicked", "seconds 1");
    }

    static void KickOff() { Run("call MatchUIController ClickReadyButton", "seconds 3.2"); }

    static mPlayerStatManager Stats(mPlayerControl p)
    {
        p.m_Data.m_Stats = new mPlayerStatManager();
        return p.m_Data.m_Stats;
    }

    [Fact]
    public void TrainingMatchKicksOffPlaysPausesAndEndsInDefeat()
    {
        ToArena(1);
        var ui = MatchUIController.instance;
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(mArenaStateManager.InGameState.WAITING_ON_PLAYERS, MatchState);
        Assert.True(A.Homefield_Obj.activeSelf);
        Assert.False(A.Snowyfield_Obj.activeSelf);
        Assert.False(ui.fade_Transition.gameObject.activeSelf);
        Assert.Equal("Sam", ui.Local_Name.text);
        Assert.Equal("Training", ui.Visitor_Name.text);
        // training: the opposing field players are hidden, the goalie plays, the tips show
        Assert.All(A.playersVisit.Take(3), p => Assert.False(p.gameObject.activeSelf));
        Assert.True(A.playersVisit[3].gameObject.activeSelf);
        Assert.True(ui.ui_Tips_Container.activeSelf);
        Assert.Contains("Tips_Container/Close_Tips_Button [Button] interactable", Host.Show());

        Run("call MatchUIController ClickReadyButton", "seconds 1");
        Text clock = A.scorerTime.GetComponent<Text>();
        Assert.Equal(mArenaStateManager.InGameState.KICK_OFF, MatchState);
        Assert.True(clock.enabled);
        Assert.StartsWith("0", clock.text);
        Run("seconds 2.2");
        Assert.Equal(mArenaStateManager.InGameState.PLAYING, MatchState);
        Assert.False(clock.enabled);
        mPlayerControl me = A.playersLocal[2];
        Assert.Same(me.gameObject, A.Ball.inputPlayer);

        // W runs the input player onto the loose ball: it is carried on the stick
        Run("key w 40");
        Assert.Same(me.gameObject, A.Ball.owner);
        Assert.Same(me.playerEquipment.Stick_Ball_Point, A.Ball.transform.parent);
        Assert.True(me.transform.position.x < 0);

        // holding B charges, releasing shoots at the goal
        Run("call mArenaInput PressB", "frames 30");
        Assert.True(me.playerHud.Charge.fillAmount > 0.3f);
        Run("call mArenaInput ReleaseB", "frames 12");
        Assert.Null(A.Ball.owner);
        Assert.NotEqual(mBallStateManager.Ball_State.Owned, mBallStateManager.instance.GetState());

        // the pause menu stops the match clock
        Run("call MatchUIController Click_Menu_Button", "frames 1");
        Vector3 ball = A.Ball.transform.position, goalie = A.playersVisit[3].transform.position;
        Run("seconds 2");
        Assert.Equal(ball, A.Ball.transform.position);
        Assert.Equal(goalie, A.playersVisit[3].transform.position);
        Run("call MatchUIController Menu_Button_Close", "seconds 1");
        Assert.Equal(1f, Time.timeScale);

        // a visitors' goal: the ball is set at the restart spot after about 4 s, and play resumes
        // after the 3 s countdown, run again for this kick-off
        int before = A.score_visiting;
        A.Score_Goal(0, true);
        Assert.Equal(before + 1, A.score_visiting);
        Assert.Equal(mArenaStateManager.InGameState.PRE_GOAL, MatchState);
        Run("seconds 4.2");
        Assert.Equal(mArenaStateManager.InGameState.KICK_OFF, MatchState);
        Assert.StartsWith("02", clock.text);
        Run("seconds 3");
        Assert.Equal(mArenaStateManager.InGameState.PLAYING, MatchState);
        Assert.True(Vector3.Distance(A.ballPosVis.position, A.Ball.transform.position) < 1.5f);

        while (A.score_visiting < mConstants.NUM_GOALS_TO_WIN) A.Score_Goal(0, true);
        Run("frames 2");
        Assert.Equal(mArenaStateManager.InGameState.GAME_AT_DONE_MENU, MatchState);
        Assert.Equal("DEFEAT", ui.heading_Text.text);
        Assert.Equal("Gained 0 Gold", ui.offline_Gold_Text.text);
        Assert.False(A.Control_Obj.activeSelf);
        Assert.False(mConstants.isIDUnlocked("C1_1"));

        Run("call MatchUIController ClickRematch", "frames 2");
        Assert.Equal(0, A.score_visiting);
        Assert.Equal(mArenaStateManager.InGameState.WAITING_ON_PLAYERS, MatchState);

        // a teammate behind the camera, on its right, gets its edge arrow on the right
        Camera.main.transform.position = new Vector3(-2, 12, 0);
        A.playersLocal[0].transform.position = new Vector3(17, 0, 6);
        Private(mTargetingUI.instance, "UpdatePlayerArrows");
        Assert.True(mTargetingUI.instance.Arrow_P1.transform.localPosition.x > 0);
    }

    [Fact]
    public void CampaignWinPaysTheRewardAndOpensTheNextChallenge()
    {
        ToArena(1);
        KickOff();
        for (int i = 0; i < mConstants.NUM_GOALS_TO_WIN; i++) Run("call MatchUIController SCORE_CHEAT", "seconds 4.5");
        Assert.Equal("VICTORY", MatchUIController.instance.heading_Text.text);
        Assert.Equal("Gained 100 Gold", MatchUIController.instance.offline_Gold_Text.text);
        Assert.Equal(100, PlayerPrefs.GetInt(mConstants.PLAYER_MONEY_ID));

        Run("call MatchUIController Leave_Game", "seconds 1", "call mMainMenuController ClickCampeign", "frames 2", "call mCampeignUI ClickLevel 1");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Contains("\"First Match\"", Host.Show());
        Assert.DoesNotContain("Challenge2/Name [Text] \"Locked\"", Host.Show());

        // a friendly after it: the player's team (its own players) as opponent, and a win pays nothing
        Run("call mMainMenuController CloseCampeignOpenMainMenu", "call FriendlyMatch OnClick", "seconds 1");
        Assert.Equal("Custom Team", MatchUIController.instance.Visitor_Name.text);
        Assert.NotSame(A.playersLocal[0].m_Data, A.playersVisit[0].m_Data);
        KickOff();
        for (int i = 0; i < mConstants.NUM_GOALS_TO_WIN; i++) Run("call MatchUIController SCORE_CHEAT", "seconds 4.5");
        Assert.Equal(100, PlayerPrefs.GetInt(mConstants.PLAYER_MONEY_ID));
    }

    [Fact]
    public void SprintingIntoTheCarrierTacklesItAndTheBallDrops()
    {
        ToArena(2);
        KickOff();
        mPlayerControl me = A.playersLocal[2], carrier = A.playersVisit[2];
        me.transform.position = new Vector3(4, 0, 6);
        A.Ball.ChangeOwner(carrier, true);
        carrier.transform.position = me.transform.position + new Vector3(-4f, 0, 0);
        carrier.transform.eulerAngles = new Vector3(0, 270, 0);
        Run("call mArenaInput PressB", "key w 30");
        Assert.Equal(mPlayerStateManager.Player_State.HIT, carrier.stateManager.GetState());
        // W steers straight along -x, not toward the player's own spot off the centre
        Assert.Equal(6f, me.transform.position.z, 1);
        Run("frames 20");
        Assert.True(carrier.transform.position.y > 0.5f);
        Assert.Equal(mBallStateManager.Ball_State.Tackle_Drop, mBallStateManager.instance.GetState());
        // the ball drops along the line of the check
        Assert.InRange(A.Ball.transform.position.z, 5.25f, 6.75f);
        Run("seconds 2.2");
        Assert.Contains(carrier.stateManager.GetState(), new[] { mPlayerStateManager.Player_State.RESTING, mPlayerStateManager.Player_State.CONTROLLING });
    }

    [Fact]
    public void PathsAroundTheNetsGoByTheirCorners()
    {
        Engine.Reset();
        var ai = new GameObject("AI").AddComponent<mAIManager>();
        Assert.Equal(new Vector3(13, 0, 3), ai.GetPathingLocation(new Vector3(18, 0, 0), new Vector3(10, 0, 1)));
        Assert.Equal(new Vector3(-13, 0, -3), ai.GetPathingLocation(new Vector3(-18, 0, 0), new Vector3(-10, 0, -1)));
        // beside the net, a target behind it is reached along the back line
        Assert.Equal(new Vector3(17, 0, 5), ai.GetPathingLocation(new Vector3(18, 0, 0), new Vector3(15, 0, 5)));
        // from behind the net to the field: round the back corner on the target's side
        Assert.Equal(new Vector3(-17, 0, -3), ai.GetPathingLocation(new Vector3(-5, 0, -2), new Vector3(-18, 0, 1)));
        Assert.Equal(new Vector3(5, 0, 2), ai.GetPathingLocation(new Vector3(5, 0, 2), new Vector3(-5, 0, 0)));
    }

    [Fact]
    public void ZonesAreFoundByPointClaimedOnceAndAimedInside()
    {
        ToArena(1);
        mPositionData zones = mPositionData.instance;
        List<mFieldPointData> visitor = zones.GetAllFieldDataOnSide(0), local = zones.GetAllFieldDataOnSide(1);
        Assert.Same(visitor[2], zones.GetZoneAtPoint(new Vector3(-5, 0, 0)));
        Assert.Same(visitor[1], zones.GetZoneAtPoint(new Vector3(-5, 0, 4)));
        Assert.Same(visitor[0], zones.GetZoneAtPoint(new Vector3(-5, 0, -4)));
        Assert.Same(local[2], zones.GetZoneAtPoint(new Vector3(5, 0, 1)));
        Assert.Same(local[0], zones.GetZoneAtPoint(new Vector3(12, 0, 1)));

        GameObject p1 = A.playersLocal[0].gameObject, p2 = A.playersLocal[1].gameObject;
        zones.ResetData();
        Assert.True(zones.TryAddPlayerToPointData(p1, visitor[2]));
        Assert.False(zones.TryAddPlayerToPointData(p2, visitor[2]));
        Assert.False(zones.TryAddPlayerToPointData(p1, visitor[0]));
        zones.PlayerInputOverride(p2, visitor[2]);
        Assert.Null(zones.GetPlayerFPD(p1));
        Assert.Same(visitor[2], zones.GetPlayerFPD(p2));

        // a player off the zone's corner is sent to the nearest spot inside it
        Vector3 spot = visitor[2].GetPosition(new Vector3(5, 0, 9));
        Bounds box = mPositionData.instance.Visitor_Center.bounds;
        Assert.True(box.Contains(new Vector3(spot.x, box.center.y, spot.z)), spot.ToString());
    }

    [Fact]
    public void DefendersPairWithDifferentAttackers()
    {
        ToArena(1);
        float[] local = { 0f, 3f, 20f }, visit = { 2f, -3.5f, -20f };
        for (int i = 0; i < 3; i++)
        {
            A.playersLocal[i].transform.position = new Vector3(local[i], 0, 0);
            A.playersVisit[i].transform.position = new Vector3(visit[i], 0, 0);
        }
        Run("seconds 0.6");
        mAIManager ai = mAIManager.instance;
        Assert.Same(A.playersVisit[1], ai.CalculateDefensivePlayerTarget(A.playersLocal[0]));
        Assert.Same(A.playersVisit[0], ai.CalculateDefensivePlayerTarget(A.playersLocal[1]));
        Assert.Same(A.playersVisit[2], ai.CalculateDefensivePlayerTarget(A.playersLocal[2]));

        // an opponent that has this player second nearest is taken unless its own nearest has it
        // nearest in turn
        local = new[] { 8f, -7f, 1f };
        visit = new[] { 5f, -1f, 0f };
        for (int i = 0; i < 3; i++)
        {
            A.playersLocal[i].transform.position = new Vector3(local[i], 0, 0);
            A.playersVisit[i].transform.position = new Vector3(visit[i], 0, 0);
        }
        Run("seconds 0.6");
        for (int i = 0; i < 3; i++) Assert.Same(A.playersVisit[i], ai.CalculateDefensivePlayerTarget(A.playersLocal[i]));
    }

    /// <summary>Calls a private method of an object, as the frame loop would reach it.</summary>
    static void Private(object target, string method, params object[] args)
    {
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
    }

    [Fact]
    public void AiRulesAndAShotFromInsideTheGoalArea()
    {
        ToArena(2);
        mPlayerControl[] L = A.playersLocal, V = A.playersVisit;
        mAIManager ai = mAIManager.instance;

        // a loose ball: the nearest goes for it, the middle one to the spot on its side, the farthest across
        A.Ball.transform.position = new Vector3(0, 0.2f, 0);
        for (int i = 0; i < 3; i++) L[i].transform.position = new Vector3(new[] { 1f, 3f, 6f }[i], 0, 0);
        Assert.Equal(A.Ball.transform.position, ai.GetBallFreePosition(L[0]));
        Assert.Equal(new Vector3(12, 0, 8), ai.GetBallFreePosition(L[1]));
        Assert.Equal(new Vector3(-12, 0, -8), ai.GetBallFreePosition(L[2]));

        // a 5 degree turn of the marked player reads as 5 degrees
        Assert.InRange(mMathConstants.GetAngleBetweenTwoVectors(Quaternion.Euler(0, 5, 0) * Vector3.forward, Vector3.forward), 4.9f, 5.1f);

        // an opponent beyond the target does not block the lane
        L[0].transform.position = new Vector3(0, 0, 6);
        V[0].transform.position = new Vector3(-9, 0, 6);
        Assert.True(mMathConstants.isLineClear(L[0], new Vector3(-6, 0.25f, 6), null));

        // a target inside another player's avoidance circle is reached by its rim on the target's side
        L[2].transform.position = new Vector3(6, 0, 4);
        V[2].transform.position = new Vector3(7.8f, 0, 4);
        Private(V[2].stateManager.ai, "HandleMovement", new Vector3(6.5f, 0, 4.75f));
        Assert.True(V[2].rBody.velocity.z > 0, V[2].rBody.velocity.ToString());

        // a player checked toward the visitors' net does not land within 4 units of it
        V[1].transform.position = new Vector3(-12, 0, 1);
        L[1].transform.position = new Vector3(-9, 0, 1);
        L[1].eventManager.TacklePlayer(V[1]);
        Run("seconds 2");
        Assert.True(Vector2.Distance(new Vector2(-15, 0), new Vector2(V[1].transform.position.x, V[1].transform.position.z)) > 3.9f, V[1].transform.position.ToString());

        // team 0 shoots when its lane to the visitors' goal is clear, though one stands toward its own
        KickOff();
        L[0].transform.position = new Vector3(-8, 0, 0);
        V[0].transform.position = new Vector3(0, 0, 0);
        A.Ball.ChangeOwner(L[0], true);
        Kit.Set(L[0].stateManager.ai, "offensiveDecisionTimer", 1f);
        Private(L[0].stateManager.ai, "AI_Try_Shoot");
        Assert.Equal(mPlayerStateManager.Player_State.SHOOTING, L[0].stateManager.GetState());
        Run("seconds 1.5");

        // only the ball hitting the net is slowed, not a player running into it
        mBallStateManager.instance.SetState(mBallStateManager.Ball_State.Free, false);
        A.Ball.transform.position = new Vector3(0, 3, 0);
        A.Ball.SetVelocity(new Vector3(0, 0, 6), false);
        L[1].transform.position = new Vector3(-15.75f, 0, 0);
        Run("frames 1");
        Assert.True(A.Ball.GetVelocity().z > 5, A.Ball.GetVelocity().ToString());

        // a carrier standing in the goal area shoots: the shot is judged, not steered there forever
        L[2].transform.position = new Vector3(-14.8f, 0, 0);
        L[2].transform.eulerAngles = new Vector3(0, 270, 0);
        A.Ball.ChangeOwner(L[2], true);
        Run("frames 2", "call mArenaInput PressB", "frames 5", "call mArenaInput ReleaseB", "seconds 1");
        Assert.NotEqual(mBallStateManager.Ball_State.Shot, mBallStateManager.instance.GetState());
    }

    [Fact]
    public void InterceptAndGoalieSaveRollsMeetTheirThresholds()
    {
        ToArena(1);
        mPlayerControl passer = A.playersVisit[0], blocker = A.playersLocal[0], goalie = A.playersLocal[3];
        Stats(passer).SetBasePassing(70);
        Stats(blocker).SetBasePassBlocking(60);
        A.Ball.SetLastOwner(passer);
        Assert.False(mMathConstants.DoesPlayerIntercept(blocker, 59));
        Assert.True(mMathConstants.DoesPlayerIntercept(blocker, 60));

        var shooter = Stats(passer);
        shooter.SetBaseControl(100);
        shooter.SetBaseShooting(50);
        shooter.SetBaseShotStrength(40);
        Stats(goalie).SetBaseShotBlocking(60);
        A.Ball.Charge_Percent = 0.5f;
        A.Ball.releasePosition = new Vector3(5, 1.5f, 0);
        A.Ball.shootingDest = new Vector3(15, 1.5f, 0);
        // 85 + (60 - 50) - 0.5 * 40 + 20 * (1 - 100 / 125) = 79
        Assert.True(mMathConstants.DoesGoalieBlockShot(goalie, 78.9f));
        Assert.False(mMathConstants.DoesGoalieBlockShot(goalie, 79.1f));
    }

    [Fact]
    public void ShotsAimAtTheSideOfTheGoalTheShooterFaces()
    {
        ToArena(1);
        mCharacterEventManager events = A.playersLocal[2].eventManager;
        Vector3 visitGoal = new Vector3(-15, 0, 0), localGoal = new Vector3(15, 0, 0);
        Assert.Equal(new Vector3(-15, 1, 1.2f), events.HandleShotMath(visitGoal, new Vector3(-5, 0, 0), new Vector3(-1, 0, 1)));
        Assert.Equal(new Vector3(-15, 1, -1.2f), events.HandleShotMath(visitGoal, new Vector3(-5, 0, 0), new Vector3(-1, 0, -1)));
        Assert.Equal(new Vector3(15, 1, 1.2f), events.HandleShotMath(localGoal, new Vector3(5, 0, 0), new Vector3(1, 0, 1)));
        Vector3 straight = events.HandleShotMath(visitGoal, new Vector3(-5, 0, 2), new Vector3(-1, 0, -0.2f));
        Assert.Contains(straight.z, new[] { -0.5f, 0f, 0.5f });
    }

    [Fact]
    public void TackleConflictGoesToTheStrongerRestedPlayer()
    {
        ToArena(1);
        mPlayerControl a = A.playersLocal[0], b = A.playersVisit[0];
        var sa = Stats(a);
        sa.SetBaseTackling(80);
        sa.SetBaseEndurance(60);
        sa.TopOffStamina();
        var sb = Stats(b);
        sb.SetBaseTackling(100);
        sb.SetBaseEndurance(60);
        sb.TopOffStamina();
        sb.SetBaseEndurance(120);   // the pool stays at 60: half stamina, strength 50
        Assert.True(mMathConstants.ResolvesTackleConflict(a, b));
        Assert.False(mMathConstants.ResolvesTackleConflict(b, a));
        sb.SetBaseTackling(160);    // 80 each: a tie goes to the first
        Assert.True(mMathConstants.ResolvesTackleConflict(b, a));
    }

    [Fact]
    public void PassGoesToTheTeammateFacedNeverTheGoalie()
    {
        ToArena(1);
        mPlayerControl asker = A.playersLocal[2];
        asker.transform.position = Vector3.zero;
        A.playersLocal[0].transform.position = new Vector3(0, 0, 6);
        A.playersLocal[1].transform.position = new Vector3(-6, 0, 1);
        A.playersLocal[3].transform.position = new Vector3(-6, 0, 0);
        asker.transform.eulerAngles = new Vector3(0, 0, 0);
        Assert.Same(A.playersLocal[0], mMathConstants.GetBestPassTarget(0, asker));
        asker.transform.eulerAngles = new Vector3(0, 270, 0);
        Assert.Same(A.playersLocal[1], mMathConstants.GetBestPassTarget(0, asker));
    }
}
