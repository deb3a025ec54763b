// The Football_Match scene (index 2, "Football_Match") as the editor would hold it: the older
// soccer-style match CoreGame drives — four field players a side tagged PlayerTeam1/OponentTeam
// (Player, Animation and a kit mesh of suit and skin materials CoreGame dresses), the two keepers
// tagged GoalKeeper/GoalKeeper_Opponent with their goals and areas, the corner area, the ball with
// the arena managers its script reads (a stand-by mArenaStateManager, an mArenaController holding
// the ball and joystick), the HUD with the shields, the team select and the Play/Home buttons.
// AddMenuDressing builds the main menu's dressing: the kit-fading figure, the scrolling mesh, idle
// figures, the logo and the buttons into the two matches.
using UnityEngine;
using UnityEngine.UI;

public static class FootballScene
{
    /// <summary>The teams MenuPlayerFadeControl and SelectTeamManager go through, then the online kits.</summary>
    static readonly string[] Teams = { "Argentina", "EEUU", "England", "France", "Germany", "Italy", "Spain", "Brazil", "Player_1", "Player_2" };

    public static void Build()
    {
        // art CoreGame loads as Textures/Numbers/<skin>: the shirt numbers
        for (int n = 1; n <= 9; n++)
            Engine.RegisterResource("Textures/Numbers/" + n, new Texture2D { name = "Number_" + n });

        GameObject camera = Kit.Obj("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 25f, -35f);
        camera.transform.LookAt(Vector3.zero);

        var ground = Kit.Add<BoxCollider>("Field");
        ground.gameObject.tag = "Ground";
        ground.size = new Vector3(40f, 1f, 60f);
        ground.center = new Vector3(0f, -0.5f, 0f);
        Transform center = Kit.Obj("Center").transform;

        // what the ball's scripts read in the arena (woken before the ball), then the ball: the game's ball prefab
        GameObject managers = Kit.Obj("Arena_Managers");
        // Stand-by: only its Awake (instance, online flag) is wanted; its first step would build the arena's teams.
        managers.AddComponent<mArenaStateManager>().enabled = false;
        var arena = managers.AddComponent<mArenaController>();
        arena.Homefield_Obj = Kit.Obj("Homefield", managers.transform);
        arena.Snowyfield_Obj = Kit.Obj("Snowyfield", managers.transform);
        arena.Spookyfield_Obj = Kit.Obj("Spookyfield", managers.transform);
        arena.Fantasyfield_Obj = Kit.Obj("Fantasyfield", managers.transform);
        arena.Spacyfield_Obj = Kit.Obj("Spacyfield", managers.transform);
        Kit.Obj("ShadowBall", null, typeof(MeshRenderer)).tag = "ShadowBall";
        var ballObject = (GameObject)Object.Instantiate(Resources.Load("Ball"), new Vector3(0f, 0.15f, 0f), Quaternion.identity);
        ballObject.name = "Ball";
        Ball ball = ballObject.GetComponent<Ball>();
        arena.Ball = ball;

        // keepers, goals and their areas
        GameObject keeper = Keeper("GoalKeeper", new Vector3(0f, 0f, -23f), 0f);
        GameObject keeperOpponent = Keeper("GoalKeeper_Opponent", new Vector3(0f, 0f, 23f), 180f);
        Transform goalVisit = AddGoal("Goal_Visit", "GoalVisit", keeperOpponent, 25f);
        AddGoal("Goal_Local", "GoalLocal", keeper, -25f);
        AddArea("Area_Local", keeper, -21f);
        AddArea("Area_Visit", keeperOpponent, 21f);
        var corner = Kit.Add<BoxCollider>("Area_Corner");
        corner.transform.position = new Vector3(18f, 0f, 28f);
        corner.size = new Vector3(4f, 1f, 4f);
        corner.isTrigger = true;

        // four field players a side, entries 1-4 of the team files
        var locals = new Player[4];
        var visitors = new Player[4];
        float[] x = { 0f, -8f, 8f, 0f };
        float[] z = { 3f, 14f, 10f, 8f };
        for (int i = 0; i < 4; i++)
            locals[i] = FieldPlayer("Local_" + (i + 1), "PlayerTeam1", new Vector3(x[i], 0f, -z[i]), 0f);
        for (int i = 0; i < 4; i++)
            visitors[i] = FieldPlayer("Visit_" + (i + 1), "OponentTeam", new Vector3(-x[i], 0f, z[i]), 180f);

        // HUD: shields, team select, buttons, the on-screen stick the ball reads
        GameObject hud = Kit.Obj("HUD", null, typeof(RectTransform), typeof(Canvas));
        Image shieldLocal = Kit.Image("Shield_Local", hud.transform, Kit.Sprite("Shield_Local"));
        Image shieldVisit = Kit.Image("Shield_Visit", hud.transform, Kit.Sprite("Shield_Visit"));
        var select = Kit.Add<SelectTeamManager>("Team_Select", hud.transform);
        Kit.Button("Up", select.transform).gameObject.AddComponent<OnClickUp>().selectTeamManager = select;
        Kit.Button("Down", select.transform).gameObject.AddComponent<OnClickDown>().selectTeamManager = select;
        Kit.Button("Play", hud.transform).gameObject.AddComponent<PlayMatchHUD>();
        Kit.Button("Home", hud.transform).gameObject.AddComponent<HomeButtonHUD>();
        arena.joystick = Kit.Add<Joystick_Script>("Joystick", hud.transform);

        // the visiting team's shield beside the pitch; AskVisitShield picks its sprite
        var visitShield = Kit.Add<SpriteRenderer>("Visit_Shield");
        visitShield.transform.position = new Vector3(12f, 4f, 30f);
        var ask = visitShield.gameObject.AddComponent<AskVisitShield>();
        for (int i = 0; i < Teams.Length; i++) ask.shields[i] = Kit.Sprite(Teams[i]);

        GameObject coreObject = Kit.Obj("CoreGame", null, typeof(AudioSource));
        var core = coreObject.AddComponent<CoreGame>();
        core.playersLocal = locals;
        core.playersVisit = visitors;
        core.localTeam = Kit.Material("Local_Team");
        core.visitTeam = Kit.Material("Visit_Team");
        core.Ball = ball;
        core.center = center;
        core.areaCorner = corner.gameObject;
        core.goalKeeper = keeper;
        core.target_oponent_goal = goalVisit;
        core.spriteShieldLocal = shieldLocal;
        core.spriteShieldVisit = shieldVisit;
        core.finalSound = Kit.Clip("Final_Whistle");
        core.onlinePostionPlayers = new[] { new Vector3(0f, 0f, -3f), new Vector3(-8f, 0f, -14f), new Vector3(8f, 0f, -10f), new Vector3(0f, 0f, -8f) };
    }

    static GameObject Body(GameObject go)
    {
        var mesh = Kit.Add<SkinnedMeshRenderer>("Body", go.transform);
        mesh.materials = new[] { Kit.Material("Suit"), Kit.Material("Skin") };
        return go;
    }

    static Player FieldPlayer(string name, string tag, Vector3 position, float yaw)
    {
        GameObject go = Body(Kit.Obj(name, null, typeof(Animation)));
        go.tag = tag;
        go.transform.position = position;
        go.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        return go.AddComponent<Player>();
    }

    static GameObject Keeper(string tag, Vector3 position, float yaw)
    {
        GameObject go = Body(Kit.Obj(tag, null, typeof(Animation), typeof(GoalKeeper)));
        go.tag = tag;
        go.transform.position = position;
        go.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        return go;
    }

    static Transform AddGoal(string name, string tag, GameObject keeper, float z)
    {
        var goal = Kit.Add<Goal>(name);
        goal.tag = tag;
        goal.transform.position = new Vector3(0f, 0f, z);
        goal.goalKeeper = keeper;
        return goal.transform;
    }

    static void AddArea(string name, GameObject keeper, float z)
    {
        var box = Kit.Add<BoxCollider>(name);
        box.transform.position = new Vector3(0f, 0f, z);
        box.size = new Vector3(16f, 1f, 6f);
        box.isTrigger = true;
        box.gameObject.AddComponent<Area>().goalkeeper = keeper.GetComponent<GoalKeeper>();
    }

    /// <summary>
    /// The main menu's dressing, under parent: the figure that fades through the team kits with the
    /// one behind it, the scrolling mesh, two idle figures, the logo sized for 800×600, and the
    /// buttons into the football match (PlayMatchHUD) and the arena friendly (FriendlyMatch).
    /// </summary>
    public static void AddMenuDressing(Transform parent)
    {
        // art MenuPlayerFadeControl loads as Textures/player_<team>_texture
        foreach (string team in Teams)
            Engine.RegisterResource("Textures/player_" + team + "_texture", new Texture2D { name = "player_" + team + "_texture" });

        GameObject dressing = Kit.Obj("Menu_Dressing", parent);
        GameObject back = Body(Kit.Obj("Menu_Player_Back", dressing.transform));
        GameObject front = Body(Kit.Obj("Menu_Player", dressing.transform));
        front.transform.position = new Vector3(6f, 0f, 2f);
        front.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        front.AddComponent<MenuPlayerFadeControl>().backGuy = back;

        GameObject scroll = Kit.Obj("Menu_Scroll", dressing.transform, typeof(MeshRenderer), typeof(MeshScroll));
        scroll.transform.position = new Vector3(-5.7f, -0.4f, -1.7f);

        for (int i = 0; i < 2; i++)
        {
            GameObject idle = Kit.Obj("Menu_Idle_" + (i + 1), dressing.transform, typeof(Animator), typeof(mAnimationTweak));
            idle.transform.position = new Vector3(-6f + 1.5f * i, 0f, 3f);
        }

        var logo = Kit.Add<GUITexture>("Menu_Logo", dressing.transform);
        logo.pixelInset = new Rect(250f, 450f, 300f, 100f);
        logo.gameObject.AddComponent<SetSizeResolution>();

        Kit.Button("Football_Match_Button", dressing.transform).gameObject.AddComponent<PlayMatchHUD>();
        Kit.Button("Arena_Friendly_Button", dressing.transform).gameObject.AddComponent<FriendlyMatch>();
    }
}
