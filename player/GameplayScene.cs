/*
 * Builds the whole Gameplay scene in one pass. It creates the managers and audio, a ground
 * collider, the drone rig with its cameras and weapons, the HUD and screens, a pool of bullet and
 * civilian prefabs, and twenty-one mission objects, and only then the agent. Missions are built
 * before the agent exists, so Mission collects each MissionController in a local list and Obstacle
 * collects obstacle controllers in a static list. The end of GameplayScene then walks both lists
 * and hands the agent to every mission, tutorial, obstacle, the helicopter and the event
 * component. Helper calls must keep this order, because later helpers read objects that earlier
 * ones created.
 */
using System.Collections.Generic;
using System.Linq;
using BitBenderGames;
using Exploder;
using Exploder.Examples;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The Gameplay scene, built in code: level, weapons, HUD, the drone rig, the agent and one mission
/// object for every entry of the three mission tables. The ground is a large sphere whose top is at
/// y = -1; missions run along +z from the origin.
/// </summary>
static partial class Scenes
{
    /// <summary>
    /// These layer numbers are shared by the colliders and the agent's Sense mask. Layer 2 is
    /// Unity's built-in Ignore Raycast layer.
    /// </summary>
    const int IgnoreRaycastLayer = 2, ZombieLayer = 9, EnemyLayer = 10, EnemyMissileLayer = 11, GroundLayer = 13;
    /// <summary>
    /// Filled by Obstacle while missions are built, before the agent exists, and emptied once the
    /// agent has been handed to each entry.
    /// </summary>
    static readonly List<ObstacleHealthController> obstacles = new List<ObstacleHealthController>();

