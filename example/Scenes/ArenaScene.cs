// The Arena scene (index 1, "Arena_Scene") as the editor would hold it: the field runs along x
// (the visitors' goal at x = -15, the locals' at x = +15, sidelines at z = ±9), the camera looks
// down the field from behind the locals' goal.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class ArenaScene
{
    public static void Build()
    {
        // ---- field ----
        var ground = Kit.Add<BoxCollider>("Ground");
        ground.gameObject.tag = "Ground";
        ground.transform.position = new Vector3(0, -0.5f, 0);
        // 44 by 24, centred at y = -0.5 with height 1, so the playing surface is at y = 0.
        ground.size = new Vector3(44, 1, 24);
        var fields = new Dictionary<string, GameObject>();
        foreach (string f in new[] { "Homefield", "Snowyfield", "Spookyfield", "Fantasyfield", "Spacyfield" })
            fields[f] = Kit.Obj(f, null, typeof(MeshRenderer));
        Kit.Obj("ShadowBall", null, typeof(MeshRenderer)).tag = "ShadowBall";
        // Inner faces are at x = ±19 and z = ±10; the side walls are 40 long and span x from -20
        // to 20.
        foreach (var (name, at, size) in new[] {
            ("Wall_Local", new Vector3(19.5f, 2, 0), new Vector3(1, 4, 22)), ("Wall_Visitor", new Vector3(-19.5f, 2, 0), new Vector3(1, 4, 22)),
            ("Wall_Left", new Vector3(0, 2, -10.5f), new Vector3(40, 4, 1)), ("Wall_Right", new Vector3(0, 2, 10.5f), new Vector3(40, 4, 1)) })
        {
            var wall = Kit.Add<BoxCollider>(name);
            wall.gameObject.tag = "Scenary";
            wall.transform.position = at;
            wall.size = size;
        }

        // Spots turn only about y; their height defaults to 0.
        Transform Spot(string name, float x, float z, float yaw, float y = 0f)
        {
            var t = Kit.Obj(name).transform;
            t.position = new Vector3(x, y, z);
            t.eulerAngles = new Vector3(0, yaw, 0);
            return t;
        }
        BoxCollider Box(string name, Vector3 at, Vector3 size, Transform parent = null)
        {
            var b = Kit.Add<BoxCollider>(name, parent);
            b.transform.position = at;
            b.size = size;
            b.isTrigger = true;
            return b;
        }
        SphereCollider Avoid(string name, float x)
        {
            var s = Kit.Add<SphereCollider>(name);
            s.transform.position = new Vector3(x, 0, 0);
            s.radius = 2.5f;
            s.isTrigger = true;
            // Like the player's avoidance sphere, these are kept disabled and read only for centre
            // and radius.
            s.enabled = false;
            return s;
        }

        // The goals: the trigger is the goal zone the scripts aim at; the net behind it slows the ball.
        Goal MakeGoal(string name, string tag, float x)
        {
            var zone = Box(name, new Vector3(x, 0, 0), new Vector3(2, 2, 4));
            // The zone is 2 high, so this centre lifts it to span y 0 to 2.
            zone.center = new Vector3(0, 1, 0);
            zone.gameObject.tag = tag;
            var goal = zone.gameObject.AddComponent<Goal>();
            goal.goal_sound = Kit.Clip("Goal");
            var net = Kit.Add<BoxCollider>(name + "_Net");
            // The net sits 1.25 further out than the goal: x = ±16.25, spanning 16.0 to 16.5, just
            // behind the zone's back edge at ±16.
            net.transform.position = new Vector3(x + Mathf.Sign(x) * 1.25f, 1, 0);
            net.size = new Vector3(0.5f, 2, 4.5f);
            net.gameObject.AddComponent<mGoalBounce>();
            var sound = net.gameObject.AddComponent<MaterialSound>();
            sound.source = net.gameObject.AddComponent<AudioSource>();
            sound.clip = Kit.Clip("Net_Hit");
            return goal;
        }
        // The tags GoalLocal and GoalVisit tell the two goals apart; each goal's zone is what
        // LocalGoalZone and VisitGoalZone hold.
        Goal localGoal = MakeGoal("Goal_Local", "GoalLocal", 15f);
        Goal visitGoal = MakeGoal("Goal_Visit", "GoalVisit", -15f);

        // ---- managers ----
        var managers = Kit.Obj("Game_Manager", null, typeof(AudioSource));
        var states = managers.AddComponent<mArenaStateManager>();
        states.finalSound = Kit.Clip("Final_Whistle");
        managers.AddComponent<mAIManager>();
        var zones = managers.AddComponent<mPositionData>();
        zones.Visitor_Center = Box("Visitor_Center", new Vector3(-6, 0, 0), new Vector3(8, 1, 5), managers.transform);
        // The side zones span z 2.5 to 9 (centre 5.75, depth 6.5), from the centre zone's edge
        // (±2.5) to the sideline.
        zones.Visitor_Left = Box("Visitor_Left", new Vector3(-8, 0, -5.75f), new Vector3(8, 1, 6.5f), managers.transform);
        zones.Visitor_Right = Box("Visitor_Right", new Vector3(-8, 0, 5.75f), new Vector3(8, 1, 6.5f), managers.transform);
        // The local zones mirror the visitor zones across x = 0.
        zones.Local_Center = Box("Local_Center", new Vector3(6, 0, 0), new Vector3(8, 1, 5), managers.transform);
        zones.Local_Left = Box("Local_Left", new Vector3(8, 0, -5.75f), new Vector3(8, 1, 6.5f), managers.transform);
        zones.Local_Right = Box("Local_Right", new Vector3(8, 0, 5.75f), new Vector3(8, 1, 6.5f), managers.transform);

        // ---- camera and match controller ----
        var cam = Kit.Obj("Main Camera", null, typeof(Camera), typeof(AudioSource));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(14.76f, 12f, 0);
        // Yaw 270 looks toward -x, down the field from behind the locals' goal; pitch 50 tilts it
        // down.
        cam.transform.eulerAngles = new Vector3(50, 270, 0);
        var arena = cam.AddComponent<mArenaController>();
        cam.AddComponent<MyCamera>();
        arena.isEditor = true;
        arena.defaultLayer = 1;
        arena.ball_Pos = Spot("Ball_Spawn", 0, 0, 0, 2f);
        arena.ballPosCenter = Spot("Ball_Center", 0, 0, 0, 0.5f);
        arena.ballPosLoc = Spot("Ball_Restart_Local", -2, 0, 0, 0.5f);
        arena.ballPosVis = Spot("Ball_Restart_Visitor", 2, 0, 0, 0.5f);
        arena.center = arena.ballPosCenter;
        // Locals face yaw 270, toward the visitors' goal; visitors face 90.
        arena.localPosition1 = Spot("Local_1", 5, -3, 270);
        arena.localPosition2 = Spot("Local_2", 5, 3, 270);
        arena.localPosition3 = Spot("Local_3", 2.5f, 0, 270);
        // Goalies stand 1.5 in front of their goals, inside the goalie areas set at the same x
        // below.
        arena.localGoalie = Spot("Local_Goalie", 13.5f, 0, 270);
        arena.visitorPosition1 = Spot("Visitor_1", -5, -3, 90);
        arena.visitorPosition2 = Spot("Visitor_2", -5, 3, 90);
        arena.visitorPosition3 = Spot("Visitor_3", -2.5f, 0, 90);
        arena.visitorGoalie = Spot("Visitor_Goalie", -13.5f, 0, 90);
        // The locals attack the visitors' goal at x = -15.
        arena.target_oponent_goal = visitGoal.transform;
        arena.localTeam = Kit.Material("Local_Team");
        arena.visitTeam = Kit.Material("Visit_Team");
        // Four slots per side with index 3 the goalie, as Arena.Name reads them; empty slots stay
        // null until filled.
        arena.players = new List<GameObject> { null, null, null, null };
        arena.oponents = new List<GameObject> { null, null, null, null };
        arena.playersLocal = new mPlayerControl[4];
        arena.playersVisit = new mPlayerControl[4];
        arena.LocalGoalZone = localGoal.GetComponent<BoxCollider>();
        arena.VisitGoalZone = visitGoal.GetComponent<BoxCollider>();
        arena.Local_Goalie_Area = Box("Local_Goalie_Area", new Vector3(13.5f, 0, 0), new Vector3(1, 1, 5));
        arena.Vis_Goalie_Area = Box("Visitor_Goalie_Area", new Vector3(-13.5f, 0, 0), new Vector3(1, 1, 5));
        arena.LocalGoalAvoidance = Avoid("Local_Goal_Avoidance", 15f);
        arena.VisitorGoalAvoidance = Avoid("Visitor_Goal_Avoidance", -15f);
        arena.Homefield_Obj = fields["Homefield"];
        arena.Snowyfield_Obj = fields["Snowyfield"];
        arena.Spookyfield_Obj = fields["Spookyfield"];
        arena.Fantasyfield_Obj = fields["Fantasyfield"];
        arena.Spacyfield_Obj = fields["Spacyfield"];
        // The same blue and red as the player HUD's local and visitor colours.
        arena.friendlyColor = new Color(0.2f, 0.4f, 1f);
        arena.enemyColor = new Color(1f, 0.25f, 0.2f);
        arena.passAvailableColor = Color.yellow;
        arena.ballOwnerColor = Color.green;
        arena._Score_Sounds = new[] { Kit.Clip("Crowd_Cheer_1"), Kit.Clip("Crowd_Cheer_2") };

        // ---- match UI ----
        Transform canvas = Kit.Obj("Match_UI", null, typeof(RectTransform), typeof(Canvas)).transform;
        var input = canvas.gameObject.AddComponent<mArenaInput>();
        canvas.gameObject.AddComponent<PauseResumeHUD>();
        var ui = canvas.gameObject.AddComponent<MatchUIController>();

        var score = Kit.Text("Score", canvas, "0 - 0");
        score.gameObject.AddComponent<ScoreHUD>();
        ui.Local_Name = Kit.Text("Local_Name", canvas);
        ui.Visitor_Name = Kit.Text("Visitor_Name", canvas);
        var clock = Kit.Text("Kick_Off_Clock", canvas, "03:00");
        // The clock text starts hidden.
        clock.enabled = false;
        arena.scorerTime = clock.gameObject.AddComponent<ScorerTimeHUD>();
        Kit.Button("Menu_Button", canvas);

        ui.startContainer = Kit.Obj("Start_Container", canvas);
        ui.Team_1 = Kit.Text("Team_1", ui.startContainer.transform);
        ui.Team_2 = Kit.Text("Team_2", ui.startContainer.transform);
        ui.P1_Ready_Icon = Kit.Image("P1_Ready", ui.startContainer.transform);
        // Both ready icons start red.
        ui.P1_Ready_Icon.color = Color.red;
        ui.P2_Ready_Icon = Kit.Image("P2_Ready", ui.startContainer.transform);
        ui.P2_Ready_Icon.color = Color.red;
        Kit.Text("Label", Kit.Button("Ready_Button", ui.startContainer.transform).transform, "READY");
        ui.online_Loading = Kit.Obj("Online_Loading", canvas);
        Kit.Text("Label", ui.online_Loading.transform, "Waiting for opponent...");

        ui.ui_Container = Kit.Obj("End_Container", canvas);
        ui.heading_Text = Kit.Text("Heading", ui.ui_Container.transform);
        ui.offline_Container = Kit.Obj("Offline_Container", ui.ui_Container.transform);
        ui.offline_Gold_Text = Kit.Text("Gold", ui.offline_Container.transform);
        ui.online_Container = Kit.Obj("Online_Container", ui.ui_Container.transform);
        ui.online_Level_Text = Kit.Text("Level", ui.online_Container.transform);
        ui.online_XP_Fill_Bar = Kit.Image("XP_Fill", ui.online_Container.transform);
        ui.online_XP_Fill_Bar.color = Color.red;
        Kit.Text("Label", Kit.Button("Rematch_Button", ui.ui_Container.transform).transform, "REMATCH");
        Kit.Text("Label", Kit.Button("Main_Menu_Button", ui.ui_Container.transform).transform, "MAIN MENU");

        ui.menu_Button_Container = Kit.Obj("Pause_Menu", canvas);
        Kit.Text("Label", Kit.Button("Resume_Button", ui.menu_Button_Container.transform).transform, "RESUME");
        Kit.Text("Label", Kit.Button("Leave_Button", ui.menu_Button_Container.transform).transform, "LEAVE GAME");
        ui.disconnect_Container = Kit.Obj("Disconnect_Container", canvas);
        Kit.Text("Label", ui.disconnect_Container.transform, "Opponent left the match");
        ui.ui_Tips_Container = Kit.Obj("Tips_Container", canvas);
        Kit.Text("Tip_Move", ui.ui_Tips_Container.transform, "Steer with the stick");
        Kit.Text("Tip_A", ui.ui_Tips_Container.transform, "A: pass to the team-mate you face, or switch player");
        Kit.Text("Tip_B", ui.ui_Tips_Container.transform, "B: hold to charge a shot, release to shoot; without the ball, sprint");
        Kit.Text("Label", Kit.Button("Close_Tips_Button", ui.ui_Tips_Container.transform).transform, "CLOSE");
        // Tips start hidden.
        ui.ui_Tips_Container.SetActive(false);

        var chat = canvas.gameObject.AddComponent<mOnlineChat>();
        chat.chat_Button = Kit.Image("Chat_Button", canvas, Kit.Sprite("Chat"));
        chat.chat_Button.gameObject.AddComponent<Button>();
        chat.panel = Kit.Obj("Chat_Panel", canvas);
        chat.chat_Ref = Kit.Sprite("Chat");
        chat.back_Ref = Kit.Sprite("Back");
        Kit.Text("Ping", canvas).gameObject.AddComponent<NetWork_Status>();

        // The on-screen controls appear at kick-off.
        arena.Control_Obj = Kit.Obj("Controls", canvas);
        arena.joystick = Kit.Image("Joystick", arena.Control_Obj.transform, Kit.Sprite("Stick")).gameObject.AddComponent<Joystick_Script>();
        Kit.Text("Label", Kit.Button("A_Button", arena.Control_Obj.transform).transform, "A");
        Kit.Text("Label", Kit.Button("B_Button", arena.Control_Obj.transform).transform, "B");
        arena.Control_Obj.SetActive(false);

        ui.fade_Transition = Kit.Image("Fade", canvas);
        ui.fade_Transition.color = Color.black;

        // ---- targeting arrows, laid out around the screen centre ----
        var targeting = Kit.Obj("Targeting_UI").AddComponent<mTargetingUI>();
        targeting.ui_Camera = Kit.Add<Camera>("UI_Camera", targeting.transform);
        Transform arrows = Kit.Obj("Arrows", targeting.transform).transform;
        SpriteRenderer Arrow(string name)
        {
            var r = Kit.Add<SpriteRenderer>(name, arrows);
            r.sprite = Kit.Sprite("Arrow");
            return r;
        }
        targeting.Arrow_P1 = Arrow("Arrow_P1");
        targeting.Arrow_P2 = Arrow("Arrow_P2");
        targeting.Arrow_P3 = Arrow("Arrow_P3");
        targeting.Goalie_Arrow = Arrow("Goalie_Arrow");
        targeting.Ball_Arrow = Arrow("Ball_Arrow");
    }
}

