// Start and save, through the host's MainMenu scene.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Shared steps of the menu tests: a fresh data folder, a named player past the splash.</summary>
static class MenuHost
{
    /// <summary>
    /// A GUID in the folder name gives every call its own folder, and the folder is created before
    /// it is returned.
    /// </summary>
    public static string NewDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "lax-menu-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>A fresh engine at the main menu with a name given.</summary>
    public static void Named(string dir)
    {
        Host.Start(dir, 1);
        Host.Frames(1);
        // The name panel appears only while no name is saved. After a restart on saved data it is
        // skipped, and the typing steps are left out.
        if (mMainMenuController.instance.Name_Panel.activeSelf)
        {
            Host.Run("type mMainMenuController.nameField Sam");
            Host.Run("call mMainMenuController ClickCreateNewAccount");
        }
    }

    /// <summary>
    /// Prefixes the line with "call", so callers pass "Type Method".
    /// </summary>
    public static void Call(string line) { Host.Run("call " + line); }

    /// <summary>From the main menu into the locker room, past its fade.</summary>
    public static void Locker()
    {
        Call("mMainMenuController ClickLockerRoom");
        // Waits 1.2 seconds so the locker room's fade has finished.
        Host.Seconds(1.2f);
    }

    public static mTeamData Team { get { return mDataManager.instance.GetActiveTeam(); } }
}

public class StartTests
{
    [Fact]
    public void FirstStartShowsSplashThenAsksForANameAndShowsTheTeam()
    {
        Host.Start(MenuHost.NewDir(), 1);
        Host.Frames(1);
        Assert.True(mGameManager.instance._SplashScreen.activeSelf);
        // Five seconds take the game past the splash screen and start the menu music.
        Host.Seconds(5);
        Assert.False(mGameManager.instance._SplashScreen.activeSelf);
        Assert.True(mGameManager.instance.mMusic.isPlaying);
        Assert.Equal("BGM_Menu", mGameManager.instance.mMusic.clip.name);
        // A new profile owns three gear items in total across sticks, jerseys and shoes, and has
        // six booster packs.
        Assert.Equal(3, mDataManager.instance.GetSticksOwned().Count + mDataManager.instance.GetJerseysOwned().Count + mDataManager.instance.GetShoesOwned().Count);
        Assert.Equal(6, mDataManager.instance.booster_Packs.Count);

        var menu = mMainMenuController.instance;
        Assert.True(menu.Name_Panel.activeSelf);
        Assert.False(menu.MainMenu.activeSelf);
        // Creating an account with an empty name field is refused, and the name panel stays open.
        MenuHost.Call("mMainMenuController ClickCreateNewAccount");
        Assert.True(menu.Name_Panel.activeSelf);

        Host.Run("type mMainMenuController.nameField Alice");
        MenuHost.Call("mMainMenuController ClickCreateNewAccount");
        Assert.False(menu.Name_Panel.activeSelf);
        Assert.True(menu.MainMenu.activeSelf);
        Assert.Equal("Alice", mConstants.GetPlayerName());

        // the four models wear the materials of P01..P04, the team in Player_Data.xml
        var models = UnityEngine.Object.FindObjectsOfType(typeof(mPlayerControl)).Cast<mPlayerControl>().ToList();
        Assert.Equal(4, models.Count);
        for (int i = 0; i < 4; i++)
            Assert.Same(mPlayerConstantData.instance.Player_IDs["P0" + (i + 1)].mMaterial, models[i].meshRend.sharedMaterial);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void QuitSavesTheTeamAndItsGearAndTheNextStartLoadsIt()
    {
        string dir = MenuHost.NewDir();
        MenuHost.Named(dir);
        mConstants.AddMoney(300);
        mConstants.UnlockID("STICK_01");
        MenuHost.Team.GetPlayer1().SetStick(mDataManager.instance.GetStick("STICK_01"));
        // Roster entry 5 is put at index 2, which the reload reads back through GetPlayer2 as P06.
        MenuHost.Team.SetPlayerAtIndex(2, mDataManager.instance.GetRoster()[5]);
        // Quitting writes Player_Data.xml into the data folder, and the next start reads from the
        // same folder.
        Host.Run("quit");
        Assert.True(File.Exists(Path.Combine(dir, "Player_Data.xml")));

        Host.Start(dir, 2);
        // 4.5 seconds take the second start past its splash. The name panel stays hidden because
        // the name was saved.
        Host.Seconds(4.5f);
        Assert.False(mMainMenuController.instance.Name_Panel.activeSelf);
        Assert.Equal("STICK_01", MenuHost.Team.GetPlayer1().GetStick().mID);
        // The saved stick is equipped again, and player 1's total control is 60 with it.
        Assert.Equal(60f, MenuHost.Team.GetPlayer1().m_Stats.GetTotalControl());
        Assert.Equal("P06", MenuHost.Team.GetPlayer2().GetPlayerID());
        // The money and the unlocked stick come back through PlayerPrefs.
        Assert.Equal(300, PlayerPrefs.GetInt(mConstants.PLAYER_MONEY_ID));
        Assert.True(mConstants.isIDUnlocked("STICK_01"));
    }
}