    public static void GameplayScene()
    {
        // The level's settings, which EnemyLife and ShootImprovedTracer read.
        LevelManager.Instance.currentLevel = LevelManager.Instance;
        LevelManager.Instance.mission = MissionTypes.FrontLineDeployment;

        var levels = Add<LevelHandler>(Obj("LevelHandler"));
        var gm = Add<GameManager>(Obj("GameManager"));
        var audioObject = Obj("AudioManager");
        var audio = Add<AudioManager>(audioObject);
        audio.source = Source(audioObject);
        audio.source1 = Source(audioObject);
        // Clips numbers its names from 0: the three hurt clips are agent_hurt0 to agent_hurt2, and
        // the nine voice clips are hurt_voice0 to hurt_voice8.
        audio.hurt = Clips("agent_hurt", 3);
        audio.fire = Clips("agent_fire", 3);
        audio.gatlingFire = Clip("gatling_fire");
        audio.overHeatedEffect = Clip("overheated");
        audio.overHeatClearEffect = Clip("overheat_clear");
        audio.levelCompleteSoundEffect = Clip("level_complete");
        audio.coinEffect = Clip("coin");
        audio.levelFailedSoundEffect = Clip("level_failed");
        // Index 0 is the click clip and index 1 the cancel clip.
        audio.clickSoundEffects = new[] { Clip("click"), Clip("cancel") };
        audio.hurtSoundEffect = Clips("hurt_voice", 9);
        audio.missionCompleteVoiceOver = Clips("voice_over", 3);

        // The centre is at y = -10001 and the radius is 10000, so the top is at -1. The surface
        // falls away very slowly: 50 units from the origin it is only about 0.125 lower, which
        // keeps the missions' ground nearly flat.
        var ground = Obj("Ground", null, true, 0, -10001, 0);
        ground.layer = GroundLayer;
        Sphere(ground, 10000);
        var exploder = Obj("Exploder");
        Add<ExploderObject>(exploder);
        Add<ExploderSingleton>(exploder);

        // The drone rig: cameras, the shooter and its mounts.
        var drone = Obj("Drone", null, true, 0, 0, 15);
        var touchCamera = Add<MobileTouchCamera>(drone);
        Add<TouchInputController>(drone);
        // LookAt runs after the camera is parented and placed, so it aims from 40 up and 25 back
        // at the drone's origin.
        var mainCamera = Obj("Main Camera", drone, true, 0, 40, -25);
        mainCamera.tag = "MainCamera";
        mainCamera.transform.LookAt(drone.transform);
        var view = Add<Camera>(mainCamera);
        view.fieldOfView = 40;
        var rotation = Add<CameraRotation>(mainCamera);
        // The shake camera sits at the main camera's local origin with the same 40° field of view,
        // so its view matches the main camera's while it follows it.
        var shakeCamera = Obj("Camera", mainCamera);
        var view1 = Add<Camera>(shakeCamera);
        view1.fieldOfView = 40;
        Add<CameraShake>(shakeCamera);
        Source(shakeCamera);
        var shooterObject = Obj("Shooter", drone, true, 0, 30, -18);
        shooterObject.tag = "Shooter";
        shooterObject.transform.LookAt(drone.transform);
        gm.GunTracerShootObject = Obj("GunShooter", drone);
        gm.MissileTracerShootObject = Obj("MissileShooter", drone);
        gm.MainMovementObject = drone;
        // The camera target has no parent, so it starts at the world origin and does not move with
        // the drone.
        gm.TargetLookAtForCamera = Obj("CameraTarget");
        gm.MainCamera = view;
        Add<FolllowCameraPostion>(Obj("RadarMarker"));

        var canvas = Obj("GameCanvas");
        var hud = Obj("HUD", canvas);
        var controls = Obj("Controls", canvas);
        var screens = Obj("Screens", canvas);
        // Weapons has to run before Hud and before the IntroHelper setup, because Hud reads the
        // big-missile controls and the crosshair's Animator, and intro.crossHair reads
        // gm.GunCrossHair, all of which Weapons creates.
        var shooter = Weapons(gm, shooterObject, drone, controls);
        var events = Hud(gm, hud, controls, screens, shooter, rotation, touchCamera);
        var intro = Add<IntroHelper>(Obj("IntroHelper"));
        intro.camera = view;
        intro.camera_1 = view1;
        intro.crossHair = gm.GunCrossHair;

        var pool = Add<PoolingSystem>(Obj("Pooler"));
        // The prefab order is the agent's bullet at index 0 and the civilian at index 1.
        pool.prefabs = new[] { BulletPrefab(), CivilianPrefab() };

        // One mission object for every entry of the mission tables.
        var helicopter = Helicopter();
        var tutorials = Obj("Tutorials", null, false);
        var survival = Obj("Survival", null, false);
        var rescue = Obj("Rescue", null, false);
        // The order tutorials, survival, rescue matches the type numbers 0, 1 and 2 passed to
        // Mission and the three ID tables. That gives 2 + 9 + 10 = 21 missions. Ids are zero-based
        // while names are one-based, so Survival1 is type 1, id 0.
        levels.MissionTypes = new[] { tutorials, survival, rescue };
        var missions = new List<MissionController>();
        levels.Mission_0_IDs = Enumerable.Range(0, 2).Select(i => Mission(tutorials, "Tutorial" + (i + 1), i, 0, missions, drone, pool, helicopter)).ToArray();
        levels.Mission_1_IDs = Enumerable.Range(0, 9).Select(i => Mission(survival, "Survival" + (i + 1), i, 1, missions, drone, pool, helicopter)).ToArray();
        levels.Mission_2_IDs = Enumerable.Range(0, 10).Select(i => Mission(rescue, "Rescue" + (i + 1), i, 2, missions, drone, pool, helicopter)).ToArray();

        // The agent comes after the missions, so the obstacles gathered during mission building
        // get the agent's movement and Sense components only here.
        var agent = Agent(hud, screens, controls, pool, events);
        foreach (var obstacle in obstacles)
        {
            obstacle.agentMovement = agent.GetComponent<AgentMovement>();
            obstacle.sense = agent.GetComponent<Sense>();
        }
        // Clearing the static list keeps a later build from rewiring this build's obstacles.
        obstacles.Clear();
        // These three hidden HUD objects are shared by both tutorial handlers.
        var agentIndicator = Obj("AgentIndicator", hud, false);
        var dragFinger = Obj("DragFinger", hud, false);
        var screenMove = Obj("ScreenMove", hud, false);
        foreach (var mission in missions)
        {
            mission.Agent = agent;
            // Only tutorial missions carry a TutorialHandler. btnFires takes each button's parent:
            // the gun, missile and bomb panels, and the WeaponSelect group for the gun selection
            // button. shields is the ShieldPanel, the parent of the first shield button.
            if (mission.GetComponent<TutorialHandler>() is TutorialHandler tutorial)
            {
                tutorial.Agent = agent;
                tutorial.Drone = drone;
                tutorial.btnFires = new[] { gm.GunFireButton.transform.parent.gameObject, gm.MissileFireButton.transform.parent.gameObject, gm.BombFireButton.transform.parent.gameObject, gm.GunSelectionButton.transform.parent.gameObject };
                tutorial.shields = events.shieldButton[0].transform.parent.gameObject;
                tutorial.speechDialog = events.speechDialog;
                tutorial.message = events.messageText;
                tutorial.agentIndicator = agentIndicator;
                tutorial.dragFingerTutorial = dragFinger;
                tutorial.screenMoveTutorial = screenMove;
            }
        }
        // The agent's TutorialController, left disabled by Agent, is pointed at Survival1. That is
        // the mission that has a DropPoint and whose first zombie group, zombieSpawners[0], starts
        // hidden. First throws if no mission has that name, but Mission always creates it.
        var heliIntro = agent.GetComponent<TutorialController>();
        heliIntro.mission1Controller = missions.First(m => m.name == "Survival1");
        heliIntro.mission1Controller.list = new[] { controls };
        heliIntro.destination = Child(heliIntro.mission1Controller.gameObject, "DropPoint");
        heliIntro.spawnerMission1 = heliIntro.mission1Controller.zombieSpawners[0].gameObject;
        helicopter.GetComponent<HelicopterHandler>().agent = agent;
        events.Agent = agent;
        // Child finds the inactive Shield object that Agent made as a direct child of the agent.
        events.shield = Child(agent, "Shield").gameObject;
        events.agentIndicator = agent.GetComponent<bl_Hud>();
    }

