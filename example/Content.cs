// The game's content as the editor's assets would hold it: prefabs (player, stick, ball, roster card)
// registered before any scene loads.
using UnityEngine;
using UnityEngine.UI;

public static class Content
{
    /// <summary>The player character every roster entry spawns (mPlayerEntry.mPlayerPrefab).</summary>
    public static GameObject Player;
    /// <summary>The stick mPlayerEquipment.AddStick puts in the left hand.</summary>
    public static GameObject Stick;

    /// <summary>
    /// Called on every Host.Start, so each step must tolerate running again on a reset engine.
    /// </summary>
    public static void Build()
    {
        // Removing before adding leaves exactly one Physics.Step handler however many times Build
        // runs; a bare += would step physics once more per start.
        Engine.PhysicsStep -= Physics.Step;
        Engine.PhysicsStep += Physics.Step;

        // Stick must be built before Player: BuildPlayer copies this field into
        // mPlayerEquipment.Stick_Prefab, and it would be null otherwise.
        Stick = Engine.BuildPrefab("Stick", BuildStick);
        Player = Engine.BuildPrefab("Lacrosse_Player", BuildPlayer);
        // The stick is not registered as a resource; it is reached only through the player's
        // equipment.
        Engine.RegisterResource(Player.name, Player);
        Engine.RegisterResource("Ball", Engine.BuildPrefab("Ball", BuildBall));
    }

    static void BuildStick(GameObject go)
    {
        var stick = go.AddComponent<mStickControl>();
        stick.Ball_Point = Kit.Obj("Ball_Point", go.transform).transform;
        stick.Ball_Point.localPosition = new Vector3(0, 0.6f, 0.4f);
        Kit.Obj("Stick_Mesh", go.transform, typeof(MeshRenderer));
    }

