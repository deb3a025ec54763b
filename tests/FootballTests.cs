// The soccer-style Football_Match scene through the host: the buttons into and out of it,
// CoreGame dressing both teams from the Teams files, the goal → kick-off cycle, the team select and
// the main menu's dressing.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class FootballTests
{
    static string NewDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "lax-football-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>A fresh engine with these prefs (key, value, …), then Football_Match loaded and started.</summary>
    static CoreGame Match(params string[] prefs)
    {
        Host.Start(NewDir(), 1);
        PlayerPrefs.SetString("KindCompetition", "Friendly");
        for (int i = 0; i < prefs.Length; i += 2) PlayerPrefs.SetString(prefs[i], prefs[i + 1]);
        // Scene 2 is loaded directly instead of through a menu button. The one frame that follows
        // lets the scene start up before CoreGame is looked up, and the cast turns a missing
        // object into null.
        Engine.LoadSceneNow(2);
        Host.Frames(1);
        return (CoreGame)Host.Find("CoreGame");
    }

    /// <summary>
    /// Mat reads shared materials from the first SkinnedMeshRenderer under the component. The tests
    /// read slot 0 for kit colour, unlit colour and number mask, and slot 1 for the second colour.
    /// </summary>
    static Material Mat(Component player, int i) { return player.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterials[i]; }
    /// <summary>
    /// Channels are given on the 0–255 scale and divided as floats, so Rgb(0, 40, 104) is (0,
    /// 0.157, 0.408) with alpha left at 1 by the three-argument Color constructor.
    /// </summary>
    static Color Rgb(float r, float g, float b) { return new Color(r / 255, g / 255, b / 255); }
    static GoalKeeper Keeper(string tag) { return GameObject.FindGameObjectWithTag(tag).GetComponent<GoalKeeper>(); }
    /// <summary>
    /// The name of the clip the Animation component is playing, compared below with names such as
    /// "rest" and "gk_throw_up".
    /// </summary>
    static string Playing(Component c) { return c.GetComponent<Animation>().playing; }

    [Fact]
    public void PlayFromTheMenuOpensTheMatchWithTheDefaultTeamsAndHomeReturnsFromAPause()
    {
        Host.Start(NewDir(), 1);
        // The menu gets 4.5 simulated seconds before the Play click, and eight frames after it so
        // the scene change completes before the level name is checked.
        Host.Seconds(4.5f);
        Host.Run("call PlayMatchHUD OnClick");
        Host.Frames(8);
        Assert.Equal("Football_Match", Application.loadedLevelName);
        var core = (CoreGame)Host.Find("CoreGame");
        Assert.Equal(CoreGame.eKindCompetition.FRIENDLY, core.kindCompetition);
        // No difficulty was stored on this fresh directory, so "Medium" here is the value the
        // match writes back itself.
        Assert.Equal("Medium", PlayerPrefs.GetString("LevelOfDifficulty"));
        Assert.Equal(Rgb(0, 40, 104), Mat(core.playersLocal[0], 0).color);
        Assert.Equal(Rgb(30, 30, 30), Mat(core.playersVisit[0], 0).color);

        // Setting timeScale to 0 stands for a pause. Home must put it back to 1, or the menu
        // loaded next would run with frozen scaled time.
        Time.timeScale = 0;
        Host.Run("call HomeButtonHUD OnClick");
        Host.Seconds(1.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("MainMenu", Application.loadedLevelName);

        // FriendlyMatch goes to Arena_Scene, not Football_Match, and records the competition kind
        // as "Friendly".
        Host.Run("call FriendlyMatch OnClick");
        Host.Frames(8);
        Assert.Equal("Arena_Scene", Application.loadedLevelName);
        Assert.Equal("Friendly", PlayerPrefs.GetString("KindCompetition"));
    }

    [Fact]
    public void StoredTeamsAreDressedFromTheirFilesAndTheDifficultyIsRead()
    {
        CoreGame core = Match("Local", "France", "Visit", "Spain", "LevelOfDifficulty", "Hard");
        Assert.Equal(CoreGame.LevelOfDifficulty.HARD, core.difficulty);
        // Expected role and kit number for each of the four slots, by index. Both teams use the
        // same role order, and only slot 0 gets speed 6 while the others get 5.
        var types = new[] { Player.TypePlayer.ATTACKER, Player.TypePlayer.DEFENDER, Player.TypePlayer.MIDDLER, Player.TypePlayer.MIDDLER };
        string[] numbers = { "2", "3", "4", "9" };
        for (int i = 0; i < 4; i++)
        {
            Player p = core.playersLocal[i];
            Assert.Equal(Rgb(0, 35, 149), Mat(p, 0).color);
            // The kit colour is checked both through Material.color and through the "_UnlitColor"
            // shader property, so dressing must set both of them.
            Assert.Equal(Rgb(0, 35, 149), Mat(p, 0).GetColor("_UnlitColor"));
            Assert.Equal(Rgb(255, 205, 170), Mat(p, 1).color);
            Assert.Equal("Number_" + numbers[i], Mat(p, 0).GetTexture("_DetailMaskTex").name);
            Assert.Equal(types[i], p.type);
            Assert.Equal("Player " + (i + 1), p.Name);
            Assert.Equal(i == 0 ? 6f : 5f, p.Speed);
            Assert.Equal(Rgb(198, 11, 30), Mat(core.playersVisit[i], 0).color);
            Assert.Equal(types[i], core.playersVisit[i].type);
        }
        Assert.Equal("Spain", GameObject.Find("Visit_Shield").GetComponent<SpriteRenderer>().sprite.name);

        // a stored online match with no connection goes back to the menu
        Host.Start(NewDir(), 1);
        // A fresh Host.Start clears the Friendly default that Match sets. With "Online" stored and
        // no connection, one frame is enough to land back on MainMenu.
        PlayerPrefs.SetString("KindCompetition", "Online");
        Engine.LoadSceneNow(2);
        Host.Frames(1);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void LocalGoalCelebratesThenTheOpponentKeeperThrowsInAndKickOffResetsThePlayers()
    {
        CoreGame core = Match();
        Player striker = core.playersLocal[0];
        // The striker is moved well away from where kick-off puts him, so the reset to (0, 0, -3)
        // checked later cannot pass by accident.
        striker.transform.position = new Vector3(5f, 0f, 20f);
        // The scorer flag must be set before PRE_GOAL, since it decides which side celebrates. It
        // is cleared again once kick-off begins.
        core.scoredbylocal = true;
        core.SetState(CoreGame.InGameState.PRE_GOAL);
        Host.Frames(1);
        Assert.Equal(CoreGame.InGameState.GOAL, core.GetState());
        Assert.All(core.playersLocal, p => Assert.Equal(Player.Player_State.CELEBRATION, p.state));
        Assert.All(core.playersVisit, p => Assert.Equal(Player.Player_State.SAD, p.state));
        Assert.Equal("rest", Playing(striker));
        // A second frame is needed before both keepers are checked for the "rest" clip.
        Host.Frames(1);
        GoalKeeper opponent = Keeper("GoalKeeper_Opponent"), keeper = Keeper("GoalKeeper");
        Assert.Equal("rest", Playing(opponent));
        Assert.Equal("rest", Playing(keeper));

        int frames = 0;
        // Counts the frames spent in GOAL. The cap of 300 stops a stuck state from hanging the
        // test, and the 235–245 window allows a few frames of slack.
        while (core.GetState() == CoreGame.InGameState.GOAL && frames < 300) { Host.Frames(1); frames++; }
        Assert.InRange(frames, 235, 245);
        // One more frame reaches KICK_OFF. The conceding side's keeper then holds the ball with a
        // kinematic body, plays the throw clip and is in PASS_HAND, while the scoring side's
        // keeper rests.
        Host.Frames(1);
        Assert.Equal(CoreGame.InGameState.KICK_OFF, core.GetState());
        Assert.Same(opponent.gameObject, core.Ball.owner);
        Assert.True(core.Ball.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal("gk_throw_up", Playing(opponent));
        Assert.Equal(GoalKeeper.GoalKeeper_State.PASS_HAND, opponent.state);
        Assert.Equal(GoalKeeper.GoalKeeper_State.RESTING, keeper.state);
        Assert.False(core.scoredbylocal);

        // Kick-off lasts a single frame: the next one is PLAYING, with the striker back at his
        // start spot and every visitor moving on his own.
        Host.Frames(1);
        Assert.Equal(CoreGame.InGameState.PLAYING, core.GetState());
        Assert.Equal(new Vector3(0f, 0f, -3f), striker.transform.position);
        Assert.All(core.playersVisit, p => Assert.Equal(Player.Player_State.MOVE_AUTOMATIC, p.state));

        // the throw leaves the keeper toward the locals' half and the ball comes to rest on the field
        Host.Seconds(1);
        // One second later the ball has been released: it has no owner, it is under physics again
        // and the keeper is back to RESTING.
        Assert.Null(core.Ball.owner);
        Assert.False(core.Ball.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(GoalKeeper.GoalKeeper_State.RESTING, opponent.state);
        Host.Seconds(3);
        // Three more seconds let the thrown ball settle between z 0 and 20, near ground height and
        // almost still. The whole match sequence must also log no engine error.
        Assert.InRange(core.Ball.transform.position.z, 0f, 20f);
        Assert.InRange(core.Ball.transform.position.y, 0.1f, 0.2f);
        Assert.True(core.Ball.GetComponent<Rigidbody>().velocity.magnitude < 0.1f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TeamSelectWrapsAtBothEndsAndResumesFromTheStoredTeam()
    {
        Match();
        // Down steps forward (Argentina, then Brazil) and Up steps back. Each click writes the
        // choice to the "Local" pref at once.
        Host.Run("call OnClickDown OnClick");
        Assert.Equal("Argentina", PlayerPrefs.GetString("Local"));
        Host.Run("call OnClickDown OnClick");
        Assert.Equal("Brazil", PlayerPrefs.GetString("Local"));
        Host.Run("call OnClickUp OnClick");
        Assert.Equal("Argentina", PlayerPrefs.GetString("Local"));

        Host.Run("call PlayMatchHUD OnClick");
        Host.Frames(8);
        Assert.Equal(Rgb(117, 170, 219), Mat(((CoreGame)Host.Find("CoreGame")).playersLocal[0], 0).color);
        // After the reload the select resumes from the stored Argentina, so Up wraps past the
        // start of the list to EEUU.
        Host.Run("call OnClickUp OnClick");
        Assert.Equal("EEUU", PlayerPrefs.GetString("Local"));
    }

    [Fact]
    public void MenuDressingSizesTheLogoFadesThroughTheKitsAndScrollsInALoop()
    {
        Host.Start(NewDir(), 1);
        Host.Frames(1);
        // The logo inset expected for the host's screen size is 480 by 480 at (400, 540).
        Assert.Equal(new Rect(400f, 540f, 480f, 480f), GameObject.Find("Menu_Logo").GetComponent<GUITexture>().pixelInset);
        AnimatorStateInfo idle = GameObject.Find("Menu_Idle_1").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        Assert.True(idle.IsName("Idle"));
        // After one frame the idle animation must already be running but not yet near its end.
        Assert.InRange(idle.normalizedTime, 0.01f, 0.79f);

        Material front = Mat(GameObject.Find("Menu_Player").transform, 0);
        Material back = Mat(GameObject.Find("Menu_Player_Back").transform, 0);
        // At 3.5 s the kits are mid-fade. The front material has switched to a transparent shader,
        // both alphas are near 0.5, and the back already shows the next kit.
        Host.Seconds(3.5f);
        Assert.Equal("Transparent/Diffuse", front.shader.name);
        Assert.InRange(front.color.a, 0.45f, 0.55f);
        Assert.InRange(back.color.a, 0.45f, 0.55f);
        Assert.Equal("player_EEUU_texture", back.mainTexture.name);
        Host.Seconds(1.5f);
        // By 5 s the front has taken over the back's texture, and by 9.5 s the cycle has moved on
        // to the next kit.
        Assert.Equal("player_EEUU_texture", front.mainTexture.name);
        Host.Seconds(4.5f);
        Assert.Equal("player_England_texture", front.mainTexture.name);

        Transform scroll = GameObject.Find("Menu_Scroll").transform;
        // The scroll is sampled at about 20 s and about 41 s after start. x goes from near 0 to
        // about −5.5 while z stays at −1.7, checked to three decimals.
        Host.Seconds(10.5f);
        Assert.InRange(scroll.position.x, -0.2f, 0.2f);
        Assert.Equal(-1.7f, scroll.position.z, 3);
        Host.Seconds(21f);
        Assert.InRange(scroll.position.x, -5.7f, -5.2f);
    }
}