    static ShootImprovedTracer Weapons(GameManager gm, GameObject shooterObject, GameObject drone, GameObject controls)
    {
        var sit = Add<ShootImprovedTracer>(shooterObject);
        // The gun mounts sit one unit either side of the shooter's spot (0, 30, -18). The missile
        // mounts sit two units out and one unit lower.
        sit.GunParentPostion1 = Obj("GunMount1", drone, true, -1, 30, -18);
        sit.GunParentPostion2 = Obj("GunMount2", drone, true, 1, 30, -18);
        sit.MissileParentPostion1 = Obj("MissileMount1", drone, true, -2, 29, -18);
        sit.MissileParentPostion2 = Obj("MissileMount2", drone, true, 2, 29, -18);
        sit.MissileLimit = 6;
        sit.GunMagzine = 1;
        sit.MissileMagzine = 5;
        sit.BombMagzine = 4;
        // One Explosion prefab is shared by every projectile type.
        var explosion = Prefab(Obj("Explosion"));
        Add<ParticleSystem>(explosion).duration = 1f;
        Add<ParticleDespawn>(explosion);
        // The arguments are speed, collider radius and damage. For example, the gun round flies at
        // 300 with damage 25, while the flare and the enemy missile deal 0.
        sit.Gun = Projectile("GunRound", "Gun", 300, 0.3f, 25, explosion);
        Add<TracerScript>(sit.Gun).despawnTime = 3f;
        sit.Miss = Projectile("Missile", "Missile", 150, 0.4f, 100, explosion);
        sit.bigMiss = Projectile("BigMissile", "Missile", 150, 0.6f, 300, explosion);
        sit.Bomb = Projectile("Bomb", "Bomb", 120, 0.5f, 150, explosion);
        sit.FlirMissile = Projectile("FlareMissile", "Untagged", 200, 0.4f, 0, explosion);
        sit.EnemyFiredMissile = Projectile("EnemyMissile", "EnemyMissile", 15, 1f, 0, explosion);
        // This runs after Projectile has set 0.05, so the enemy missile waits 0.5 before tracking.
        // Its layer likewise replaces the Ignore Raycast layer that Projectile gave it.
        sit.EnemyFiredMissile.GetComponent<Improved_Tracer>().TimeTillTrack = 0.5f;
        // the enemy's missiles leave their launcher without striking it
        sit.EnemyFiredMissile.layer = EnemyMissileLayer;
        // IgnoreLayerCollision applies to every object on these two layers, not just this prefab.
        Physics.IgnoreLayerCollision(EnemyMissileLayer, EnemyLayer);
        sit.Target_ = Prefab(Obj("Target_"));

        // Weapon selection, fire buttons with their gauges; each group is one of the tutorial's btnFires.
        var select = Obj("WeaponSelect", controls);
        // Each selection button's sprite name equals its button name. The gun's refill image
        // starts on the selected sprite and the other two on the unselected one. These are the
        // same cached instances stored in RefillSelectedSprite and RefillUnSelectedSprite.
        gm.GunSelectionButton = Btn("GunSelect", select).gameObject;
        gm.MissileSelectionButton = Btn("MissileSelect", select).gameObject;
        gm.BombSelectionButton = Btn("BombSelect", select).gameObject;
        gm.GunMagzinRefillImage = Img("GunRefill", select, "refill_selected");
        gm.MissileMagzinRefillImage = Img("MissileRefill", select, "refill");
        gm.BombMagzinRefillImage = Img("BombRefill", select, "refill");
        gm.RefillSelectedSprite = Sprite("refill_selected");
        gm.RefillUnSelectedSprite = Sprite("refill");
        // In each pair, Sprite1 is the "_selected" variant and Sprite2 the plain one.
        gm.GunFireButtonSprite1 = Sprite("gun_selected");
        gm.GunFireButtonSprite2 = Sprite("gun");
        gm.MissileFireButtonSprite1 = Sprite("missile_selected");
        gm.MissileFireButtonSprite2 = Sprite("missile");
        gm.BombFireButtonSprite1 = Sprite("bomb_selected");
        gm.BombFireButtonSprite2 = Sprite("bomb");

        var gunPanel = Obj("GunPanel", controls);
        var gunButton = Btn("GunFireButton", gunPanel);
        gm.GunFireButton = gunButton.gameObject;
        // The chained assignment makes GunFireButton and btnGun the same Image.
        sit.GunFireButton = sit.btnGun = gunButton.GetComponent<Image>();
        // The order is ready, firing, reloading. The missile and big-missile arrays likewise begin
        // with their ready sprite.
        sit.gunSprites = Sprites("gun_ready", "gun_firing", "gun_reloading");
        sit.GunFireButtonInActive = Img("GunFireButtonInActive", gunPanel, "gun_inactive", false);
        sit.GunReFillTimer = Img("GunReFillTimer", gunPanel);

        var missilePanel = Obj("MissilePanel", controls);
        var missileButton = Btn("MissileFireButton", missilePanel);
        gm.MissileFireButton = missileButton.gameObject;
        sit.MissileFireButton = sit.btnMissile = missileButton.GetComponent<Image>();
        sit.missileSprites = Sprites("missile_ready", "missile_disabled", "missile_pressed");
        sit.MissileReFillTimer = Img("MissileReFillTimer", missilePanel);
        sit.missileCounter = Text("MissileCounter", missilePanel);
        sit.missileDisbler = Obj("MissileDisabler", missilePanel, false);
        // The big-missile group is nested in the missile panel. Hud later takes the button's
        // parent, this group, as events.BMissile.
        var big = Obj("BigMissile", missilePanel);
        sit.btnBigMissile = Btn("BigMissileButton", big).GetComponent<Image>();
        sit.bigMissileSprites = Sprites("big_missile_ready", "big_missile_disabled", "big_missile_pressed");
        sit.BigMissileReFillTimer = Img("BigMissileReFillTimer", big);
        sit.bigMissileCounter = Text("BigMissileCounter", big);
        sit.bigMissileDisbler = Obj("BigMissileDisabler", big, false);

        var bombPanel = Obj("BombPanel", controls);
        var bombButton = Btn("BombFireButton", bombPanel);
        gm.BombFireButton = bombButton.gameObject;
        sit.BombFireButton = bombButton.GetComponent<Image>();
        sit.BombReFillTimer = Img("BombReFillTimer", bombPanel);
        // The bomb panel's counter text is stored in haveMissileText.
        sit.haveMissileText = Text("BombCounter", bombPanel);
        sit.FlirReFillBar = Img("FlareBar", controls);

        // Crosshairs: the gun one heats up as "CrossHairAnim" runs forward, cools as it runs back.
        var crossHair = Obj("CrossHair", controls);
        Add<Animation>(crossHair);
        var handle = Add<CrossHairHandle>(crossHair);
        handle.btnGatlingFire = gunButton;
        // Five parts, Part0 to Part4, share one cached sprite.
        handle.crossHairParts = Enumerable.Range(0, 5).Select(i => Img("Part" + i, crossHair, "crosshair_part")).ToArray();
        handle.missilePart = Img("MissilePart", crossHair, "crosshair_missile");
        handle.overHeatImage = Img("OverHeat", crossHair, "overheat", false);
        handle.refBar = Img("RefBar", crossHair);
        handle.orgBar = Img("OrgBar", crossHair);
        handle.SIT = sit;
        // The clip lasts 2.8 s, with NormalState called at its start and gunOverHeat at its end.
        // Anim receives no transitions, so its transition table is empty.
        var heat = State("CrossHairAnim", 2.8f, false, (0f, "NormalState"), (2.8f, "gunOverHeat"));
        heat.speedParameter = "Direction";
        Anim(crossHair, new[] { heat });
        gm.GunCrossHair = crossHair;
        gm.MissileCrossHair = Obj("MissileCrossHair", controls, false);
        gm.BombCrossHair = Obj("BombCrossHair", controls, false);
        // Four hidden indicators, Indicator0 to Indicator3.
        gm.indicator = Enumerable.Range(0, 4).Select(i => Obj("Indicator" + i, controls, false)).ToArray();
        return sit;
    }