    static void BuildPlayer(GameObject go)
    {
        var body = go.AddComponent<Rigidbody>();
        // Only yaw stays free, so collisions never tip the capsule over.
        body.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        body.drag = 4f;
        var capsule = go.AddComponent<CapsuleCollider>();
        // With height 2, centre y = 1 puts the capsule's base at y = 0, the player's feet.
        capsule.center = new Vector3(0, 1, 0);
        capsule.radius = 0.4f;
        capsule.height = 2f;
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        var view = go.AddComponent<PhotonView>();
        var control = go.AddComponent<mPlayerControl>();
        var state = go.AddComponent<mPlayerStateManager>();
        var events = go.AddComponent<mCharacterEventManager>();
        var equipment = go.AddComponent<mPlayerEquipment>();
        var network = go.AddComponent<NetworkCharacterLacrosse>();

        // Only its centre and radius are read (AI avoidance); the collider itself stays off.
        var avoidance = Kit.Add<SphereCollider>("Avoidance", go.transform);
        avoidance.radius = 1f;
        avoidance.isTrigger = true;
        avoidance.enabled = false;

        // Radius 0.6 against the body's 0.4 makes this trigger reach 0.2 beyond the solid capsule
        // all round.
        var trigger = Kit.Add<CapsuleCollider>("Player_Trigger", go.transform);
        trigger.gameObject.tag = "Player";
        // Layer 15 is the bit the ball tests with unitLayer = 1 << 15 (32768); the two must stay
        // in step.
        trigger.gameObject.layer = 15;
        trigger.isTrigger = true;
        trigger.center = new Vector3(0, 1, 0);
        trigger.radius = 0.6f;
        trigger.height = 2f;

        var mesh = Kit.Add<SkinnedMeshRenderer>("Body_Mesh", go.transform);
        mesh.material = Kit.Material("Player_Skin");
        Transform hand = Kit.Obj("L_Hand", go.transform).transform;
        hand.localPosition = new Vector3(-0.3f, 1f, 0.3f);
        var sprint = Kit.Add<ParticleSystem>("Sprint_Effect", go.transform);
        sprint.gameObject.SetActive(false);

        var hud = Kit.Obj("Player_HUD", go.transform, typeof(RectTransform), typeof(Canvas)).AddComponent<mPlayerHUD>();
        hud.mPlayer = control;
        hud.mTrans = (RectTransform)hud.transform;
        hud.Circle = Kit.Image("Circle", hud.transform);
        hud.Stamina = Kit.Image("Stamina", hud.transform);
        hud.Charge = Kit.Image("Charge", hud.transform);
        hud.Charge.fillAmount = 0f;
        hud.Local_Color = new Color(0.2f, 0.4f, 1f);
        hud.Visitor_Color = new Color(1f, 0.25f, 0.2f);
        hud.Stamina_Color = Color.yellow;
        hud.Charge_Color = Color.red;

        var selector = Kit.Add<RotateSelector>("Selector", go.transform);
        selector.owner = control;
        // The selector takes its team colours from the HUD so both show the same blue and red.
        selector.player1Color = hud.Local_Color;
        selector.player2Color = hud.Visitor_Color;
        selector.mesh = selector.gameObject.AddComponent<MeshRenderer>();
        selector.m1 = Kit.Add<MeshRenderer>("M1", selector.transform);
        selector.m2 = Kit.Add<MeshRenderer>("M2", selector.transform);
        selector.m3 = Kit.Add<MeshRenderer>("M3", selector.transform);
        selector.bar2 = Kit.Add<MeshRenderer>("Bar2", selector.transform);
        selector.bar3 = Kit.Add<MeshRenderer>("Bar3", selector.transform);
        foreach (MeshRenderer r in new[] { selector.mesh, selector.m1, selector.m2, selector.m3, selector.bar2, selector.bar3 })
            r.material = Kit.Material("Selector");

        control.eventManager = events;
        control.meshRend = mesh;
        control.menuAnimator = new RuntimeAnimatorController { name = "Menu_Animator" };
        control.gameAnimator = new RuntimeAnimatorController { name = "Game_Animator" };
        control.hit_Sounds.Add(Kit.Clip("Hit_1"));
        control.hit_Sounds.Add(Kit.Clip("Hit_2"));
        control.playerEquipment = equipment;
        control.photonView = view;
        control.networkCharacter = network;
        control.avoidanceZone = avoidance;
        control.playerTrigger = trigger;
        control.playerHud = hud;
        control.barTexture = new Texture { name = "Bar" };
        control.barStaminaTexture = new Texture { name = "Stamina_Bar" };

        state.mControl = control;
        events.player = control;
        events.sprintEffect = sprint;
        events.pass_sound = Kit.Clip("Pass");
        equipment.pPlayer = control;
        // Refers to the Stick prefab built earlier in Content.Build.
        equipment.Stick_Prefab = Stick;
        equipment.L_Hand_Transform = hand;
        network.pv = view;
        // The network hitbox is the solid capsule, not the wider Player_Trigger.
        network.player_Hitbox = capsule;
    }

    static void BuildBall(GameObject go)
    {
        go.tag = "Ball";
        var body = go.AddComponent<Rigidbody>();
        var sphere = go.AddComponent<SphereCollider>();
        sphere.radius = 0.15f;
        go.AddComponent<AudioSource>().clip = Kit.Clip("Ball_Bounce");
        var view = go.AddComponent<PhotonView>();
        var network = go.AddComponent<NetworkPhysic>();
        var ball = go.AddComponent<Ball>();
        go.AddComponent<mBallStateManager>();
        var halo = go.AddComponent<mHalo>();
        halo.haloFree = Kit.Obj("Halo_Free", go.transform, typeof(MeshRenderer));
        halo.haloLocal = Kit.Obj("Halo_Local", go.transform, typeof(MeshRenderer));
        halo.haloVisitor = Kit.Obj("Halo_Visitor", go.transform, typeof(MeshRenderer));
        // At build only the free halo shows; the local and visitor halos start hidden.
        halo.haloLocal.SetActive(false);
        halo.haloVisitor.SetActive(false);

        ball.photonView = view;
        ball.networkPhysics = network;
        ball.halo = halo;
        ball.mParticleTrail = Kit.Add<ParticleSystem>("Trail", go.transform);
        // Mask for layer 15, the layer of each player's Player_Trigger.
        ball.unitLayer = 1 << 15;
    }
}
