// The locker room, equipment, roster, shop, campaign (menu side) and settings through the host's MainMenu scene, then the rules those screens rest on.
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static void Team()
    {
        // Opens the locker room, then its Team screen, and waits half a second for the switch to
        // finish.
        MenuHost.Locker();
        MenuHost.Call("mLockerRoomUI ClickTeam");
        Host.Seconds(0.5f);
    }

    static string[] Costs()
    {
        // The cost labels of the three shop elements, which read as a price, "LOCKED" or
        // "COMPLETE".
        var shop = mShopController.instance;
        return new[] { shop._SE_1.mCost.text, shop._SE_2.mCost.text, shop._SE_3.mCost.text };
    }

    [Fact]
    public void LockerRoomPosesTheTeamTurnsTheViewAndShowsTheChosenSlot()
    {
        MenuHost.Named(MenuHost.NewDir());
        MenuHost.Locker();
        // This list is held by reference and checked again after the locker room closes and
        // reopens. The controller must therefore clear and refill this same list, never replace
        // it.
        var poses = mLockerRoomAnimationController.instance.player_Objects;
        Assert.Equal(4, poses.Count);
        Assert.All(poses, p => Assert.NotNull(p.transform.parent.GetComponent<mLockerRoomAnimationSlot>()));

        Transform view = mMainMenuController.instance.LockerRoomCamera.transform;
        // Each key or hold command moves the camera's yaw. Values are compared to one decimal
        // place: 255 after "d 60", 280 after "d 100" more, and 90 after holding left.
        Host.Run("key d 60");
        Assert.Equal(255f, view.eulerAngles.y, 1);
        Host.Run("key d 100");
        Assert.Equal(280f, view.eulerAngles.y, 1);
        Host.Run("hold left 200");
        Assert.Equal(90f, view.eulerAngles.y, 1);

        MenuHost.Call("mLockerRoomUI ClickTeam");
        Host.Seconds(0.5f);
        var stats = mLockerRoomStatsPanel.instance;
        Assert.Equal("Alex", stats.name_Text.text);
        // Character slots are zero-based: #0 shows Alex, and #3 shows Drew with reactions 70.
        MenuHost.Call("mLockerRoomCharacterSlot#3 CharacterClicked");
        Host.Seconds(0.5f);
        Assert.Equal("Drew", stats.name_Text.text);
        Assert.Equal("70", stats.reactions_Text_Value.text);
        // a slot chosen while the last switch still fades back in is loaded behind its own fade
        MenuHost.Call("mLockerRoomCharacterSlot#1 CharacterClicked");
        // Sixteen frames puts the next click inside the fade-in of the previous switch. After 0.6
        // s Alex must be shown and the fade object must be inactive, not left on.
        Host.Frames(16);
        MenuHost.Call("mLockerRoomCharacterSlot#0 CharacterClicked");
        Host.Seconds(0.6f);
        Assert.Equal("Alex", stats.name_Text.text);
        Assert.False(mMainMenuController.instance.mTransitionFade.gameObject.activeSelf);

        // The first Close leaves the Team screen and the second leaves the locker room. After the
        // 1.2 s transition the posed models are gone.
        MenuHost.Call("mLockerRoomUI CloseButtonClicked");
        Host.Seconds(0.5f);
        MenuHost.Call("mLockerRoomUI CloseButtonClicked");
        Host.Seconds(1.2f);
        Assert.True(mMainMenuController.instance.MainMenu.activeSelf);
        Assert.False(mMainMenuController.instance.LockerRoom3D.activeSelf);
        Assert.Empty(poses);

        // the menu's own leave button clears the models too, so entering again poses four
        MenuHost.Locker();
        MenuHost.Call("mMainMenuController ClickLeaveLockerRoom");
        Host.Seconds(1.2f);
        Assert.Empty(poses);
        // Re-entering after the leave button poses four models again, not eight, in the same list.
        MenuHost.Locker();
        Assert.Equal(4, poses.Count);
    }

    [Fact]
    public void EquipmentPickerBrowsesOwnedGearBothWaysAndEquipShowsTheBonus()
    {
        MenuHost.Named(MenuHost.NewDir());
        // Two shoes are unlocked so the picker has three entries: Left goes Trainers → Spikes →
        // Cleats, and Right walks back. Equip is disabled whenever the shown item is the one
        // already equipped.
        mConstants.UnlockID("SHOES_01");
        mConstants.UnlockID("SHOES_02");
        Team();
        MenuHost.Call("mLockerRoomStatsPanel OpenEquipment");
        MenuHost.Call("mEquipmentUICharacterSlot#2 OnClick");
        var eq = mLockerRoomEquipmentPanel.instance;
        Assert.Equal("Trainers", eq.item_Name_Label.text);
        Assert.False(eq.equipButton.interactable);
        MenuHost.Call("mLockerRoomEquipmentPanel OnClickLeft");
        Assert.Equal("Spikes", eq.item_Name_Label.text);
        Assert.True(eq.equipButton.interactable);
        MenuHost.Call("mLockerRoomEquipmentPanel OnClickEquip");
        Assert.Equal("Currently Equipped", eq.button_text.text);
        Assert.False(eq.equipButton.interactable);
        MenuHost.Call("mLockerRoomEquipmentPanel OnClickLeft");
        MenuHost.Call("mLockerRoomEquipmentPanel OnClickEquip");
        Assert.Equal("Cleats", eq.shoeSlot._Name.text);
        MenuHost.Call("mLockerRoomEquipmentPanel OnClickRight");
        MenuHost.Call("mLockerRoomEquipmentPanel OnClickRight");
        Assert.Equal("Trainers", eq.item_Name_Label.text);
        // After ResetData the same slot shows "No item" with Equip disabled.
        MenuHost.Call("mMainMenuController ResetData");
        MenuHost.Call("mEquipmentUICharacterSlot#2 OnClick");
        Assert.Equal("No item", eq.item_Name_Label.text);
        Assert.False(eq.equipButton.interactable);

        MenuHost.Call("mLockerRoomUI CloseButtonClicked");
        // Closing refreshes the stats panel, whose speed value then reads 105.
        Assert.Equal("105", mLockerRoomStatsPanel.instance.speed_Text_Value.text);
    }

    [Fact]
    public void RosterCardsScrollAndADroppedCardJoinsTheTeamAtThatSlot()
    {
        MenuHost.Named(MenuHost.NewDir());
        MenuHost.Locker();
        var roster = mLockerRoomRosterPanel.instance;
        MenuHost.Call("mLockerRoomUI ClickRoster");
        Host.Seconds(0.5f);
        // With no extra players unlocked, the roster opens on its error message.
        Assert.True(roster.error_Message.activeSelf);
        MenuHost.Call("mLockerRoomUI CloseButtonClicked");
        Host.Seconds(0.5f);

        mConstants.UnlockID("P05");
        mConstants.UnlockID("P06");
        MenuHost.Call("mLockerRoomUI ClickRoster");
        Host.Seconds(0.5f);
        Assert.False(roster.error_Message.activeSelf);
        // Key presses and a swipe move the active card. "d" moves back toward Ellis and "a" after
        // the swipe reaches Frankie.
        Host.Run("key d 2");
        Assert.Equal("Ellis", roster.activeCard._name.text);
        Host.Run("swipe left");
        Host.Seconds(0.5f);
        Host.Run("key a 2");
        Host.Seconds(0.5f);
        Assert.Equal("Frankie", roster.activeCard._name.text);
        Host.Run("key d 2");
        Host.Seconds(0.5f);
        Assert.Equal("Ellis", roster.activeCard._name.text);

        mPlayerData old = MenuHost.Team.GetPlayer2();
        // Card #0 dropped on slot #1 replaces the team's second player. The newcomer P05 holds the
        // very stick object of the player he replaced, so gear stays with the slot.
        Host.Run("drag mLockerRoomUICard#0 onto mLockerRoomCharacterSlot#1");
        Host.Seconds(0.5f);
        mPlayerData now = MenuHost.Team.GetPlayer2();
        Assert.Equal("P05", now.GetPlayerID());
        Assert.Same(old.GetStick(), now.GetStick());
        Assert.Equal("Ellis", mLockerRoomUI.instance.slot2.name_Slot.text);
        Assert.Equal("Blake", roster.activeCard._name.text);
        // Still four models: the new player's data is posed and the replaced player's is not.
        var models = mLockerRoomAnimationController.instance.player_Objects;
        Assert.Equal(4, models.Count);
        Assert.Contains(models, m => m.m_Data == now);
        Assert.DoesNotContain(models, m => m.m_Data == old);
    }

    [Fact]
    public void ShopShowsPackStatesAndABuyUnlocksOneContentForItsCost()
    {
        MenuHost.Named(MenuHost.NewDir());
        MenuHost.Locker();
        MenuHost.Call("mLockerRoomUI ClickShop");
        Host.Seconds(0.5f);
        // The first page shows the 250 pack buyable and two locked. The next page is all locked,
        // and clicking a locked pack only plays SFX_Fail with no popup.
        Assert.Equal(new[] { "250", "LOCKED", "LOCKED" }, Costs());
        MenuHost.Call("mShopController ClickRight");
        Assert.Equal(new[] { "LOCKED", "LOCKED", "LOCKED" }, Costs());
        MenuHost.Call("mShopBoosterElement#0 OnClick");
        Assert.Equal("SFX_Fail", mGameManager.instance.mAudio.lastOneShot.name);
        var popup = mShopPopup.instance;
        Assert.False(popup.container.activeSelf);

        MenuHost.Call("mShopController ClickLeft");
        // The money cheat is run before the purchase is confirmed.
        MenuHost.Call("mGameManager MONEY_CHEAT");
        MenuHost.Call("mShopBoosterElement#0 OnClick");
        Assert.True(popup.Confirm_Button.interactable);
        MenuHost.Call("mShopPopup Confirm");
        Host.Seconds(0.5f);
        string won = popup.purchasePopUpName.text;
        var pack = mDataManager.instance.GetBoosterSet(0);
        // Collects every item and player of pack 0 that is now unlocked. The list must be exactly
        // the one name the popup announced.
        var owned = pack.GetAllItems().Where(i => mConstants.isIDUnlocked(i.mID)).Select(i => i.mName)
            .Concat(pack.GetAllPlayers().Where(p => mConstants.isIDUnlocked(p.mID)).Select(p => p.mName));
        Assert.Equal(new[] { won }, owned);
        // 1250 left after a 250 purchase means the balance was 1500 before buying.
        Assert.Equal("1250", mShopController.instance.Money_Label.text);

        MenuHost.Call("mShopPopup ClickPopUp");
        MenuHost.Call("mShopBoosterElement#0 OnClick");
        // Reopening the pack lists the content already won, ending in " [X] " and a newline.
        Assert.EndsWith(won + " [X] \n", popup.descriptive_Text.text);
    }

    [Fact]
    public void CampaignShowsLevelLocksAndTheTrainingLineUpAndStartLoadsTheArena()
    {
        MenuHost.Named(MenuHost.NewDir());
        // before a challenge the opponent is a copy of the player's team, not the same players
        Assert.NotSame(MenuHost.Team.GetPlayer1(), mDataManager.instance.GetOpposingTeam().GetPlayer1());
        MenuHost.Call("mMainMenuController ClickCampeign");
        var ui = mCampeignUI.instance;
        // A fresh profile shows 1/3 on level 1, "LOCKED" on level 2 and "???" on level 5.
        Assert.Equal("1/3", ui.level_1_Challenge_Text.text);
        Assert.Equal("LOCKED", ui.level_2_Name.text);
        Assert.Equal("???", ui.level_5_Challenge_Text.text);
        // Level buttons are zero-based, so #1 is the locked second level: it plays SFX_Locked and
        // opens no challenge panel.
        MenuHost.Call("mLevelSelectLevelButton#1 OnLevelClicked");
        Assert.False(ui.challenge_Panel.activeSelf);
        Assert.Equal("SFX_Locked", mGameManager.instance.mAudio.lastOneShot.name);

        MenuHost.Call("mLevelSelectLevelButton#0 OnLevelClicked");
        // Level 1's panel: the first challenge is Training, the second is locked, the fourth is
        // hidden and the first enemy portrait is hidden. The fourth enemy is Drew and the reward
        // is 100.
        Assert.Equal("Training", ui.challenge_1_Name.text);
        Assert.Equal("Locked", ui.challenge_2_Name.text);
        Assert.False(ui.challenge_4_OBJ.activeSelf);
        Assert.False(ui.enemy_Portrait_1.gameObject.activeSelf);
        Assert.Equal("Drew", ui.enemy_Text_4.text);
        Assert.Equal("100", ui.reward_Text.text);
        MenuHost.Call("mCampeignUI BackButtonClicked");
        Assert.True(ui.level_Panel.activeSelf);
        Assert.False(ui.challenge_Panel.activeSelf);

        MenuHost.Call("mLevelSelectLevelButton#0 OnLevelClicked");
        // Start sets the opposing team to Training at once. Scene index 1 is loaded 0.3 s later.
        MenuHost.Call("mCampeignUI StartButtonClicked");
        Assert.Equal("Training", mDataManager.instance.GetOpposingTeam().GetTeamName());
        Host.Seconds(0.3f);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void MuteIsRememberedAcrossARestartAndResetDataAsksForANameAgain()
    {
        // The directory is kept so the restarts below reuse the same stored state.
        string dir = MenuHost.NewDir();
        MenuHost.Named(dir);
        Host.Frames(1);
        // The first frame draws an fps label with a font size above zero.
        Assert.Contains(GUI.Labels, l => l.Contains("fps"));
        Assert.True(GUI.FontSizes[0] > 0);
        MenuHost.Call("mMuteButton Toggle");
        Assert.Equal(0f, AudioListener.volume);

        // A restart on the same directory must come up muted with the Sound_Off sprite, which
        // shows the mute was stored.
        Host.Start(dir, 1);
        Host.Frames(1);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("Sound_Off", ((mMuteButton)Host.Find("mMuteButton")).mute_Image.sprite.name);
        MenuHost.Call("mMuteButton Toggle");
        Assert.Equal(1f, AudioListener.volume);
        MenuHost.Call("mMainMenuController ResetData");

        // After ResetData a restart shows the name panel again.
        Host.Start(dir, 1);
        Host.Frames(1);
        Assert.True(mMainMenuController.instance.Name_Panel.activeSelf);
    }

    // ---- the rules these screens rest on ----

    [Fact]
    public void OwnedGearListsHoldOnlyUnlockedItemsInCatalogueOrder()
    {
        MenuHost.Named(MenuHost.NewDir());
        // Sticks are unlocked in reverse order but listed as 01 then 03, after the default stick.
        // The list follows catalogue order, not unlock order.
        mConstants.UnlockID("STICK_03");
        mConstants.UnlockID("STICK_01");
        Assert.Equal(new[] { "STICK_DEFAULT", "STICK_01", "STICK_03" }, mDataManager.instance.GetSticksOwned().Select(i => i.mID));
        Assert.Equal(new[] { "JERSEY_DEFAULT" }, mDataManager.instance.GetJerseysOwned().Select(i => i.mID));
    }

    [Fact]
    public void EquippingAnItemThroughThePanelAndBackRestoresEveryStat()
    {
        MenuHost.Named(MenuHost.NewDir());
        mConstants.UnlockID("STICK_03");
        Team();
        // Holds a reference to the first player's stats object, so the totals read below are live.
        var stats = MenuHost.Team.GetPlayer1().m_Stats;
        MenuHost.Call("mLockerRoomStatsPanel OpenEquipment");
        MenuHost.Call("mLockerRoomEquipmentPanel OnClickRight");
        MenuHost.Call("mLockerRoomEquipmentPanel OnClickEquip");
        // Equipping STICK_03 raises each of the six totals by 6 (50 → 56, 55 → 61). Going back to
        // the previous stick must take off exactly that much.
        Assert.Equal(new[] { 56f, 61f, 61f, 61f, 56f, 56f }, new[] { stats.GetTotalPower(), stats.GetTotalControl(),
            stats.GetTotalShooting(), stats.GetTotalPassing(), stats.GetTotalTackling(), stats.GetTotalShotStrength() });

        MenuHost.Call("mLockerRoomEquipmentPanel OnClickLeft");
        MenuHost.Call("mLockerRoomEquipmentPanel OnClickEquip");
        MenuHost.Call("mLockerRoomUI CloseButtonClicked");
        Assert.Equal(new[] { 50f, 55f, 55f, 55f, 50f, 50f }, new[] { stats.GetTotalPower(), stats.GetTotalControl(),
            stats.GetTotalShooting(), stats.GetTotalPassing(), stats.GetTotalTackling(), stats.GetTotalShotStrength() });
        // After Close the panel shows the restored control of 55.
        Assert.Equal("55", mLockerRoomStatsPanel.instance.control_Text_Value.text);
    }

    [Fact]
    public void APlayerPutIntoASlotTakesThatSlotsGearInPlaceOfHisOwn()
    {
        MenuHost.Named(MenuHost.NewDir());
        mTeamData team = MenuHost.Team;
        // The goalie slot is given STICK_02 and roster player 6 is given STICK_01. This makes it
        // visible whose stick survives the swap.
        team.GetGoalie().SetStick(mDataManager.instance.GetStick("STICK_02"));
        mPlayerData gray = mDataManager.instance.GetRoster()[6];
        gray.SetStick(mDataManager.instance.GetStick("STICK_01"));

        // Index 4 is the goalie slot. The incoming player ends up with that slot's STICK_02 and
        // the default jersey, with power 83 and control 70.
        team.SetPlayerAtIndex(4, gray);
        Assert.Same(gray, team.GetGoalie());
        Assert.Equal("STICK_02", gray.GetStick().mID);
        Assert.Equal("JERSEY_DEFAULT", gray.GetJersey().mID);
        Assert.Equal(83f, gray.m_Stats.GetTotalPower());
        Assert.Equal(70f, gray.m_Stats.GetTotalControl());

        // Setting index 5 leaves the goalie untouched.
        team.SetPlayerAtIndex(5, mDataManager.instance.GetRoster()[7]);
        Assert.Same(gray, team.GetGoalie());
    }

    [Fact]
    public void APackIsLockedUntilItsIdIsUnlockedAndCompleteOnceAllItsContentsAre()
    {
        MenuHost.Named(MenuHost.NewDir());
        mShopBoosterElement element = mShopController.instance._SE_2;
        mBoosterPackData pack = mDataManager.instance.GetBoosterSet(1);
        // SetBoosterData is called again after each unlock because the label is only refreshed by
        // that call.
        element.SetBoosterData(pack);
        Assert.Equal("LOCKED", element.mCost.text);
        mConstants.UnlockID("BOOSTER_02");
        element.SetBoosterData(pack);
        Assert.Equal("500", element.mCost.text);
        Assert.Equal(element.unlockedColor, element.background.color);
        // STICK_02 alone keeps the price at 500. Unlocking P07 as well turns the label to
        // "COMPLETE".
        mConstants.UnlockID("STICK_02");
        element.SetBoosterData(pack);
        Assert.Equal("500", element.mCost.text);
        mConstants.UnlockID("P07");
        element.SetBoosterData(pack);
        Assert.Equal("COMPLETE", element.mCost.text);
    }

    [Fact]
    public void ChallengeProgressCountsUpToTheFirstLockedOneAndACompletedLevelOpensTheNext()
    {
        MenuHost.Named(MenuHost.NewDir());
        var ui = mCampeignUI.instance;
        var levels = mCampeignData.instance.Levels;
        mConstants.UnlockID("C1_3");
        // Unlocking only C1_3 still shows 1/3, the same as a fresh profile, so a challenge after a
        // locked one is not counted. Completing C1_2 raises the count to 3/3.
        Assert.Equal("1/3", ui.GetFormatedChallengeText(levels[0].Challenges, 0));
        mCampeignData.instance.CompleteChallenge(0, "C1_2");
        Assert.Equal("3/3", ui.GetFormatedChallengeText(levels[0].Challenges, 0));
        Assert.False(mConstants.isIDUnlocked("LEVEL_1"));

        // LEVEL_1 stays locked until C1_1 is completed. That call also unlocks BOOSTER_02.
        mCampeignData.instance.CompleteChallenge(0, "C1_1");
        Assert.True(mConstants.isIDUnlocked("LEVEL_1"));
        Assert.True(mConstants.isIDUnlocked("BOOSTER_02"));
        MenuHost.Call("mMainMenuController ClickCampeign");
        // The reopened map names level 2, shows its progress at 0/3 and keeps level 3 locked.
        Assert.Equal("Snow Bowl", ui.level_2_Name.text);
        Assert.Equal("0/3", ui.level_2_Challenge_Text.text);
        Assert.Equal("LOCKED", ui.level_3_Name.text);
    }

    [Fact]
    public void ConfirmIsOffWhileGoldIsShortOfThePackCost()
    {
        MenuHost.Named(MenuHost.NewDir());
        MenuHost.Locker();
        MenuHost.Call("mLockerRoomUI ClickShop");
        Host.Seconds(0.5f);
        // 249 gold against a cost of 250 keeps Confirm off, and one more gold turns it on. OnClick
        // is re-run each time so the popup re-reads the balance.
        mConstants.AddMoney(249);
        MenuHost.Call("mShopBoosterElement#0 OnClick");
        Assert.Equal("250", mShopPopup.instance.cost_Text.text);
        Assert.False(mShopPopup.instance.Confirm_Button.interactable);
        mConstants.AddMoney(1);
        MenuHost.Call("mShopBoosterElement#0 OnClick");
        Assert.True(mShopPopup.instance.Confirm_Button.interactable);
    }
}