    /// <summary>
    /// Every projectile gets the same tracking and expiry settings, a Rigidbody and a solid sphere
    /// collider, and is placed on the Ignore Raycast layer. Callers override fields afterwards on
    /// the returned prefab.
    /// </summary>
    static GameObject Projectile(string name, string tag, float speed, float radius, int damage, GameObject explosion)
    {
        var p = Obj(name);
        p.tag = tag;
        p.layer = IgnoreRaycastLayer;
        var tracer = Add<Improved_Tracer>(p);
        tracer.Speed = speed;
        tracer.LookSpeed = 10;
        tracer.TimeTillTrack = 0.05f;
        tracer.TimeTillExpire = 6;
        tracer.DistanceTillStopLooking = 0.2f;
        tracer.Explosion = explosion;
        tracer.Damage = damage;
        Add<Rigidbody>(p);
        Sphere(p, radius);
        return Prefab(p);
    }

    /// <summary>
    /// Wires the event component to the HUD, the shield panel, the settings, the end screens and
    /// the big-missile controls that Weapons already built, and returns it for GameplayScene to
    /// finish once the agent exists.
    /// </summary>
    static GameplayEventTrigerer Hud(GameManager gm, GameObject hud, GameObject controls, GameObject screens, ShootImprovedTracer sit, CameraRotation rotation, MobileTouchCamera touchCamera)
    {
        var events = Add<GameplayEventTrigerer>(Obj("GameplayEventTrigerer"));
        events.cRotation = rotation;
        events.MTCamera = touchCamera;
        events.agentImages = Sprites("agent1_logo", "agent2_logo", "agent3_logo");
        events.AgentLogoImage = Img("AgentLogo", hud);
        events.agentDialog = Sprites("agent1_dialog", "agent2_dialog", "agent3_dialog");
        events.speechDialog = Img("SpeechDialog", hud, null, false).gameObject;
        events.messageText = Text("Message", events.speechDialog);
        events.startUpDialog = Img("StartUpDialog", hud);
        events.agentAppreciateMessage = new[] { "Great job, the area is clear!", "Thanks for the cover, drone!", "We made it. Good shooting!" };
        events.onStartMessages = new[] { "Cover me, I'm moving in.", "Keep your eyes on the streets.", "Let's get this done." };
        events.inGameplayMessgaes = new[] { "Zombies ahead!", "They're coming for me!", "Watch my back!" };
        events.hurtMessages = new[] { "Argh!", "I'm hit!", "That hurt!", "Help me!", "I need cover!", "Ouch!", "Get them off me!", "I'm bleeding!", "Medic!", "Not again!", "Hurry up, drone!" };
        events.shieldText = new[] { "Shield is up!", "I'm protected, let's go!" };
        events.shieldTimer = new[] { 1f, 0.7f, 0.5f };

        var shields = Obj("ShieldPanel", controls);
        // closed comes first, so it is the default state. The isShield parameter's value picks
        // open or closed.
        Anim(shields, new[] { State("closed", 0.3f, false), State("open", 0.3f, false) }, "isShield=true>open", "isShield=false>closed");
        var names = new[] { "ShieldGold", "ShieldSuper", "ShieldBasic" };
        // The order is Gold, Super, Basic. shieldCounter[i] is the "Count" text under
        // shieldButton[i], so the two arrays share their indices.
        events.shieldButton = names.Select(n => Btn(n, shields)).ToArray();
        events.shieldCounter = events.shieldButton.Select(b => Text("Count", b.gameObject)).ToArray();
        events.shieldBar = Img("ShieldBar", controls, null, false);

        events.BMissile = sit.btnBigMissile.transform.parent.gameObject;
        events.BigMissileReFillTimer = sit.BigMissileReFillTimer;
        events.bigMissileDisbler = sit.bigMissileDisbler;
        events.bigMissileCounter = sit.bigMissileCounter;
        // This only finds an Animator because Weapons added one to the crosshair through Anim.
        events.crossHairAnimator = gm.GunCrossHair.GetComponent<Animator>();

        var settings = Obj("Settings", hud);
        events.btnSound = Img("BtnSound", settings);
        events.btnSoundSprites = Sprites("sound_off", "sound_on");
        events.sensivityTypes = new[] { "LOW", "MEDIUM", "HIGH" };
        events.sensivityText = Text("SensivityText", settings);
        // Index 0 lowers the sensitivity and index 1 raises it.
        events.sensivityBtns = new[] { Btn("BtnSensivityDown", settings), Btn("BtnSensivityUp", settings) };

        // All four screens start hidden.
        events.LoadingScreen = Obj("LoadingScreen", screens, false);
        Text("LoadingText", events.LoadingScreen, "LOADING...");
        events.pauseScreen = Obj("PauseScreen", screens, false);
        Text("PauseText", events.pauseScreen, "PAUSED");
        events.failedPanel = Obj("FailedPanel", screens, false);
        Text("FailedText", events.failedPanel, "MISSION FAILED");
        events.MissionCompleteScreen = Obj("MissionComplete", screens, false);
        var complete = Add<LevelCompleteController>(events.MissionCompleteScreen);
        Text("CompleteText", events.MissionCompleteScreen, "MISSION COMPLETE");
        complete.cash_TM = Text("CompleteCash", events.MissionCompleteScreen, "0");
        complete.gold_TM = Text("CompleteGold", events.MissionCompleteScreen, "0");
        complete.btnContinue = Btn("BtnContinue", events.MissionCompleteScreen, false).gameObject;
        // The same hud and controls pair is also given to the agent's health handler.
        complete.UIComponents = new[] { hud, controls };
        return events;
    }

