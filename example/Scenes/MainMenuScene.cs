// The MainMenu scene (index 0, "MainMenu") as the editor would hold it: the persistent game manager
// carrying the game's content data (players, items, booster packs, campaign), the splash, the menu
// canvas with its name panel and fade, the 3D posing spots, and the locker room (team, equipment,
// roster, shop), campaign and online screens, each with the fields its scripts read wired.
// The content values are plain and generic; the ids match src/Resources/Player_Data.xml.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the main menu scene in one pass. Build first makes the shared roster card prefab and the
/// splash, then GameManager, which fills the persistent content data. It then builds the 3D spots,
/// the menu canvas, the online, locker and campaign screens, and last the mMainMenuController that
/// receives the objects made before it. The private helpers each return the component or object the
/// caller stores in a field.
/// </summary>
public static class MainMenuScene
{
    /// <summary>The roster card prefab (outside every scene), made once per engine.</summary>
    public static GameObject RosterCard;

    /// <summary>
    /// Opaque mid grey, shared by the shop's booster elements and the campaign UI as their locked
    /// colour.
    /// </summary>
    static readonly Color Locked = new Color(0.4f, 0.4f, 0.4f, 1f);

    public static void Build()
    {
        // This has to run before LockerRoom, which hands the card to the roster panel as its
        // card_Prefab.
        if (RosterCard == null) RosterCard = BuildRosterCard();

        GameObject camera = Kit.Obj("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 1.6f, -8f);
        // A second camera, set as worldCamera on the menu, locker and campaign canvases so they
        // all render through it.
        Camera uiCamera = Kit.Add<Camera>("UI Camera");

        GameObject splash = Kit.Obj("SplashScreen", null, typeof(RectTransform), typeof(Canvas));
        Kit.Image("Logo", splash.transform, Kit.Sprite("Splash_Logo"));
        splash.SetActive(false); // FirstPlayRoutine shows it on the first start only

        // The splash made above is handed in here and stored as the game manager's _SplashScreen,
        // so it must exist first.
        GameManager(splash);
        Kit.Add<SwipeScript>("SwipeInput");

        // 3D: the main menu's four posing points, the locker room, the campaign backdrop
        GameObject menu3D = Kit.Obj("MainMenu3D");
        // Filled with the four posing points and passed to the controller as animationSlots, in
        // order TeamSpot1 to TeamSpot4.
        var menuSlots = new List<GameObject>();
        // Spots sit 2 units apart along x. For example, i = 0 gives x = -3 and i = 3 gives x = 3,
        // so the four spots sit at -3, -1, 1 and 3.
        for (int i = 0; i < 4; i++)
            menuSlots.Add(Point("TeamSpot" + (i + 1), menu3D.transform, new Vector3(-3f + 2f * i, 0f, 0f), Vector3.zero).gameObject);

        // Parented under menu3D, so the dressing moves with MainMenu3D and is shown or hidden with
        // it.
        FootballScene.AddMenuDressing(menu3D.transform);

        GameObject locker3D = Kit.Obj("LockerRoom3D");
        // The locker room sits 50 units down z from the menu. Its child points are local, so
        // CameraPoint ends up at world (0, 1.7, 55).
        locker3D.transform.position = new Vector3(0f, 0f, 50f);
        // A yaw of 180 turns the camera to face -z, back toward the pose slots, which all sit at
        // negative local z.
        Transform lockerCameraPoint = Point("CameraPoint", locker3D.transform, new Vector3(0f, 1.7f, 5f), new Vector3(10f, 180f, 0f));
        Transform rosterCameraPoint = Point("RosterCameraPoint", locker3D.transform, new Vector3(0f, 2f, 7f), new Vector3(0f, 180f, 0f));
        Transform shopCameraPoint = Point("ShopCameraPoint", locker3D.transform, new Vector3(8f, 1.7f, 0f), new Vector3(0f, 270f, 0f));
        var poses = locker3D.AddComponent<mLockerRoomAnimationController>();
        // Six poses in a shallow arc: the outer ones at x = ±5, z = -2, the middle ones at x = ±1,
        // z = -5.
        Vector3[] posePositions = { new Vector3(-5f, 0f, -2f), new Vector3(-3f, 0f, -4f), new Vector3(-1f, 0f, -5f),
                                    new Vector3(1f, 0f, -5f), new Vector3(3f, 0f, -4f), new Vector3(5f, 0f, -2f) };
        // Enum.GetValues returns the values sorted by their underlying value. The loop indexes
        // this array once per position, so the enum needs at least six values.
        var poseIds = (mLockerRoomAnimationSlot.AnimationID[])Enum.GetValues(typeof(mLockerRoomAnimationSlot.AnimationID));
        for (int i = 0; i < posePositions.Length; i++)
        {
            // Each slot is named after its enum value, for example "Pose_" followed by that
            // value's name.
            var slot = Kit.Add<mLockerRoomAnimationSlot>("Pose_" + poseIds[i], locker3D.transform);
            slot.transform.localPosition = posePositions[i];
            slot.mAnimation = poseIds[i];
            // Each slot gets its own camera view point, 1.5 up and 2.5 in front of the pose,
            // turned around to look back at it.
            slot.Camera_View_Point = Point("ViewPoint", slot.transform, new Vector3(0f, 1.5f, 2.5f), new Vector3(10f, 180f, 0f));
            poses.slots.Add(slot);
        }

        GameObject campaign3D = Kit.Obj("Campeign3D");
        campaign3D.SetActive(false);

        // the menu canvas: main menu, name panel, fade
        GameObject canvasObj = Kit.Obj("MenuCanvas", null, typeof(RectTransform), typeof(Canvas));
        Canvas canvas = canvasObj.GetComponent<Canvas>();
        // The menu canvas renders through the UI camera, not the main camera, which the controller
        // uses for the locker room.
        canvas.worldCamera = uiCamera;

        GameObject mainMenu = Kit.Obj("MainMenu", canvasObj.transform);
        Kit.Text("Title", mainMenu.transform, "LACROSSE");
        // These menu buttons are only labelled here; no click handler is attached to them.
        Button(mainMenu.transform, "LockerRoomButton", "Locker Room");
        Button(mainMenu.transform, "CampaignButton", "Campaign");
        Button(mainMenu.transform, "OnlineButton", "Online");
        Button(mainMenu.transform, "ResetButton", "Reset Data");
        var mute = Kit.Button("MuteButton", mainMenu.transform).gameObject.AddComponent<mMuteButton>();
        // The mute button's own Image is the one whose sprite gets swapped between the two sprites
        // below.
        mute.mute_Image = mute.GetComponent<Image>();
        mute.mute_Sprite = Kit.Sprite("Sound_On");
        mute.unmute_Sprite = Kit.Sprite("Sound_Off");

        // The name panel and its field are built active and passed to the controller as Name_Panel
        // and nameField.
        GameObject namePanel = Kit.Obj("NamePanel", canvasObj.transform);
        Kit.Text("Prompt", namePanel.transform, "ENTER YOUR NAME");
        InputField nameField = Kit.Add<InputField>("NameField", namePanel.transform);
        Button(namePanel.transform, "CreateButton", "Create");

        // the online screen: the panels mOnlineUI and mOnlineControl read
        mOnlineUI online = OnlineScreen(canvasObj.transform);

        Image fade = Kit.Image("Fade", canvasObj.transform);
        // The fade is black at zero alpha and starts inactive, so it neither shows nor blocks
        // input until it is used as the controller's mTransitionFade.
        fade.color = new Color(0f, 0f, 0f, 0f);
        fade.gameObject.SetActive(false);

        // The locker room gets its own canvas. The roster and shop camera points made in the 3D
        // section are passed through to the roster panel and the shop.
        mLockerRoomUI lockerUI = LockerRoom(canvas, rosterCameraPoint, shopCameraPoint, uiCamera);
        CampaignScreen(uiCamera);

        // Built last because every field it receives must already exist. LockerRoomCamera is the
        // main camera, not the UI camera.
        var controller = Kit.Add<mMainMenuController>("MenuController");
        controller.MainMenu = mainMenu;
        controller.LockerRoom = lockerUI;
        controller.MainMenu3D = menu3D;
        controller.LockerRoom3D = locker3D;
        controller.Campeign3D = campaign3D;
        controller.sfx_Enter_Lockerroom = Kit.Clip("SFX_Enter_LockerRoom");
        controller.mTransitionFade = fade;
        controller.LockerRoomCamera = camera.GetComponent<Camera>();
        controller.lockerRoomCameraPoint = lockerCameraPoint;
        controller.onlineController = online;
        controller.Name_Panel = namePanel;
        controller.nameField = nameField;
        controller.mCanvas = canvas;
        controller.animationSlots = menuSlots;
    }

    /// <summary>The persistent object: mGameManager, its audio, FPSDisplay and the constant data.</summary>
    static void GameManager(GameObject splash)
    {
        // Besides the data below, this object carries mGameManager and mOnlineControl.
        GameObject go = Kit.Obj("GameManager");
        // Two sources: the voice plays from the root object, and the music plays from a child that
        // loops.
        AudioSource voice = go.AddComponent<AudioSource>();
        AudioSource music = Kit.Add<AudioSource>("Music", go.transform);
        music.loop = true;
        var gm = go.AddComponent<mGameManager>();
        gm.mAudio = voice;
        gm.mMusic = music;
        gm._BGM = Kit.Clip("BGM_Menu");
        gm._BGVoice = Kit.Clip("VO_Title");
        gm._SplashScreen = splash;
        go.AddComponent<FPSDisplay>();
        // the online control lives on the persistent object: it reports LOADED from the Arena scene
        go.AddComponent<mOnlineControl>();

        // players
        var players = go.AddComponent<mPlayerConstantData>();
        // Each player entry is its own child object under Players, and its GameObject also goes
        // into Player_Data.
        Transform playerRoot = Kit.Obj("Players", go.transform).transform;
        var entries = new List<mPlayerEntry>();
        // The names, stats, rarity and colours arrays are read by the same index, so all must have
        // as many entries as names.
        string[] names = { "Alex", "Blake", "Casey", "Drew", "Ellis", "Frankie", "Gray", "Harper" };
        float[,] stats =
        {   // power, endurance, control, reactions, speed
            { 50, 60, 55, 45, 100 }, { 60, 50, 45, 55, 100 }, { 45, 55, 60, 50, 105 }, { 40, 65, 40, 70, 95 },
            { 65, 60, 60, 55, 105 }, { 55, 70, 65, 60, 110 }, { 75, 70, 70, 65, 115 }, { 70, 75, 75, 75, 110 },
        };
        Card_Rarity[] rarity = { Card_Rarity.Common, Card_Rarity.Common, Card_Rarity.Common, Card_Rarity.Common,
                                 Card_Rarity.Uncommon, Card_Rarity.Uncommon, Card_Rarity.Rare, Card_Rarity.Rare };
        Color[] colours = { Color.red, Color.blue, Color.green, Color.yellow, Color.cyan, Color.magenta, Color.white, Color.black };
        // Single-digit ids only: the id is "P0" plus the index, so 8 players give P01 to P08.
        for (int i = 0; i < names.Length; i++)
        {
            string id = "P0" + (i + 1);
            var e = Kit.Add<mPlayerEntry>(id, playerRoot);
            e.mName = names[i];
            e.mID = id;
            e.mMaterial = Kit.Material(id + "_Mat");
            // This sets the colour on the material object Kit.Material returned for this id.
            e.mMaterial.color = colours[i];
            e.mPlayerPrefab = Content.Player;
            // Columns follow the row comment above. For example, i = 5 gives P06 Frankie with
            // power 55, endurance 70, control 65, reactions 60 and base speed 110, Uncommon and
            // magenta.
            e._Power = stats[i, 0]; e._Endurance = stats[i, 1]; e._Control = stats[i, 2]; e._Reactions = stats[i, 3]; e._Base_Speed = stats[i, 4];
            // Only the first four players (P01 to P04) start unlocked; the others come from
            // booster packs.
            e.unlockByDefault = i < 4;
            e._Rarity = rarity[i];
            entries.Add(e);
            // Player_Data and Character_Portraits are appended together, so a player's portrait
            // shares its index.
            players.Player_Data.Add(e.gameObject);
            players.Character_Portraits.Add(Kit.Sprite(id));
        }

        // items: a default of each kind outside the roots, the extras under them
        var items = go.AddComponent<mItemConstantData>();
        // The three defaults are direct children of Items, made before the Sticks, Jerseys and
        // Shoes roots that hold the extras.
        Transform itemRoot = Kit.Obj("Items", go.transform).transform;
        items.Default_Stick = Item(itemRoot, "STICK_DEFAULT", "Wooden Stick", mItemData.ITEM_TYPE.STICK, Card_Rarity.Common);
        items.Default_Jersey = Item(itemRoot, "JERSEY_DEFAULT", "Practice Jersey", mItemData.ITEM_TYPE.JERSEY, Card_Rarity.Common);
        items.Default_Shoes = Item(itemRoot, "SHOES_DEFAULT", "Trainers", mItemData.ITEM_TYPE.SHOES, Card_Rarity.Common);
        items.Sticks_Root = Kit.Obj("Sticks", itemRoot);
        items.Jerseys_Root = Kit.Obj("Jerseys", itemRoot);
        items.Shoes_Root = Kit.Obj("Shoes", itemRoot);
        // Items that aren't defaults keep their references in locals so the booster packs below
        // can list them.
        var stick1 = Item(items.Sticks_Root.transform, "STICK_01", "Carbon Stick", mItemData.ITEM_TYPE.STICK, Card_Rarity.Uncommon);
        stick1.mControlAugment = 5;
        var stick2 = Item(items.Sticks_Root.transform, "STICK_02", "Power Stick", mItemData.ITEM_TYPE.STICK, Card_Rarity.Uncommon);
        stick2.mStrengthAugment = 8;
        var stick3 = Item(items.Sticks_Root.transform, "STICK_03", "Pro Stick", mItemData.ITEM_TYPE.STICK, Card_Rarity.Rare);
        stick3.mStrengthAugment = 6; stick3.mControlAugment = 6;
        var jersey1 = Item(items.Jerseys_Root.transform, "JERSEY_01", "Mesh Jersey", mItemData.ITEM_TYPE.JERSEY, Card_Rarity.Uncommon);
        jersey1.mEndurancehAugment = 5;
        var jersey2 = Item(items.Jerseys_Root.transform, "JERSEY_02", "Team Jersey", mItemData.ITEM_TYPE.JERSEY, Card_Rarity.Uncommon);
        jersey2.mReactionAugment = 4;
        var jersey3 = Item(items.Jerseys_Root.transform, "JERSEY_03", "Pro Jersey", mItemData.ITEM_TYPE.JERSEY, Card_Rarity.Rare);
        jersey3.mEndurancehAugment = 6; jersey3.mReactionAugment = 6;
        var shoes1 = Item(items.Shoes_Root.transform, "SHOES_01", "Cleats", mItemData.ITEM_TYPE.SHOES, Card_Rarity.Uncommon);
        shoes1.mMoveSpeedAugment = 5;
        var shoes2 = Item(items.Shoes_Root.transform, "SHOES_02", "Spikes", mItemData.ITEM_TYPE.SHOES, Card_Rarity.Uncommon);
        shoes2.mMoveSpeedAugment = 8;
        var shoes3 = Item(items.Shoes_Root.transform, "SHOES_03", "Pro Cleats", mItemData.ITEM_TYPE.SHOES, Card_Rarity.Rare);
        shoes3.mMoveSpeedAugment = 10; shoes3.mReactionAugment = 3;
        items.stick_Icon_Ref = Kit.Sprite("Icon_Stick");
        items.jersey_Icon_Ref = Kit.Sprite("Icon_Jersey");
        items.shoes_Icon_Ref = Kit.Sprite("Icon_Shoes");
        // Covers every mContentItem under Items, defaults and extras alike, and adds one portrait
        // per item, looked up by the item's mID.
        foreach (var item in itemRoot.GetComponentsInChildren<mContentItem>()) players.Item_Portraits.Add(Kit.Sprite(item.mID));

        // booster packs: the first is for sale from the start, each campaign level unlocks the next
        var cards = go.AddComponent<mCardConstantData>();
        // Must be set before any Booster call, because Booster parents each pack under
        // booster_Root.
        cards.booster_Root = Kit.Obj("Boosters", go.transform);
        cards.Common_Card_Front = Kit.Sprite("Card_Common_Front");
        cards.Common_Card_Back = Kit.Sprite("Card_Common_Back");
        cards.Uncommon_Card_Front = Kit.Sprite("Card_Uncommon_Front");
        cards.Uncommon_Card_Back = Kit.Sprite("Card_Uncommon_Back");
        cards.Rare_Card_Front = Kit.Sprite("Card_Rare_Front");
        cards.Rare_Card_Back = Kit.Sprite("Card_Rare_Back");
        cards.Uncommon_Card_Foil = Kit.Sprite("Card_Uncommon_Foil");
        cards.Rare_Card_Foil = Kit.Sprite("Card_Rare_Foil");
        // Costs step up by 250 from 250 to 1500. The starter pack holds one extra item of each
        // kind plus Ellis and Frankie (entries 4 and 5), the first players outside the default
        // four.
        Booster(cards, "BOOSTER_01", "Starter Pack", 250, true, new[] { stick1, jersey1, shoes1 }, new[] { entries[4], entries[5] });
        Booster(cards, "BOOSTER_02", "Homefield Pack", 500, false, new[] { stick2 }, new[] { entries[6] });
        // Packs without players get an empty array rather than null.
        Booster(cards, "BOOSTER_03", "Snowy Pack", 750, false, new[] { jersey2, shoes2 }, new mPlayerEntry[0]);
        Booster(cards, "BOOSTER_04", "Spacey Pack", 1000, false, new[] { stick3 }, new[] { entries[7] });
        Booster(cards, "BOOSTER_05", "Fantasy Pack", 1250, false, new[] { jersey3 }, new mPlayerEntry[0]);
        Booster(cards, "BOOSTER_06", "Spooky Pack", 1500, false, new[] { shoes3 }, new mPlayerEntry[0]);

        // campaign: five levels, each needing the one before, each unlocking the next booster
        var campaign = go.AddComponent<mCampeignData>();
        Transform campaignRoot = Kit.Obj("Campaign", go.transform).transform;
        // Level order is also the order of the Level_Types values cast below, from 0 to 4.
        string[] levelNames = { "Home Field", "Snow Bowl", "Star Dome", "Castle Green", "Haunted Yard" };
        string[][] challengeNames =
        {
            new[] { "Training", "First Match", "Local Rivals" },
            new[] { "Cold Start", "Whiteout", "Ice Kings" },
            new[] { "Liftoff", "Zero Gravity", "Star Team" },
            new[] { "The Squires", "The Knights", "The Guard", "The Crown" },
            new[] { "Night Shift", "Last Whistle" },
        };
        var levels = new List<mCampeignLevel>();
        // Builds each level with its challenges as child objects, then stores them in arrays on
        // the level and on mCampeignData.
        for (int l = 0; l < levelNames.Length; l++)
        {
            var level = Kit.Add<mCampeignLevel>("Level" + (l + 1), campaignRoot);
            level._Level_Name = levelNames[l];
            // Casts the index to the enum, so Level_Types needs values 0 to 4.
            level.Level_ID = (Level_Types)l;
            level.levelID = "LEVEL_" + (l + 1);
            // Each level after the first requires the one before it. For example, l = 2 builds
            // LEVEL_3 with requiredLevelID LEVEL_2.
            level.requiredLevelID = l == 0 ? string.Empty : "LEVEL_" + l;
            // Level n unlocks BOOSTER_0 followed by n + 1, so the five levels unlock BOOSTER_02 to
            // BOOSTER_06, the five packs that aren't default.
            level.boosterUnlockID = "BOOSTER_0" + (l + 2);
            var challenges = new List<mCampeignChallenge>();
            for (int c = 0; c < challengeNames[l].Length; c++)
            {
                var ch = Kit.Add<mCampeignChallenge>("Challenge" + (c + 1), level.transform);
                ch._Challenge_Name = challengeNames[l][c];
                // Challenge ids are C<level>_<challenge>, and each one requires the one before it
                // in its level. The first challenge of a level has an empty requirement.
                ch.mChallengeeID = "C" + (l + 1) + "_" + (c + 1);
                ch.mRequiredID = c == 0 ? string.Empty : "C" + (l + 1) + "_" + c;
                // Worked example: level 4, challenge 4 (l = 3, c = 3) pays 400 + 150 = 550; level
                // 1, challenge 1 pays 100.
                ch.moneyReward = 100 * (l + 1) + 50 * c;
                // Only the very first challenge of the campaign is a training match.
                ch.isTraining = l == 0 && c == 0;
                // line-ups get stronger with the level: field players from the roster, a goalie last
                ch._P1 = entries[(l + c) % 8];
                ch._P2 = entries[(l + c + 1) % 8];
                ch._P3 = entries[(l + c + 2) % 8];
                ch._Goalie = entries[(l + c + 3) % 8];
                challenges.Add(ch);
            }
            level.Challenges = challenges.ToArray();
            levels.Add(level);
        }
        campaign.Levels = levels.ToArray();
    }

    /// <summary>
    /// Makes a named child object holding one item. mTag carries the item's kind; the caller sets
    /// any augment afterwards.
    /// </summary>
    static mContentItem Item(Transform parent, string id, string name, mItemData.ITEM_TYPE type, Card_Rarity rarity)
    {
        var item = Kit.Add<mContentItem>(id, parent);
        item.mID = id;
        item.mName = name;
        item.mTag = type;
        item._Rarity = rarity;
        return item;
    }

    /// <summary>
    /// Each pack's icon sprite is looked up by "Booster_" plus its id.
    /// </summary>
    static void Booster(mCardConstantData cards, string id, string name, int cost, bool isDefault, mContentItem[] items, mPlayerEntry[] players)
    {
        var pack = Kit.Add<mContentBoosterPack>(id, cards.booster_Root.transform);
        pack.mID = id;
        pack.Booster_Name = name;
        pack.Money_Cost = cost;
        pack.isDefault = isDefault;
        pack.Item_Refs = items;
        pack.Player_Refs = players;
        pack.Booster_Icon_Ref = Kit.Sprite("Booster_" + id);
    }

    /// <summary>The locker room canvas: main display, team slots, stats and equipment, roster, shop.</summary>
    static mLockerRoomUI LockerRoom(Canvas menuCanvas, Transform rosterCameraPoint, Transform shopCameraPoint, Camera uiCamera)
    {
        // A canvas of its own, with the mLockerRoomUI on the canvas object, which also serves as
        // its UI_Object.
        GameObject canvasObj = Kit.Obj("LockerCanvas", null, typeof(RectTransform), typeof(Canvas));
        canvasObj.GetComponent<Canvas>().worldCamera = uiCamera;
        var ui = canvasObj.AddComponent<mLockerRoomUI>();
        ui.UI_Object = canvasObj;
        ui.mLockerCanvas = canvasObj.GetComponent<Canvas>();
        Transform root = canvasObj.transform;

        ui.mainDisplay = Kit.Obj("MainDisplay", root);
        Button(ui.mainDisplay.transform, "TeamButton", "Team");
        Button(ui.mainDisplay.transform, "RosterButton", "Roster");
        Button(ui.mainDisplay.transform, "ShopButton", "Shop");

        ui.teamDisplay = Kit.Obj("TeamDisplay", root);
        // The team slot buttons are children of teamDisplay, which doubles as mCharacterSlot.
        ui.mCharacterSlot = ui.teamDisplay.transform;
        var slots = new mLockerRoomCharacterSlot[4];
        for (int i = 0; i < 4; i++)
        {
            Button b = Kit.Button("Slot" + (i + 1), ui.teamDisplay.transform);
            var slot = b.gameObject.AddComponent<mLockerRoomCharacterSlot>();
            // SlotID counts from 1, matching the slot1 to slot4 fields below.
            slot.SlotID = i + 1;
            slot.portraitSlot = Kit.Image("Portrait", b.transform);
            slot.name_Slot = Kit.Text("Name", b.transform);
            slots[i] = slot;
        }
        ui.slot1 = slots[0]; ui.slot2 = slots[1]; ui.slot3 = slots[2]; ui.slot4 = slots[3];

        // stats and equipment: the controller stays active, its panels are switched
        var stats = Kit.Add<mLockerRoomStatsPanel>("StatsPanel", root);
        ui.Stats_Panel = stats;
        stats.Team_Panel = Kit.Obj("TeamPanel", stats.transform);
        stats.Stats_Panel = Kit.Obj("Stats", stats.Team_Panel.transform);
        Transform s = stats.Stats_Panel.transform;
        stats.portraitImage = Kit.Image("Portrait", s);
        stats.name_Text = Kit.Text("Name", s);
        stats.speed_Text_Value = Kit.Text("Speed", s);
        stats.power_Text_Value = Kit.Text("Power", s);
        stats.endurance_Text_Value = Kit.Text("Endurance", s);
        stats.control_Text_Value = Kit.Text("Control", s);
        stats.reactions_Text_Value = Kit.Text("Reactions", s);
        stats.stamina_Text_Value = Kit.Text("Stamina", s);
        // Each bar Image is paired with the value Text made just before it.
        stats.stamina_Filler = Kit.Image("StaminaBar", s);
        stats.shooting_Text_Value = Kit.Text("Shooting", s);
        stats.shooting_Filler = Kit.Image("ShootingBar", s);
        stats.passing_Text_Value = Kit.Text("Passing", s);
        stats.passing_Filler = Kit.Image("PassingBar", s);
        stats.blocking_Text_Value = Kit.Text("ShotBlocking", s);
        stats.blocking_Filler = Kit.Image("ShotBlockingBar", s);
        stats.pass_Blocking_Text_Value = Kit.Text("PassBlocking", s);
        stats.pass_Blocking_Filler = Kit.Image("PassBlockingBar", s);
        stats.checking_Text_Value = Kit.Text("Checking", s);
        stats.checking_Filler = Kit.Image("CheckingBar", s);
        Button(s, "EquipmentButton", "Equipment");

        // Made under Team_Panel, beside the Stats object rather than inside it.
        var equipment = Kit.Add<mLockerRoomEquipmentPanel>("Equipment", stats.Team_Panel.transform);
        equipment.container = Kit.Obj("Picker", equipment.transform);
        Transform p = equipment.container.transform;
        equipment.stickSlot = GearCard(p, "StickCard", mItemData.ITEM_TYPE.STICK);
        equipment.jerseySlot = GearCard(p, "JerseyCard", mItemData.ITEM_TYPE.JERSEY);
        equipment.shoeSlot = GearCard(p, "ShoesCard", mItemData.ITEM_TYPE.SHOES);
        equipment.item_Icon = Kit.Image("ItemIcon", p);
        equipment.item_Name_Label = Kit.Text("ItemName", p);
        equipment.item_Description_Label = Kit.Text("ItemDescription", p);
        // The arrow buttons are only labelled; no reference to them is kept.
        Button(p, "LeftButton", "<");
        Button(p, "RightButton", ">");
        equipment.equipButton = Button(p, "EquipButton", "Equip");
        // Picks up a Text under the equip button, such as the label that the Button helper adds.
        equipment.button_text = equipment.equipButton.GetComponentInChildren<Text>();

        // roster
        var roster = Kit.Add<mLockerRoomRosterPanel>("RosterPanel", root);
        ui.Roster_Panel = roster;
        roster.container = Kit.Obj("Roster", roster.transform);
        // Three anchors 400 units apart at y = 360: left at 240, centre at 640, right at 1040.
        roster.roster_Left_Card_pos = Point("LeftCard", roster.container.transform, new Vector3(240f, 360f, 0f), Vector3.zero);
        roster.roster_Primary_Card_pos = Point("CentreCard", roster.container.transform, new Vector3(640f, 360f, 0f), Vector3.zero);
        roster.roster_Right_Card_pos = Point("RightCard", roster.container.transform, new Vector3(1040f, 360f, 0f), Vector3.zero);
        roster.error_Message = Kit.Text("ErrorMessage", roster.container.transform, "No players to add: open booster packs in the shop").gameObject;
        // Relies on Build having made RosterCard before this runs.
        roster.card_Prefab = RosterCard;
        roster.card_Swipe_SFX = Kit.Clip("SFX_Card_Swipe");
        roster.camera_Move_Transform = rosterCameraPoint;

        // The shop is built under the locker canvas root, so it lives on the same canvas as the
        // roster and team panels.
        Shop(root, shopCameraPoint);
        Button(root, "CloseButton", "X");
        return ui;
    }

    static mEquipmentUICharacterSlot GearCard(Transform parent, string name, mItemData.ITEM_TYPE type)
    {
        // The card's background is the button object's own Image; the foil, icon and texts are
        // child objects.
        Button b = Kit.Button(name, parent);
        var card = b.gameObject.AddComponent<mEquipmentUICharacterSlot>();
        // mType ties each card to one item kind: stick, jersey or shoes.
        card.mType = type;
        card.Background_Sprite = b.GetComponent<Image>();
        card.Foil_Sprite = Kit.Image("Foil", b.transform);
        card._Icon = Kit.Image("Icon", b.transform);
        card._Name = Kit.Text("Name", b.transform);
        card._Description = Kit.Text("Description", b.transform);
        return card;
    }

    static void Shop(Transform parent, Transform shopCameraPoint)
    {
        var shop = Kit.Add<mShopController>("Shop", parent);
        shop.shopTransform = shopCameraPoint;
        shop.container = Kit.Obj("ShopWindow", shop.transform);
        Transform w = shop.container.transform;
        shop.Money_Label = Kit.Text("Money", w);
        shop.Left_Arrow = Button(w, "LeftArrow", "<").gameObject;
        shop.Right_Arrow = Button(w, "RightArrow", ">").gameObject;
        // Exactly three booster elements, stored as _SE_1 to _SE_3; each gets the shared white and
        // grey colours and a fail sound.
        var elements = new mShopBoosterElement[3];
        for (int i = 0; i < 3; i++)
        {
            Button b = Kit.Button("Booster" + (i + 1), w);
            var e = b.gameObject.AddComponent<mShopBoosterElement>();
            e.background = b.GetComponent<Image>();
            e.mName = Kit.Text("Name", b.transform);
            e.mCost = Kit.Text("Cost", b.transform);
            e.unlockedColor = Color.white;
            e.lockedColor = Locked;
            e.mfailSFX = Kit.Clip("SFX_Fail");
            elements[i] = e;
        }
        shop._SE_1 = elements[0]; shop._SE_2 = elements[1]; shop._SE_3 = elements[2];

        // The popup has two containers: PopupWindow for the confirm dialog and Reveal for showing
        // a purchased card.
        var popup = Kit.Add<mShopPopup>("Popup", w);
        popup.container = Kit.Obj("PopupWindow", popup.transform);
        Transform c = popup.container.transform;
        popup.booster_Background = Kit.Image("Background", c, Kit.Sprite("Booster_Back"));
        popup.title_Text = Kit.Text("Title", c);
        popup.descriptive_Text = Kit.Text("Contents", c);
        popup.cost_Text = Kit.Text("Cost", c);
        popup.Confirm_Button = Button(c, "ConfirmButton", "Buy");
        Button(c, "CancelButton", "Cancel");
        popup.purchasePopUpContainer = Kit.Obj("Reveal", popup.transform);
        popup.purchasePopUpSprite = Kit.Image("Card", popup.purchasePopUpContainer.transform);
        popup.purchasePopUpName = Kit.Text("Name", popup.purchasePopUpContainer.transform);
        // A mystery sprite kept on the popup for the reveal.
        popup.mysteryIcon = Kit.Sprite("Card_Mystery");
    }

    /// <summary>The campaign canvas: five level buttons, four challenge buttons, line-ups, reward.</summary>
    static void CampaignScreen(Camera uiCamera)
    {
        // Like the locker room, the campaign gets its own canvas rendered through the UI camera.
        GameObject canvasObj = Kit.Obj("CampaignCanvas", null, typeof(RectTransform), typeof(Canvas));
        canvasObj.GetComponent<Canvas>().worldCamera = uiCamera;
        var ui = Kit.Add<mCampeignUI>("CampaignUI", canvasObj.transform);
        ui.container = Kit.Obj("Campaign", ui.transform);
        ui.lockedColor = Locked;
        ui.mystery_Icon = Kit.Sprite("Level_Mystery");
        ui.Selected_Ref = Kit.Sprite("Challenge_Selected");
        ui.Unselected_Ref = Kit.Sprite("Challenge_Unselected");
        ui.lockedAudio = Kit.Clip("SFX_Locked");
        ui.unlockedAudio = Kit.Clip("SFX_Select");
        Button(ui.container.transform, "BackButton", "Back");

        ui.level_Panel = Kit.Obj("LevelPanel", ui.container.transform);
        var names = new Text[5];
        var progress = new Text[5];
        var backgrounds = new Image[5];
        var cardImages = new Image[5];
        // One button per campaign level, with index counting from 1. Each carries its card image
        // from "Level<n>_Card", a name and a progress text.
        for (int i = 0; i < 5; i++)
        {
            Button b = Kit.Button("Level" + (i + 1), ui.level_Panel.transform);
            var lb = b.gameObject.AddComponent<mLevelSelectLevelButton>();
            lb.index = i + 1;
            lb.unlockedSFX = Kit.Clip("SFX_Select");
            lb.lockedSFX = Kit.Clip("SFX_Locked");
            backgrounds[i] = b.GetComponent<Image>();
            cardImages[i] = Kit.Image("Card", b.transform, Kit.Sprite("Level" + (i + 1) + "_Card"));
            names[i] = Kit.Text("Name", b.transform);
            progress[i] = Kit.Text("Progress", b.transform);
        }
        ui.level_1_Name = names[0]; ui.level_2_Name = names[1]; ui.level_3_Name = names[2]; ui.level_4_Name = names[3]; ui.level_5_Name = names[4];
        ui.level_1_Challenge_Text = progress[0]; ui.level_2_Challenge_Text = progress[1]; ui.level_3_Challenge_Text = progress[2];
        ui.level_4_Challenge_Text = progress[3]; ui.level_5_Challenge_Text = progress[4];
        ui.level_2_Background = backgrounds[1]; ui.level_3_Background = backgrounds[2]; ui.level_4_Background = backgrounds[3]; ui.level_5_Background = backgrounds[4];
        ui.level_1_Card_Img = cardImages[0]; ui.level_2_Card_Img = cardImages[1]; ui.level_3_Card_Img = cardImages[2];
        ui.level_4_Card_Img = cardImages[3]; ui.level_5_Card_Img = cardImages[4];

        ui.challenge_Panel = Kit.Obj("ChallengePanel", ui.container.transform);
        Transform cp = ui.challenge_Panel.transform;
        var cNames = new Text[4];
        var cBackgrounds = new Image[4];
        var cObjects = new GameObject[4];
        // Four challenge buttons, as many as the largest level's challenge list (Castle Green has
        // four), with index counting from 1.
        for (int i = 0; i < 4; i++)
        {
            Button b = Kit.Button("Challenge" + (i + 1), cp);
            b.gameObject.AddComponent<mLevelSelectChallengeButton>().index = i + 1;
            cBackgrounds[i] = b.GetComponent<Image>();
            cNames[i] = Kit.Text("Name", b.transform);
            cObjects[i] = b.gameObject;
        }
        ui.challenge_1_Name = cNames[0]; ui.challenge_2_Name = cNames[1]; ui.challenge_3_Name = cNames[2]; ui.challenge_4_Name = cNames[3];
        ui.challenge_1_Background = cBackgrounds[0]; ui.challenge_2_Background = cBackgrounds[1];
        ui.challenge_3_Background = cBackgrounds[2]; ui.challenge_4_Background = cBackgrounds[3];
        ui.challenge_2_OBJ = cObjects[1]; ui.challenge_3_OBJ = cObjects[2]; ui.challenge_4_OBJ = cObjects[3];
        ui.challenge_Selected_Text = Kit.Text("Selected", cp);
        ui.reward_Text = Kit.Text("Reward", cp);
        // Two groups of four portraits and names, one for the opponents and one for the player's
        // team.
        Transform enemy = Kit.Obj("Opponents", cp).transform;
        ui.enemy_Portrait_1 = Kit.Image("Portrait1", enemy); ui.enemy_Text_1 = Kit.Text("Name1", enemy);
        ui.enemy_Portrait_2 = Kit.Image("Portrait2", enemy); ui.enemy_Text_2 = Kit.Text("Name2", enemy);
        ui.enemy_Portrait_3 = Kit.Image("Portrait3", enemy); ui.enemy_Text_3 = Kit.Text("Name3", enemy);
        ui.enemy_Portrait_4 = Kit.Image("Portrait4", enemy); ui.enemy_Text_4 = Kit.Text("Name4", enemy);
        Transform team = Kit.Obj("Team", cp).transform;
        ui.player_Portrait_1 = Kit.Image("Portrait1", team); ui.player_Text_1 = Kit.Text("Name1", team);
        ui.player_Portrait_2 = Kit.Image("Portrait2", team); ui.player_Text_2 = Kit.Text("Name2", team);
        ui.player_Portrait_3 = Kit.Image("Portrait3", team); ui.player_Text_3 = Kit.Text("Name3", team);
        ui.player_Portrait_4 = Kit.Image("Portrait4", team); ui.player_Text_4 = Kit.Text("Name4", team);
        Button(cp, "StartButton", "Start");
    }

    /// <summary>The online screen's panels (ranked and private), read by mOnlineUI and mOnlineControl.</summary>
    static mOnlineUI OnlineScreen(Transform canvas)
    {
        // The main panel holds the player's name, level, XP bar, four portraits and the ranked and
        // private buttons; the friends panel holds the room-name field.
        var ui = Kit.Add<mOnlineUI>("OnlineUI", canvas);
        ui.Main_Panel = Kit.Obj("MainPanel", ui.transform);
        Transform m = ui.Main_Panel.transform;
        ui.name_Text = Kit.Text("Name", m);
        ui.ranked_Text = Kit.Text("Level", m);
        ui.level_Slider = Kit.Image("XPBar", m);
        ui.portrait_1 = Kit.Image("Portrait1", m); ui.portrait_1_Text = Kit.Text("Name1", m);
        ui.portrait_2 = Kit.Image("Portrait2", m); ui.portrait_2_Text = Kit.Text("Name2", m);
        ui.portrait_3 = Kit.Image("Portrait3", m); ui.portrait_3_Text = Kit.Text("Name3", m);
        ui.portrait_4 = Kit.Image("Portrait4", m); ui.portrait_4_Text = Kit.Text("Name4", m);
        Button(m, "RankedButton", "Ranked");
        Button(m, "FriendsButton", "Private");
        Button(m, "ExitButton", "Back");
        ui.Global_Text = Kit.Text("Status", m);
        ui.friends_Panel = Kit.Obj("FriendsPanel", ui.transform);
        Transform f = ui.friends_Panel.transform;
        ui.iField = Kit.Add<InputField>("RoomName", f);
        ui.friend_Global_Text = Kit.Text("Status", f);
        Button(f, "CreateButton", "Create");
        Button(f, "JoinButton", "Join");
        Button(f, "BackButton", "Back");
        return ui;
    }

    /// <summary>A roster card: the card's own Image (its raycast target), portrait, name, stats, rarity frame.</summary>
    static GameObject BuildRosterCard()
    {
        // Engine.BuildPrefab receives a callback that sets up the new object: the RectTransform
        // first, then the root Image with the frame sprite, then the card component and its
        // children.
        return Engine.BuildPrefab("RosterCard", go =>
        {
            go.AddComponent<RectTransform>();
            go.AddComponent<Image>().sprite = Kit.Sprite("Card_Frame");
            var card = go.AddComponent<mLockerRoomUICard>();
            card.Background = Kit.Image("Background", go.transform);
            card.Foil = Kit.Image("Foil", go.transform);
            card.portrait_Ref = Kit.Image("Portrait", go.transform);
            card._name = Kit.Text("Name", go.transform);
            card._description = Kit.Text("Description", go.transform);
        });
    }

    /// <summary>
    /// Labels a Kit.Button with a child Text named "Text"; no click handler is attached.
    /// </summary>
    static Button Button(Transform parent, string name, string label)
    {
        Button b = Kit.Button(name, parent);
        Kit.Text("Text", b.transform, label);
        return b;
    }

    /// <summary>
    /// Position and rotation are set in the parent's space, so the point moves with its parent.
    /// </summary>
    static Transform Point(string name, Transform parent, Vector3 localPosition, Vector3 localEuler)
    {
        Transform t = Kit.Obj(name, parent).transform;
        t.localPosition = localPosition;
        t.localEulerAngles = localEuler;
        return t;
    }
}
