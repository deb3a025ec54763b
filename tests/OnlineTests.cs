// Matchmaking and the online match through the host's scenes and the simulated remote client,
// then the rules they rest on.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class OnlineTests
{
    /// <summary>
    /// Status and FriendStatus read the texts the ranked search and the friends panel show, so the
    /// tests can compare them with exact messages.
    /// </summary>
    static string Status { get { return mOnlineUI.instance.Global_Text.text; } }
    static string FriendStatus { get { return mOnlineUI.instance.friend_Global_Text.text; } }
    /// <summary>
    /// True as soon as any entry of the remote's log contains the fragment; on an empty log it is
    /// false.
    /// </summary>
    static bool Logged(string part) { return PhotonRemote.Log.Any(l => l.Contains(part)); }

    /// <summary>
    /// The remote hosts a room in the SQL lobby, and c0 becomes that room's C0 value. The lobby
    /// tests treat C0 as the host's level: a room this client opens at level 1 carries C0 = 1, and
    /// at level 10 it carries 10.
    /// </summary>
    static void RemoteHosts(string room, int c0) { PhotonRemote.HostRoom(room, c0, null, LobbyType.SqlLobby, "Remote", RemoteCommands.DefaultLineUp()); }

    /// <summary>A named player at the main menu with the online panel open.</summary>
    static void Panel()
    {
        // A fresh data folder for each test keeps a saved name or progress from one test out of
        // the next.
        MenuHost.Named(MenuHost.NewDir());
        MenuHost.Call("mMainMenuController ClickOnline");
    }

    /// <summary>Creates private room ABC and lets the remote join it with this line-up.</summary>
    static void RemoteJoins(Hashtable lineUp)
    {
        Panel();
        // The room is typed in lower case but is reported as ABC, so the remote must join it under
        // the upper-case name.
        MenuHost.Call("mOnlineUI ClickFreindsButton");
        Host.Run("type mOnlineUI.iField abc");
        MenuHost.Call("mOnlineUI ClickCreate");
        // These frames let the room creation finish before the remote joins; the join's result is
        // asserted so that a failure stops the test here.
        Host.Frames(3);
        Assert.True(PhotonRemote.Join("Rita", lineUp));
        Host.Frames(2);
    }

    /// <summary>This client as master in the Arena with both LOADED and Ready: kick-off.</summary>
    static void KickOff()
    {
        // The order matters: the remote joins, a second passes for the Arena scene to load, the
        // remote reports LOADED, and then both sides set Ready. Callers expect the KICK_OFF state
        // after this returns.
        RemoteJoins(RemoteCommands.DefaultLineUp());
        Host.Seconds(1);
        PhotonRemote.SetProperties(new Hashtable { { "LOADED", 1 } });
        Host.Frames(3);
        MenuHost.Call("MatchUIController ClickReadyButton");
        PhotonRemote.SetProperties(new Hashtable { { "Ready", 1 } });
        Host.Frames(3);
    }

    /// <summary>
    /// Remote RPCs that target the ball are addressed to this view ID.
    /// </summary>
    static int BallView { get { return mArenaController.instance.Ball.photonView.viewID; } }

    /// <summary>
    /// The remote, as master, sends the set-up InitScene sends (as `remote log` shows it when this
    /// client is master): the ball, the eight players at the spawn spots with their slots and AI, the rolls.
    /// </summary>
    static void RemoteSetsUp()
    {
        var a = mArenaController.instance;
        // Slots 0..3 are the local team and 4..7 are the visitors. The IDs list puts P05..P08 on
        // the local side and P01..P04 on the visitor side.
        Transform[] at = { a.localPosition1, a.localPosition2, a.localPosition3, a.localGoalie, a.visitorPosition1, a.visitorPosition2, a.visitorPosition3, a.visitorGoalie };
        string[] ids = { "P05", "P06", "P07", "P08", "P01", "P02", "P03", "P04" };
        PhotonRemote.SetProperties(new Hashtable { { "LOADED", 1 } });
        // Instantiate returns the ball's view ID, and the players that follow are addressed as
        // ball + 1 .. ball + 8 in the order they are spawned.
        int ball = PhotonRemote.Instantiate("Ball", a.ball_Pos.position, Quaternion.identity);
        PhotonRemote.Rpc(ball, "Set_Ball");
        for (int i = 0; i < 8; i++)
        {
            PhotonRemote.Instantiate("Lacrosse_Player", at[i].position, Quaternion.identity);
            // Only the visitor slots (i = 4..7) get SetOwnership, which is why this client, on
            // team 1, owns playersVisit[0] afterwards.
            if (i > 3) PhotonRemote.Rpc(ball + 1 + i, "SetOwnership");
            PhotonRemote.Rpc(ball + 1 + i, "SetPlayerOnClients", i, ids[i], "STICK_DEFAULT", "JERSEY_DEFAULT", "SHOES_DEFAULT");
        }
        PhotonRemote.Rpc(ball, "Init_AI");
        // i % 4 == 3 selects the goalie slots, so slots 3 and 7 send 1 and the other six send 0.
        for (int i = 0; i < 8; i++) PhotonRemote.Rpc(ball + 1 + i, "SetAIOnClients", i % 4 == 3 ? 1 : 0);
        PhotonRemote.Rpc(ball, "Transition_Fade");
        PhotonRemote.Rpc(ball, "SetArenaOnlineState", (int)mArenaStateManager.InGameState.WAITING_ON_PLAYERS);
        // Only the four local-team players (views ball + 1 .. ball + 4) receive the
        // precalculation.
        for (int i = 1; i <= 4; i++) PhotonRemote.Rpc(ball + i, "Network_Block_Precalculation", 100f);
    }

    [Fact]
    public void PanelPrivateRoomsAndRankedSearchThroughTheMenu()
    {
        Panel();
        var ui = mOnlineUI.instance;
        // A fresh profile shows level 1 with an empty bar and the fourth team member's portrait
        // and name.
        Assert.Equal("Level\n1", ui.ranked_Text.text);
        Assert.Equal(0f, ui.level_Slider.fillAmount);
        Assert.Equal("P04", ui.portrait_4.sprite.name);
        Assert.Equal("Drew", ui.portrait_4_Text.text);

        // FAR carries C0 = 3, two levels above this player's level 1, so the ranked search further
        // down cannot match it at first.
        RemoteHosts("FAR", 3);
        MenuHost.Call("mOnlineUI ClickFreindsButton");
        // An empty room name is refused with a message and nothing is created.
        MenuHost.Call("mOnlineUI ClickCreate");
        Assert.Equal("You must enter a name for your room", FriendStatus);
        Host.Run("type mOnlineUI.iField abc");
        MenuHost.Call("mOnlineUI ClickCreate");
        Host.Frames(3);
        Assert.Equal("In room: ABC", FriendStatus);
        MenuHost.Call("mOnlineUI BackFromFreinds");
        Host.Frames(2);
        // Leaving the friends panel also drops the connection, so each later friends action starts
        // disconnected.
        Assert.False(PhotonNetwork.connected);
        MenuHost.Call("mOnlineUI ClickFreindsButton");
        Host.Run("type mOnlineUI.iField far");
        MenuHost.Call("mOnlineUI ClickCreate");
        Host.Frames(3);
        // The name is checked against the remote's existing room, and the client stays
        // disconnected after the refusal.
        Assert.Equal("Room with name: FAR already exists", FriendStatus);
        Assert.False(PhotonNetwork.connected);
        Host.Run("type mOnlineUI.iField nope");
        MenuHost.Call("mOnlineUI ClickJoin");
        Host.Frames(3);
        Assert.Equal("No room found with name NOPE", FriendStatus);
        Assert.False(PhotonNetwork.connected);
        MenuHost.Call("mOnlineUI BackFromFreinds");

        // ranked: the room two levels up is outside the first window, so the client opens its own
        MenuHost.Call("mOnlineUI OnClickRankedFindMatch");
        // With no room in range, the client opens its own room, tagged with its own level in C0.
        Host.Frames(4);
        Assert.Equal("Looking for opponent...", Status);
        Assert.Equal(1, PhotonNetwork.room.customProperties["C0"]);
        MenuHost.Call("mOnlineUI OnClickExit");
        Assert.False(ui.Main_Panel.activeSelf);
        Assert.False(PhotonNetwork.connected);

        // Back while the search is still starting or connecting ends it as well
        foreach (int frames in new[] { 0, 1 })
        {
            MenuHost.Call("mMainMenuController ClickOnline");
            MenuHost.Call("mOnlineUI OnClickRankedFindMatch");
            Host.Frames(frames);
            MenuHost.Call("mOnlineUI OnClickExit");
            PhotonRemote.ClearLog();
            Host.Seconds(10);
            Assert.Equal(mOnlineControl.update_State.not_Connecting, mOnlineControl.instance.networkState);
            Assert.Empty(PhotonRemote.Log);
        }

        // each retry leaves its room and searches one level wider: FAR is joined on the third attempt
        MenuHost.Call("mMainMenuController ClickOnline");
        MenuHost.Call("mOnlineUI OnClickRankedFindMatch");
        PhotonRemote.ClearLog();
        // The first two attempts each create a room and then leave it, which gives two LeaveRoom
        // entries and no Disconnect between retries. The third attempt reaches FAR and loads the
        // Arena.
        Host.Seconds(30);
        Assert.Equal(2, PhotonRemote.Log.Count(l => l.StartsWith("LeaveRoom")));
        Assert.False(Logged("Disconnect"));
        Assert.Equal("FAR", PhotonNetwork.room.name);
        Assert.Equal("Arena_Scene", Application.loadedLevelName);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OnlineMatchAsMasterAgainstTheRemoteClient()
    {
        KickOff();
        Assert.Equal("Arena_Scene", Application.loadedLevelName);
        // The LOADED property is sent under the name the menu set up, as player #1.
        Assert.True(Logged("PlayerProps #1 'Sam' {LOADED=1}"));
        // Nine views: the ball plus the eight players this master spawned.
        Assert.Equal(9, PhotonRemote.Views().Count);
        // Four SetOwnership calls, one for each of the remote side's players.
        Assert.Equal(4, PhotonRemote.Log.Count(l => l.EndsWith("SetOwnership()")));
        Assert.True(Logged("SetPlayerOnClients(7, \"P08\""));
        Assert.Equal(mArenaStateManager.InGameState.KICK_OFF, mArenaStateManager.instance.GetState());
        Assert.True(mArenaController.instance.Control_Obj.activeSelf);
        // The kick-off state gives way to PLAYING within 3.5 seconds.
        Host.Seconds(3.5f);
        Assert.Equal(mArenaStateManager.InGameState.PLAYING, mArenaStateManager.instance.GetState());

        // A remote goal for team 0 raises score_visiting on this client.
        PhotonRemote.Rpc(BallView, "Network_Goal", 0);
        Host.Frames(2);
        Assert.Equal(1, mArenaController.instance.score_visiting);

        var chat = mOnlineChat.instance;
        Assert.True(chat.chat_Button.gameObject.activeSelf);
        // Each call of ClickChat toggles the chat panel.
        MenuHost.Call("mOnlineChat ClickChat");
        Assert.True(chat.panel.activeSelf);
        MenuHost.Call("mOnlineChat ClickChat");
        Assert.False(chat.panel.activeSelf);
        Assert.StartsWith("PING: ", Object.FindObjectOfType<NetWork_Status>().GetComponent<UnityEngine.UI.Text>().text);

        // When the remote leaves, the disconnect dialog appears. From there, Main Menu disconnects
        // and loads the MainMenu scene.
        PhotonRemote.Leave();
        Host.Frames(2);
        Assert.True(MatchUIController.instance.disconnect_Container.activeSelf);
        MenuHost.Call("MatchUIController ClickMainMenu");
        Host.Seconds(1);
        Assert.False(PhotonNetwork.connected);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OnlineMatchAsNonMasterWithTheRemoteAsMaster()
    {
        Panel();
        // The remote's room carries C0 = 1, the player's own level, so the first search joins it
        // and this client is not master. The scene then waits in INIT_SCENE until the master's
        // set-up arrives.
        RemoteHosts("R1", 1);
        MenuHost.Call("mOnlineUI OnClickRankedFindMatch");
        Host.Seconds(1);
        Assert.False(PhotonNetwork.isMasterClient);
        Assert.Equal(mArenaStateManager.InGameState.INIT_SCENE, mArenaStateManager.instance.GetState());
        RemoteSetsUp();
        Host.Frames(2);
        var a = mArenaController.instance;
        // After the set-up, this client is team 1 and owns visitor slot 0 (P01), while the
        // local-team views belong to the remote.
        Assert.Equal(1, a.mTeamID);
        Assert.Equal("P01", a.playersVisit[0].m_Data.GetPlayerID());
        Assert.True(a.playersVisit[0].photonView.isMine);
        Assert.False(a.playersLocal[0].photonView.isMine);
        MenuHost.Call("MatchUIController ClickReadyButton");
        PhotonRemote.SetProperties(new Hashtable { { "Ready", 1 } });
        Host.Frames(3);
        // After Ready, the ball's input player is visitor slot 2.
        Assert.Same(a.playersVisit[2].gameObject, a.Ball.inputPlayer);
        Host.Seconds(3.5f);
        Assert.Equal(mArenaStateManager.InGameState.PLAYING, mArenaStateManager.instance.GetState());

        // the remote's shot is replayed once its 0.1 s wind-up has passed since its stamp
        Vector3 kickOff = a.Ball.transform.position;
        mPlayerControl shooter = a.playersLocal[0];
        // The remote first hands the ball to player 0 at the kick-off spot. Both messages carry
        // the current network time as their stamp.
        PhotonRemote.Rpc(BallView, "ChangeBallOwnerNetwork", 0, kickOff, Quaternion.identity, Vector3.zero, PhotonNetwork.time);
        Host.Frames(2);
        PhotonRemote.Rpc(shooter.photonView.viewID, "NETWORK_Shoot", PhotonNetwork.time, new Vector3(0, 1, 9), shooter.transform.position + Vector3.up, 0.5f);
        Host.Frames(2);
        // Two frames after the shot message the shooter still holds the ball; six frames later the
        // ball is in the Shot state.
        Assert.Same(shooter.gameObject, a.Ball.owner);
        Host.Frames(6);
        Assert.Equal(mBallStateManager.Ball_State.Shot, mBallStateManager.instance.GetState());
        // The ball is reset locally to a free ball at the kick-off spot, so this client's own
        // attack starts from a known position.
        a.Ball.ChangeOwner(null, false);
        a.Ball.SetVelocity(Vector3.zero, false);
        a.Ball.transform.position = kickOff;
        mBallStateManager.instance.SetState(mBallStateManager.Ball_State.Free, false);

        // this client takes the ball and shoots past the remote's goalie; the remote's goal counts too
        foreach (string l in new[] { "stick 1 0 30", "key w 40", "call mArenaInput PressB", "frames 40", "call mArenaInput ReleaseB", "seconds 1" }) Host.Run(l);
        Assert.Equal(1, a.score_visiting);
        // This client's own goal counts as score_visiting and is sent to the remote as
        // Network_Goal(0).
        Assert.True(Logged("Network_Goal(0)"));
        PhotonRemote.Rpc(BallView, "Network_Goal", 1);
        Host.Frames(2);
        Assert.Equal(1, a.score_local);
        // Four SCORE_CHEAT calls finish the match; the win takes the player from level 1 to level
        // 2.
        for (int i = 0; i < 4; i++) MenuHost.Call("MatchUIController SCORE_CHEAT");
        Host.Frames(2);
        Assert.Equal("VICTORY", MatchUIController.instance.heading_Text.text);
        Assert.Equal(2, mConstants.GetLevel());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LobbyFilterAdmitsTheOwnLevelAndWidensOneLevelEachSideUpToThree()
    {
        // the search count after a room was made (2), and one past the cap (5 → 3)
        foreach (var (attempts, expected) in new[] { (1f, (string)null), (2f, "L9"), (5f, "L12") })
        {
            MenuHost.Named(MenuHost.NewDir());
            // The level is set to 10 before the panel opens, so the search filters around 10.
            PlayerPrefs.SetInt("ONLINE_LEVEL", 10);
            RemoteHosts("L7", 7);
            RemoteHosts("L12", 12);
            RemoteHosts("L9", 9);
            MenuHost.Call("mMainMenuController ClickOnline");
            MenuHost.Call("mOnlineUI OnClickRankedFindMatch");
            Host.Frames(1);
            // The private attempt counter is overwritten one frame after the search starts, and
            // the following frames run the search with that count.
            typeof(mOnlineControl).GetField("num_Attempts_To_Join", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mOnlineControl.instance, attempts);
            Host.Frames(3);
            if (expected == null) Assert.Equal(10, PhotonNetwork.room.customProperties["C0"]);
            else Assert.Equal(expected, PhotonNetwork.room.name);
        }
    }

    [Fact]
    public void OpposingTeamIsBuiltFromTheRemotePlayersProperties()
    {
        Hashtable lineUp = RemoteCommands.DefaultLineUp();
        // Only player 1's ID and stick and the goalie's ID and shoes are overridden. Player 2
        // keeps the default line-up's P06, which shows that untouched keys fall back to the
        // defaults.
        lineUp["P1_ID"] = "P07";
        lineUp["P1_STICK"] = "STICK_03";
        lineUp["G_ID"] = "P01";
        lineUp["G_SHOES"] = "SHOES_02";
        RemoteJoins(lineUp);
        mTeamData team = mDataManager.instance.GetOpposingTeam();
        // The opposing team takes its name from the remote player's nickname.
        Assert.Equal("Rita", team.GetTeamName());
        Assert.Equal("P07", team.GetPlayer1().GetPlayerID());
        Assert.Equal("STICK_03", team.GetPlayer1().GetStick().mID);
        Assert.Equal("P06", team.GetPlayer2().GetPlayerID());
        Assert.Equal("P01", team.GetGoalie().GetPlayerID());
        Assert.Equal("SHOES_02", team.GetGoalie().GetShoes().mID);
    }

    [Fact]
    public void WinFillsTheXpBarThenLevelsUpDroppingTheSurplus()
    {
        KickOff();
        // 80 XP is set after kick-off and before the win, so the end screen animates from 0.8 of
        // the bar.
        PlayerPrefs.SetInt("ONLINE_EXP", 80);
        for (int i = 0; i < mConstants.NUM_GOALS_TO_WIN; i++) PhotonRemote.Rpc(BallView, "Network_Goal", 1);
        Host.Frames(6);
        var ui = MatchUIController.instance;
        Assert.Equal("VICTORY", ui.heading_Text.text);
        Assert.Equal("Level 1", ui.online_Level_Text.text);
        Assert.InRange(ui.online_XP_Fill_Bar.fillAmount, 0.8f, 0.85f);
        Host.Seconds(1);
        // The fill rises over time: between 0.85 and 0.95 after one second.
        Assert.InRange(ui.online_XP_Fill_Bar.fillAmount, 0.85f, 0.95f);
        Host.Seconds(2.5f);
        // When the bar fills, the level goes to 2 and both the bar and the stored XP drop to 0, so
        // the surplus is not carried over.
        Assert.Equal(0f, ui.online_XP_Fill_Bar.fillAmount);
        Assert.Equal("Level 2", ui.online_Level_Text.text);
        Assert.Equal(2, mConstants.GetLevel());
        Assert.Equal(0, mConstants.getXP());
    }

    [Fact]
    public void StaleBallMessagesAreDroppedByTheirTimestamps()
    {
        KickOff();
        Ball ball = mArenaController.instance.Ball;
        // The ball is stopped and made free, so any later movement or state change can only come
        // from the messages.
        ball.SetVelocity(Vector3.zero, false);
        mBallStateManager.instance.SetState(mBallStateManager.Ball_State.Free, false);
        double now = PhotonNetwork.time;
        Vector3 at = ball.transform.position;

        // These two messages are stamped one second in the past, so the ball must keep its x
        // position (to 2 decimals) and stay Free.
        PhotonRemote.Rpc(BallView, "NETWORK_Change_Velocity", new Vector3(3, 1, 3), Vector3.zero, now - 1);
        PhotonRemote.Rpc(BallView, "SetBallOnlineState", (int)mBallStateManager.Ball_State.Shot, now - 1);
        Host.Frames(1);
        Assert.Equal(at.x, ball.transform.position.x, 2);
        Assert.Equal(mBallStateManager.Ball_State.Free, mBallStateManager.instance.GetState());

        // The same messages stamped one second ahead are applied: x follows the message's first
        // vector to 1 decimal, and the state becomes Deflected.
        PhotonRemote.Rpc(BallView, "NETWORK_Change_Velocity", new Vector3(3, 1, 3), Vector3.zero, now + 1);
        PhotonRemote.Rpc(BallView, "SetBallOnlineState", (int)mBallStateManager.Ball_State.Deflected, now + 1);
        Host.Frames(1);
        Assert.Equal(3f, ball.transform.position.x, 1);
        Assert.Equal(mBallStateManager.Ball_State.Deflected, mBallStateManager.instance.GetState());

        // a stale ownership message cannot undo the owner, whatever state the ball came from
        mPlayerControl mine = mArenaController.instance.playersLocal[0], theirs = mArenaController.instance.playersVisit[0];
        // The opponent is put in CONTROLLING while this client owns the ball. The stale transfer
        // to the opponent's onlinePlayerID must leave the owner as it is.
        theirs.stateManager.SetState(mPlayerStateManager.Player_State.CONTROLLING, false);
        ball.ChangeOwner(mine, true);
        PhotonRemote.Rpc(BallView, "ChangeBallOwnerNetwork", theirs.onlinePlayerID, at, Quaternion.identity, Vector3.zero, now - 1);
        Host.Frames(1);
        Assert.Same(mine.gameObject, ball.owner);
    }
}