    /// <summary>
    /// Builds the agent inactive, with movement, sensing, health, HUD links and child objects.
    /// GameplayScene later finds its components and its Shield child by type and name.
    /// </summary>
    static GameObject Agent(GameObject hud, GameObject screens, GameObject controls, PoolingSystem pool, GameplayEventTrigerer events)
    {
        var agent = Obj("Agent", null, false);
        agent.tag = "Agent";
        var nav = Add<NavMeshAgent>(agent);
        nav.speed = 4f;
        nav.stoppingDistance = 0.5f;
        // Only the attack trigger is mapped, to firing. In that looping 0.5 s state, EmitBullet
        // fires 0.2 s into each cycle.
        Anim(agent, new[]
        {
            State("idle", 1f, true),
            State("walk", 1f, true),
            State("firing", 0.5f, true, (0.2f, "EmitBullet")),
        }, "attack>firing");
        var movement = Add<AgentMovement>(agent);
        movement.agentBulletCounter = 100;
        movement.agentBulletText = Text("AmmoText", hud);
        movement.Pooler = pool;
        // Bullets spawn 0.5 up and 1.2 ahead. The muzzle object sits at height 1, starts hidden,
        // and has an AutoDisabler time of 0.1.
        movement.bulletSpawnPoint = Obj("BulletSpawn", agent, true, 0, 0.5f, 1.2f).transform;
        movement.agentMuzzle = Obj("Muzzle", agent, false, 0, 1, 1.2f);
        Add<AutoDisabler>(movement.agentMuzzle).disableTime = 0.1f;
        var sense = Add<Sense>(agent);
        sense.checkRadius = 15f;
        // The mask is 1 << 9 = 512, which selects only ZombieLayer. Obstacles are also put on that
        // layer, so Sense can find them too.
        sense.checkLayer = 1 << ZombieLayer;
        var health = Add<AgentHealthHandler>(agent);
        health.healthCounter = Text("HealthCounter", hud, "100");
        health.healthBar = Img("AgentHealthBar", hud);
        health.H_LowIndicator = Obj("LowHealth", hud, false);
        health.levelFail = events.failedPanel;
        health.UIComponents = new[] { hud, controls };
        // Left disabled here. GameplayScene fills in its mission, destination and spawner
        // afterwards.
        var heliIntro = Add<TutorialController>(agent);
        heliIntro.enabled = false;
        heliIntro.startGameplayPanel = Obj("StartPanel", screens, false);
        Text("StartText", heliIntro.startGameplayPanel, "LET'S START!");
        heliIntro.heliCameras = Obj("HeliCameras");
        Add<Camera>(heliIntro.heliCameras);
        Add<PathLineDrawer>(agent);
        Add<CheckCameraVisible>(agent);
        Add<bl_Hud>(agent);
        Add<Rigidbody>(agent);
        Sphere(agent, 0.5f);

        // The shield is a hidden radius-3 sphere. GameplayScene fetches it by the name "Shield"
        // for events.shield.
        var shield = Obj("Shield", agent, false);
        shield.tag = "Shield";
        Sphere(shield, 3f);
        // What the enemy soldiers and vehicles attack: child 0 holds the under-attack sign at child 1.
        var target = Obj("SaveTarget", agent, true, 0, 1, 0);
        target.tag = "SaveTarget";
        Add<SaveTargetFormEnemy>(target);
        Sphere(target, 0.5f);
        var marks = Obj("Marks", target);
        Obj("Icon", marks);
        Obj("UnderAttack", marks, false);
        return agent;
    }