/// <summary>The host's `arena` command.</summary>
public static class Arena
{
    public static string Report()
    {
        mArenaController arena = mArenaController.instance;
        // Both singletons are needed; without either there is no match to report.
        if (arena == null || mArenaStateManager.instance == null) return "no arena\n";
        var sb = new StringBuilder();
        sb.Append("match ").Append(mArenaStateManager.instance.GetState())
          .Append("  score ").Append(arena.score_local).Append(" - ").Append(arena.score_visiting);
        if (Time.timeScale == 0) sb.Append("  (paused)");
        // Any active field is listed; nothing here requires exactly one.
        foreach (GameObject field in new[] { arena.Homefield_Obj, arena.Snowyfield_Obj, arena.Spacyfield_Obj, arena.Fantasyfield_Obj, arena.Spookyfield_Obj })
            if (field.activeSelf) sb.Append("  field ").Append(field.name);
        sb.AppendLine();
        Ball ball = arena.Ball;
        // Without a ball only the match line is printed.
        if (ball == null) return sb.ToString();
        sb.Append("ball ").Append(mBallStateManager.instance.GetState()).Append(" at ").Append(V(ball.transform.position))
          .Append("  owner ").Append(Name(ball.owner)).Append("  input ").Append(Name(ball.inputPlayer));
        // A held ball's parent is a point on the carrier, and its root is the player object.
        if (ball.transform.parent != null) sb.Append("  held at ").Append(ball.transform.parent.name).Append(" of ").Append(Name(ball.transform.root.gameObject));
        sb.AppendLine();
        // Missing rosters count as empty, and empty slots are skipped.
        foreach (mPlayerControl p in (arena.playersLocal ?? new mPlayerControl[0]).Concat(arena.playersVisit ?? new mPlayerControl[0]))
        {
            if (p == null) continue;
            sb.Append("  ").Append(Name(p.gameObject).PadRight(4)).Append(' ').Append(p.m_Data.GetName().PadRight(16))
              .Append(' ').Append(p.gameObject.activeSelf ? p.stateManager.GetState().ToString() : "HIDDEN").Append(' ').Append(V(p.transform.position));
            if (p.eventManager.isSprinting()) sb.Append(" sprinting");
            sb.Append(" stamina ").Append(p.m_Data.m_Stats.GetCurrentStamina().ToString("0", CultureInfo.InvariantCulture)).AppendLine();
        }
        return sb.ToString();
    }

    /// <summary>L1..L3 and LG for the locals, V1..V3 and VG for the visitors, "-" for none.</summary>
    public static string Name(GameObject go)
    {
        mArenaController arena = mArenaController.instance;
        if (go == null || arena == null) return "-";
        // Slot index 3 is the goalie; locals are checked before visitors, and anything not on a
        // roster keeps its object name.
        for (int i = 0; i < 4; i++)
        {
            string slot = i == 3 ? "G" : (i + 1).ToString();
            if (arena.playersLocal != null && arena.playersLocal[i] != null && arena.playersLocal[i].gameObject == go) return "L" + slot;
            if (arena.playersVisit != null && arena.playersVisit[i] != null && arena.playersVisit[i].gameObject == go) return "V" + slot;
        }
        return go.name;
    }

    static string V(Vector3 v)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", v.x, v.y, v.z);
    }
}