    /// <summary>
    /// Bullets use the same Ignore Raycast layer as the projectiles. Their TracerScript despawnTime
    /// is 2, against 3 for the gun round.
    /// </summary>
    static GameObject BulletPrefab()
    {
        var bullet = Obj("agent_bullet");
        bullet.tag = "AgentBullet";
        bullet.layer = IgnoreRaycastLayer;
        Add<TracerScript>(bullet).despawnTime = 2f;
        Add<Rigidbody>(bullet);
        Sphere(bullet, 0.2f);
        return Prefab(bullet);
    }

    /// <summary>
    /// The civilian's NavMesh speed is 4.5, a little above the agent's 4, with a stopping distance
    /// of 2. Its children are Body, Head, Bag and a hidden ShieldMark, in that order.
    /// </summary>
    static GameObject CivilianPrefab()
    {
        var civilian = Obj("civilian");
        civilian.tag = "Civilian";
        var nav = Add<NavMeshAgent>(civilian);
        nav.speed = 4.5f;
        nav.stoppingDistance = 2f;
        Anim(civilian, new[] { State("idle", 1f, true), State("walk", 1f, true) });
        Add<CivilController>(civilian);
        Obj("Body", civilian);
        Obj("Head", civilian);
        Obj("Bag", civilian);
        Obj("ShieldMark", civilian, false);
        return Prefab(civilian);
    }

    // Lands in survival mission 1 and lets the agent out; waits with children 3 and 4 swapped in rescue.
    static GameObject Helicopter()
    {
        // The helicopter's spot (4, 0, -3) is the same as Survival1's AgentPosition. Its children
        // in order are Body, Rotor, Door, Passenger and RescueSign, so the Passenger and
        // RescueSign children are the ones at index 3 and 4.
        var heli = Obj("Helicopter", null, false, 4, 0, -3);
        Add<HelicopterHandler>(heli).btnLetsStartSprite = Sprite("lets_start");
        var sound = Source(heli);
        sound.clip = Clip("helicopter");
        sound.Play();
        // A single 6 s landing state calls AgentEnabler at 4 s and AudioSouceDisabler at 4.5 s.
        Anim(heli, new[] { State("landing", 6f, false, (4f, "AgentEnabler"), (4.5f, "AudioSouceDisabler")) });
        Obj("Body", heli);
        Add<ParticleFX01.Rotating>(Obj("Rotor", heli)).rotationSpeed = new Vector3(0, 500, 0);
        Obj("Door", heli);
        Obj("Passenger", heli);
        Obj("RescueSign", heli, false);
        return heli;
    }

    // A mission: waypoints along +z, a zombie group on the way, a second group that shows when the
    // agent reaches its detector; later missions bring larger groups.
    static GameObject Mission(GameObject parent, string name, int id, int type, List<MissionController> missions, GameObject drone, PoolingSystem pool, GameObject helicopter)
    {
        // Each mission starts inactive under its type group and registers its controller in the
        // shared list for the final wiring.
        var m = Obj(name, parent, false);
        var mc = Add<MissionController>(m);
        missions.Add(mc);
        mc.Drone = drone;
        mc.dronePosition = Obj("DronePosition", m, true, 0, 0, 15).transform;
        // Only Survival1 (type 1, id 0) places its agent at (4, 0, -3), next to the helicopter.
        // Every other mission uses the mission origin.
        mc.agentPosition = Obj("AgentPosition", m, true, type == 1 && id == 0 ? 4 : 0, 0, type == 1 && id == 0 ? -3 : 0).transform;
        mc.pooler = pool;
        mc.helicopter = helicopter;
        mc.list = new GameObject[0];
        mc.agentPathPoints = new List<Transform>();
        // The route zigzags x by 0, 3, -3, 0 at z = 8, 18, 28 and 40.
        var route = new[] { (0f, 8f), (3f, 18f), (-3f, 28f), (0f, 40f) };
        // Tutorial 1 keeps its agent out of the first view, away to the side.
        float side = type == 0 && id == 0 ? 60 : 0;
        for (int i = 0; i < route.Length; i++)
        {
            var point = Obj("Waypoint" + i, m, true, side + route[i].Item1, 0, route[i].Item2);
            Add<PlayerPathManager>(point);
            Sphere(point, 1f);
            mc.agentPathPoints.Add(point.transform);
        }
        // Tutorial groups hold 10 zombies. Other missions hold 2 + id, so Survival1 has 2,
        // Survival9 has 10 and Rescue10 has 11. Their zombie damage is also 2 + id.
        int size = type == 0 ? 10 : 2 + id;
        // the tutorials' zombies come slowly in single file, so that the agent can count eight kills
        // the last missions' zombies run
        bool run = type != 0 && id >= 6;
        // The tutorial group is one column with rows 8 apart, so its 10 zombies span z = 22 to 94.
        // Other groups use four columns, rows 5 apart and speed 3.
        var first = type == 0 ? Group(m, "Zombies", size, 22, 1, 1, 8, 1.5f, false) : Group(m, "Zombies", size, 22, 2 + id, 4, 5, 3f, run);
        var second = Group(m, "MoreZombies", size, 44, 2 + id, 4, 5, 3f, run);
        second.SetActive(false);
        // The detector sits at (-3, 28), Waypoint2's spot when side is 0. It holds the hidden
        // second group in its objectLists.
        var detector = Obj("AmbushDetector", m, true, -3, 0, 28);
        Add<AgentCollisionDetector>(detector).objectLists = new[] { second };
        Sphere(detector, 1f);
        // Index 0 is the first group, which GameplayScene hands to Survival1's TutorialController.
        mc.zombieSpawners = new[] { first.transform, second.transform };

        if (type == 0)
        {
            var tutorial = Add<TutorialHandler>(m);
            tutorial.agentPathPoints = mc.agentPathPoints;
            tutorial.zombieSpawner = first;
            if (id == 0)
            {
                // Tutorial 1 places its agent and first group at x = 60, matching its shifted
                // waypoints. The group starts hidden, and its z of 30 replaces the 22 set by
                // Group.
                tutorial.agent_pos = Obj("TutorialAgentPosition", m, true, side, 0, 0);
                first.transform.localPosition = new Vector3(side, 0, 30);
                first.SetActive(false);
                tutorial.messagesString = new[] { "Where is our agent? Find him!", "Drag the screen to move your drone.", "Zombies are coming for the agent!", "Fire at the zombies to protect him!" };
            }
            else
            {
                // Tutorial 2's agent walks into the first view.
                tutorial.agent_pos = Obj("TutorialAgentPosition", m, true, 0, 0, -5);
                tutorial.messagesString = new[] { "Pinch to zoom in and out.", "Tap a shield to protect your agent.", "Fire missiles at large groups.", "Move the screen to follow your agent." };
            }
            tutorial.drone_pos = mc.dronePosition.gameObject;
        }
        else if (type == 1 && id == 0)
        {
            // Survival1's DropPoint is fetched by name in GameplayScene as the helicopter
            // tutorial's destination.
            Obj("DropPoint", m, true, 0, 0, 3);
            first.SetActive(false);
        }
        else if (type == 1 && id == 2)
        {
            // Survival3 (id 2) gets the obstacle, which hides its first group.
            Obstacle(m, first);
        }
        else if (type == 1 && id == 3)
        {
            // Survival4 (id 3) gets a soldier at (8, 20) that does not fire missiles and a vehicle
            // at (-14, 34) that does.
            Enemy(m, "Soldier", EnemyType.Soldier, 8, 20, false);
            Enemy(m, "Vehicle", EnemyType.Vehicles, -14, 34, true);
        }
        if (type == 2)
        {
            mc.isRescueMission = true;
            // id % 4 cycles the count, so Rescue1 to Rescue10 get 1, 2, 3, 4, 1, 2, 3, 4, 1, 2
            // civilians.
            mc.civilianCounter = 1 + id % 4;
            mc.helicopPos = Obj("HelicopterPoint", m, true, 6, 0, 44).transform;
        }
        return m;
    }

    static GameObject Group(GameObject mission, string name, int count, float z, int damage, int columns, float rowGap, float speed, bool run)
    {
        var group = Obj(name, mission, true, 0, 0, z);
        for (int i = 0; i < count; i++)
        {
            // Columns are centred on x = 0, 3 apart, and rows use integer division. With 4
            // columns, x runs -4.5, -1.5, 1.5, 4.5, and zombie 5 lands in row 1 at z = rowGap.
            Zombie(group, (i % columns - (columns - 1) / 2f) * 3, i / columns * rowGap, damage, speed, run);
        }
        return group;
    }

    // Child 0 and the last two are hidden on enable; child 2 is the health bar, child 3 the bomb mark.
    static void Zombie(GameObject group, float x, float z, int damage, float speed, bool run)
    {
        var zombie = Obj("Zombie", group, true, x, 0, z);
        zombie.tag = "Exploder";
        zombie.layer = ZombieLayer;
        // The NavMesh speed is a fixed 7, while the Enemy data gets a range of speed ± 0.5, for
        // example 2.5 to 3.5 for speed 3.
        var nav = Add<NavMeshAgent>(zombie);
        nav.speed = 7f;
        nav.stoppingDistance = 1.5f;
        // as wide as its body: zombies keep clear of each other's explosion
        nav.radius = 1f;
        // The hit state calls IsEnemyStop at 0.02 s and IsEnemyResume at its 0.4 s end, then moves
        // on to walk.
        var hit = State("hit", 0.4f, false, (0.02f, "IsEnemyStop"), (0.4f, "IsEnemyResume"));
        hit.next = "walk";
        // Walk comes first, so it is the default state. The attack state calls DamageOnAgent
        // halfway through its 1 s loop.
        Anim(zombie, new[] { State("walk", 1f, true), State("attack", 1f, true, (0.5f, "DamageOnAgent")), hit });
        var movement = Add<EnemyMovement>(zombie);
        movement.enemy = new Enemy { enemyName = "Zombie", enemySpeedMin = speed - 0.5f, enemySpeedMax = speed + 0.5f, enemyBehaviour = run ? EnemyBehaviour.Run : EnemyBehaviour.Walk };
        movement.attackDistance = 2;
        movement.EnemyDamage = damage;
        var damageTaken = Add<EnemyDamage>(zombie);
        Sphere(zombie, 1f);
        // The children in order are Blood, Body, HealthBarCanvas (child 2) and BombMark (child 3).
        Obj("Blood", zombie);
        Obj("Body", zombie);
        damageTaken.healthBar = Img("HealthBar", Obj("HealthBarCanvas", zombie));
        Obj("BombMark", zombie);
    }

    // An obstacle in the way that the agent shoots down; it wakes the first group behind it.
    static void Obstacle(GameObject mission, GameObject group)
    {
        // The obstacle stands at (3, 14), between the first two waypoints.
        var obstacle = Obj("Obstacle", mission, true, 3, 0, 14);
        obstacle.tag = "Obstacles";
        // On ZombieLayer, so the agent's Sense mask includes it.
        obstacle.layer = ZombieLayer;
        Sphere(obstacle, 1.5f);
        var health = Add<ObstacleHealthController>(obstacle);
        health.spawner = group;
        // The debris object is a hidden sibling under the mission, so it is not a child of the
        // obstacle.
        health.destroyEffect = Obj("ObstacleDebris", mission, false);
        obstacles.Add(health);
        group.SetActive(false);
    }

    // An enemy soldier or vehicle: a body, an attack range (trigger) and a health bar at child 0, 1.
    static void Enemy(GameObject mission, string name, EnemyType type, float x, float z, bool firesMissiles)
    {
        var enemy = Obj(name, mission, true, x, 0, z);
        enemy.layer = EnemyLayer;
        var life = Add<EnemyLife>(enemy);
        life.enemytype = type;
        life.IsFiredMissile = firesMissiles;
        life.FiredMissileTimer = 8f;
        life.Demage = 5;
        life.ReloadTime = 1f;
        life.FireAudioClip = Clip("enemy_fire");
        life.MissileFiredVoiceOver = Clip("incoming_missile");
        // Every call makes its own gun-fire prefab, while the two clips come from the shared name
        // cache.
        var effect = Obj("EnemyGunFire");
        Add<ParticleSystem>(effect).duration = 0.2f;
        Add<ParticleDespawn>(effect);
        life.EnemyGunFireEffect = Prefab(effect);
        Anim(enemy, new[] { State("Idle1", 1f, true), State("ShotRifle1", 1f, true), State("RunCarryRifle", 1f, true) });
        // The same object gets two sphere colliders: a solid 1.5 body and a radius-10 trigger.
        Sphere(enemy, 1.5f);
        Sphere(enemy, 10f, true);
        var bars = Obj("Bars", enemy);
        // Shows the name in upper case, for example "SOLDIER", above a hidden health bar.
        Text("Name", bars, name.ToUpper());
        Img("Fill", Obj("HealthBar", bars, false));
    }
}
