// The game's scenes, built in code the way the scene files would hold them, in build order.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.Scripts.PlayerStates;
using AC.TimeOfDaySystemFree;
using Kino;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds each scene of the game in code. Register hands every build method to Host, and Host runs
/// that method whenever its scene is loaded. LoadScene wakes the new objects only after the build
/// method has returned.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Unity's user layers start at 8, since lower numbers are built-in layers. Register names 8
    /// and 9, and the scenes set objects' layer fields to these numbers.
    /// </summary>
    public const int PlayerLayer = 8;
    public const int ObstaclesLayer = 9;
    /// <summary>
    /// Unity's built-in Ignore Raycast layer, used by Trigger.
    /// </summary>
    public const int IgnoreRaycastLayer = 2;

    /// <summary>
    /// Must run before any scene is loaded. It puts the two layer names into LayerMask's name table
    /// and registers the four scenes; registration order is build order, so Host.SceneName(0) gives
    /// Boot.
    /// </summary>
    public static void Register()
    {
        Host.SetLayerName(PlayerLayer, "Player");
        Host.SetLayerName(ObstaclesLayer, "Obstacles");
        Host.RegisterScene("Boot", Boot);
        Host.RegisterScene("MainMenu", MainMenu);
        Host.RegisterScene("Loading", Loading);
        Host.RegisterScene("Level1", Level1);
    }

    /// <summary>
    /// The first scene holds only two bare root objects, for the game and level state machines,
    /// with no camera or UI.
    /// </summary>
    static void Boot()
    {
        Make("GameStateMachine").AddComponent<GameStateMachine>();
        Make("LevelLoader").AddComponent<LevelLoader>();
    }

    static void MainMenu()
    {
        Transform canvas = Make("Canvas").transform;
        Label("Title", "Main menu", canvas);
        // NewButton adds no click listener here, so TempNewGame is the only script on this button.
        NewButton("New Game", canvas, null).gameObject.AddComponent<TempNewGame>();
    }

    static void Loading()
    {
        GameObject canvas = Make("Canvas");
        // LoadingDisplay sits on the canvas and is handed the text and the Start button as
        // GameObjects rather than as components.
        LoadingDisplay display = canvas.AddComponent<LoadingDisplay>();
        display.loadingText = Label("LoadingText", "Loading...", canvas.transform).gameObject;
        GameObject bar = Make("LoadingBar", canvas.transform);
        // Filled is the Image type whose fillAmount shows only part of the image, the form a
        // progress bar needs.
        bar.AddComponent<Image>().type = Image.Type.Filled;
        bar.AddComponent<LoadingBar>();
        display.startButton = NewButton("Start", canvas.transform, null).gameObject;
        display.startButton.AddComponent<StartLevelButton>();
        // The button is inactive when the build ends, so Host's wake-up pass after the build skips
        // it and its scripts do not wake with the rest of the scene.
        display.startButton.SetActive(false);
    }

    /// <summary>
    /// Objects that others point at (player, camera, StatTracking, HUD) are made before the fields
    /// that reference them are set. Every field is filled during the build, before any Awake,
    /// because LoadScene wakes the scene's objects only after this method returns.
    /// </summary>
    static void Level1()
    {
        GameObject controller = Make("GameController");
        controller.tag = "GameController";
        controller.AddComponent<LastPlayerSighting>();
        controller.AddComponent<GarbageCollector>();

        // The player, with its camera.
        GameObject player = Make("Player", new Vector3(0f, 1f, 0f));
        player.tag = "Player";
        player.layer = PlayerLayer;
        player.AddComponent<Rigidbody>();
        player.AddComponent<CapsuleCollider>();
        player.AddComponent<Animator>();
        Make("PlayerBody", player.transform).AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { name = "Player" };
        // Make sets the position as a world position. The box is placed at (0, 1, 1) under a
        // player at (0, 1, 0), so this 1-unit trigger sits one unit ahead of the player along +z.
        GameObject stab = Trigger("BackstabZone", new Vector3(0f, 1f, 1f), Vector3.one, player.transform);
        stab.AddComponent<Backstab>();
        // On the orbit camera's centre line at rest (pivot plus camera offset height), so the blink
        // lands along the line its obstacle check follows.
        GameObject focus = Make("FocusPoint", new Vector3(0f, 2.7f, 0f), player.transform);

        // MovementScript and BasicBehaviour are given this camera's transform below, so the camera
        // has to be made first.
        GameObject cam = Make("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<VignetteAndChromaticAberration>();
        cam.AddComponent<ThirdPersonOrbitCam>().player = player.transform;

        player.AddComponent<MovementScript>().playerCamera = cam.transform;
        // One StatTracking instance is shared: the health dial and the kill plane below both get
        // this same reference.
        StatTracking stats = player.AddComponent<StatTracking>();
        BlinkScript blink = player.AddComponent<BlinkScript>();
        blink.blinkRange = 10f;
        // The blink marker and both particle objects are separate root objects at the origin, not
        // children of the player.
        blink.marker = Make("BlinkMarker");
        blink.focusPoint = focus;
        blink.startTeleportParticle = Make("BlinkStartParticle").AddComponent<ParticleSystem>();
        blink.endTeleportParticle = Make("BlinkEndParticle").AddComponent<ParticleSystem>();
        // Its two prompt labels are assigned later, in the HUD section, once the HUD root exists.
        DetectItemsScript detect = player.AddComponent<DetectItemsScript>();
        player.AddComponent<DisguiseScript>();
        player.AddComponent<PlayerStateMachine>();
        player.AddComponent<BasicBehaviour>().playerCamera = cam.transform;
        player.AddComponent<AimBehaviour>().crosshair = new Texture2D(32, 32);

        // The HUD.
        GameObject hud = Make("HUD");
        // The HUD's parts are plain children of the HUD root. PauseMenuManager and GameOverScript
        // later get that root as their HUD field.
        GameObject dial = Make("HealthDial", hud.transform);
        dial.AddComponent<Image>();
        HealthCircleHUD health = dial.AddComponent<HealthCircleHUD>();
        health.stats = stats;
        health.initialAmount = 1f;
        GameObject blur = Make("BlurOverlay", hud.transform);
        // The RawImage and the BlurHUDManager share one object, and the manager holds the image.
        blur.AddComponent<BlurHUDManager>().blurImage = blur.AddComponent<RawImage>();
        detect.itemText = Label("ItemText", "Press E to open", hud.transform);
        detect.NPCText = Label("NPCText", "Press E to take the disguise", hud.transform);
        GameObject tutorial = Make("Tutorial", hud.transform);
        tutorial.AddComponent<ControlsTutorial>();
        // The 2-unit trigger cube at (0, 1, 3) lies three units ahead of the player's start. It is
        // parented to the Tutorial object and carries the hint text in HintManagement.
        Trigger("MoveHint", new Vector3(0f, 1f, 3f), Vector3.one * 2f, tutorial.transform)
            .AddComponent<HintManagement>().message = "Hold Mouse1 to aim a blink, Jump to blink";
        // Built directly rather than with Make, so the object gets a RectTransform and is only
        // parented, never given a position.
        GameObject indicator = new GameObject("Input Indicator", typeof(RectTransform));
        indicator.tag = "Input Indicator";
        indicator.transform.parent = hud.transform;
        // The mouse marker is a root object at the origin, not part of the HUD.
        Make("MouseInput", hud.transform).AddComponent<MouseInputScript>().marker = Make("MouseMarker");

        // The world.
        GameObject pickup = Trigger("Documents", new Vector3(0f, 1f, 6f), Vector3.one, null);
        pickup.tag = "Pick Up";
        pickup.AddComponent<Animator>();
        pickup.AddComponent<OpenAnimation>();
        Objectives documents = pickup.AddComponent<Objectives>();
        documents.objectiveText = "Find the documents";
        // The box is 200 by 200 and centred on the origin, so it spans x and z from -100 to 100 at
        // y -10. Every position used in this scene lies inside that span.
        Trigger("KillPlane", new Vector3(0f, -10f, 0f), new Vector3(200f, 1f, 200f), null).AddComponent<KillPlane>().stats = stats;
        // Blinks stop at the Obstacles layer: a wall ahead and a crate to the side.
        GameObject wall = Make("Wall", new Vector3(0f, 1f, 15f));
        wall.layer = ObstaclesLayer;
        // The wall at (0, 1, 15) has a 10 by 3 by 1 box, so it spans x from -5 to 5 and z from
        // 14.5 to 15.5.
        wall.AddComponent<BoxCollider>().size = new Vector3(10f, 3f, 1f);
        GameObject crate = Make("Crate", new Vector3(-8f, 0.5f, 12f));
        crate.layer = ObstaclesLayer;
        crate.AddComponent<BoxCollider>();
        GameObject sun = Make("Sun");
        // TimeOfDay and PauseTimeOfDay share the Sun object.
        sun.AddComponent<TimeOfDay>();
        sun.AddComponent<PauseTimeOfDay>();
        GameObject glitch = Make("GlitchScreen", new Vector3(0f, 50f, 0f));
        glitch.AddComponent<BoxCollider>();
        glitch.AddComponent<AnalogGlitch>();
        glitch.AddComponent<DigitalGlitch>();
        glitch.AddComponent<ScreenGlitchAnimation>();
        GameObject music = Make("Music");
        // The clip is set and Play is called during the build. The source therefore already
        // reports isPlaying before any of the scene's scripts wake.
        AudioSource track = music.AddComponent<AudioSource>();
        track.clip = new AudioClip("level theme");
        BGMScript bgm = music.AddComponent<BGMScript>();
        bgm.gameOverSound = new AudioClip("game over");
        bgm.successSound = new AudioClip("mission success");
        track.Play();

        // The guards.
        Transform[] route = { Make("Waypoint1", new Vector3(20f, 1f, 0f)).transform, Make("Waypoint2", new Vector3(20f, 1f, 10f)).transform };
        Transform[] crossbowRoute = { Make("Waypoint3", new Vector3(-20f, 1f, 0f)).transform, Make("Waypoint4", new Vector3(-20f, 1f, 10f)).transform };
        Transform[] workerRoute = { Make("Waypoint5", new Vector3(14f, 1f, 8f)).transform, Make("Waypoint6", new Vector3(14f, 1f, 20f)).transform };
        // The bolt becomes a prefab before any guard is built, so it leaves the scene and gets no
        // messages. This one prefab is then given to every armed guard's crossbow.
        GameObject bolt = Make("Bolt");
        bolt.AddComponent<Rigidbody>();
        bolt.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.5f);
        bolt.AddComponent<Imbed>();
        Host.MakePrefab(bolt);
        // Each guard is built in the scene and then made a prefab together with its body and
        // crossbow children, so only its spawn point keeps it. Two distinct prefabs share the name
        // Guard: the patroller and the sleeper.
        GameObject guard = Host.MakePrefab(Guard("Guard", "FirePistol", route, bolt));
        SpawnPoint("GuardSpawn", new Vector3(20f, 1f, 0f), guard, false);
        SpawnPoint("CrossbowSpawn", new Vector3(-20f, 1f, 0f), Host.MakePrefab(Guard("CrossbowGuard", "Fire", crossbowRoute, bolt)), false);
        // A sleeper keeps its post: with no route, only its spawn point sends it anywhere once it is idle.
        SpawnPoint("SleeperSpawn", new Vector3(30f, 1f, 0f), Host.MakePrefab(Guard("Guard", "FirePistol", new Transform[0], bolt)), true);
        // With no attack and no bolt, Guard makes the worker an AIPassiveMovement without a
        // crossbow.
        SpawnPoint("WorkerSpawn", new Vector3(14f, 1f, 8f), Host.MakePrefab(Guard("Worker", null, workerRoute, null)), false);
        // Hiding spots are bare tagged positions, with no collider or component.
        Make("HidingSpot1", new Vector3(14f, 1f, 26f)).tag = "Hiding Spot";
        Make("HidingSpot2", new Vector3(26f, 1f, 8f)).tag = "Hiding Spot";

        // The menus.
        GameObject levelState = Make("LevelStateMachine");
        LevelStateMachine lsm = levelState.AddComponent<LevelStateMachine>();
        lsm.pauseMenu = Make("PausePanel", levelState.transform);
        PauseMenuButtons panel = lsm.pauseMenu.AddComponent<PauseMenuButtons>();
        panel.lsm = lsm;
        // The panel's buttons get no listeners here and are only handed to PauseMenuButtons.
        panel.mainMenuButton = NewButton("PanelMainMenu", lsm.pauseMenu.transform, null);
        panel.quitButton = NewButton("PanelQuit", lsm.pauseMenu.transform, null);
        panel.resumeButton = NewButton("PanelResume", lsm.pauseMenu.transform, null);
        // The panel is switched off after its setup, so the wake-up pass skips it and its three
        // buttons.
        lsm.pauseMenu.SetActive(false);

        // Resume and Restart call their own handlers. The other left-side buttons call
        // ChangeRightSide with one of the five right-side objects, and each control is parented
        // under the right-side object it belongs to.
        GameObject menu = Make("PauseMenu");
        PauseMenuManager pm = menu.AddComponent<PauseMenuManager>();
        pm.HUD = hud;
        pm.LSM = lsm;
        pm.hoverSound = Make("HoverSound").AddComponent<AudioSource>();
        pm.objectivesChecker = Make("ObjectivesChecker").AddComponent<ObjectivesChecker>();
        // The documents objective from the world section is the checker's only entry.
        pm.objectivesChecker.objectivesList.Add(documents);
        Transform left = Make("LeftSide", menu.transform).transform;
        pm.mapRight = Make("MapRight", menu.transform).transform;
        pm.objectivesRight = Make("ObjectivesRight", menu.transform).transform;
        pm.audioRight = Make("AudioRight", menu.transform).transform;
        pm.videoRight = Make("VideoRight", menu.transform).transform;
        pm.exitRight = Make("ExitRight", menu.transform).transform;
        pm.resumeButton = NewButton("Resume", left, pm.PressedResume);
        pm.restartButton = NewButton("Restart", left, pm.PressedRestart);
        pm.mapButton = NewButton("Map", left, () => pm.ChangeRightSide(pm.mapRight));
        // Of the left-side buttons, only the Objectives button is stored in none of the manager's
        // fields.
        NewButton("ObjectivesButton", left, () => pm.ChangeRightSide(pm.objectivesRight));
        pm.audioButton = NewButton("Audio", left, () => pm.ChangeRightSide(pm.audioRight));
        pm.videoButton = NewButton("Video", left, () => pm.ChangeRightSide(pm.videoRight));
        pm.exitButton = NewButton("Exit", left, () => pm.ChangeRightSide(pm.exitRight));
        // The two quit buttons are children of ExitRight, not of LeftSide.
        pm.toMainMenuButton = NewButton("ToMainMenu", pm.exitRight, pm.QuitToMainMenu);
        pm.toDesktopButton = NewButton("ToDesktop", pm.exitRight, pm.QuittoDesktop);
        // The objectives text and the three volume value labels start empty.
        pm.objectivesText = Label("ObjectivesText", "", pm.objectivesRight);
        pm.masterVolumeSlider = NewSlider("MasterVolume", pm.audioRight, pm.ChangeMasterVolume);
        pm.musicVolumeSlider = NewSlider("MusicVolume", pm.audioRight, pm.ChangeMusicVolume);
        pm.effectVolumeSlider = NewSlider("EffectVolume", pm.audioRight, pm.ChangeEffectVolume);
        pm.masterValueText = Label("MasterValue", "", pm.audioRight);
        pm.musicValueText = Label("MusicValue", "", pm.audioRight);
        pm.effectValueText = Label("EffectValue", "", pm.audioRight);
        // Picking a resolution only stores the chosen index in ResolutionChoice. ChangeResolution
        // runs when ApplyResolution is clicked.
        pm.resolutionPicker = NewDropdown("Resolution", pm.videoRight, choice => pm.ResolutionChoice = choice);
        pm.resolutionApplier = NewButton("ApplyResolution", pm.videoRight, pm.ChangeResolution);
        // There is no helper for toggles, so this toggle is made and its listener added by hand.
        pm.fullscreenToggle = Make("Fullscreen", pm.videoRight).AddComponent<Toggle>();
        pm.fullscreenToggle.onValueChanged.AddListener(pm.ChangeFullscreen);
        pm.VSYNCdropdown = NewDropdown("VSync", pm.videoRight, pm.ChangeVSYNC);
        // The options are added in index order 0, 1, 2, the same numbering Unity uses for
        // QualitySettings.vSyncCount. The resolution dropdown gets no options here.
        foreach (string option in new[] { "Off", "Every V Blank", "Every Second V Blank" })
            pm.VSYNCdropdown.options.Add(new Dropdown.OptionData { text = option });

        GameObject gameOver = Make("GameOver");
        GameOverScript gos = gameOver.AddComponent<GameOverScript>();
        gos.HUD = hud;
        // The game-over menu's three buttons are wired to GameOverScript's handlers, and the menu
        // is left active here.
        gos.menu = Make("GameOverMenu", gameOver.transform);
        Label("GameOverText", "Game over", gos.menu.transform);
        gos.restart = NewButton("GameOverRestart", gos.menu.transform, gos.RestartPressed);
        gos.mainMenu = NewButton("GameOverMainMenu", gos.menu.transform, gos.MainMenuPressed);
        gos.quit = NewButton("GameOverQuit", gos.menu.transform, gos.QuitPressed);
    }

    // A guard prefab: armed when its attack names the message its attack animation sends.
    static GameObject Guard(string name, string attack, Transform[] route, GameObject bolt)
    {
        // A null attack gives an unarmed AIPassiveMovement; any other value gives an AIMovement.
        // Whether a crossbow is added depends on bolt, not on attack, so the pistol guards get one
        // too.
        GameObject guard = Make(name);
        guard.tag = "NPC";
        AbstractNPCStateMachine machine = attack == null ? guard.AddComponent<AIPassiveMovement>() : guard.AddComponent<AIMovement>();
        machine.patrolWayPoints = route;
        // The cast relies on the same attack test that picked AIMovement above.
        if (attack != null)
            ((AIMovement)machine).searchWaitTime = 1f;
        // An unarmed guard stops about a metre from the aid it runs to.
        guard.AddComponent<NavMeshAgent>().stoppingDistance = attack == null ? 1f : 0f;
        Animator anim = guard.AddComponent<Animator>();
        // Events are sent in the order they were added. For a Guard, Attack1Trigger therefore
        // sends FirePistol before AttackSound, while the Worker's sends only AttackSound.
        if (attack != null)
            anim.AddEvent("Attack1Trigger", attack);
        anim.AddEvent("Attack1Trigger", "AttackSound");
        anim.AddEvent("GetHit1Trigger", "HitSound");
        anim.AddEvent("Death1Trigger", "DeathSound");
        guard.AddComponent<EnemySight>();
        guard.AddComponent<NPCHealth>();
        EnemySound sound = guard.AddComponent<EnemySound>();
        sound.audioSource = guard.AddComponent<AudioSource>();
        // Clip names join the guard's name and the sound, for example "CrossbowGuard attack".
        sound.attackSound = new AudioClip(name + " attack");
        sound.footstepSound = new AudioClip(name + " footstep");
        sound.hitSound = new AudioClip(name + " hit");
        sound.deathSound = new AudioClip(name + " death");
        guard.AddComponent<CapsuleCollider>().isTrigger = true;
        Make(name + "Body", guard.transform).AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { name = name };
        if (bolt != null)
        {
            // The guard was made at the origin, so the crossbow's position (0, 0.5, 0.5) is also
            // its offset from the guard: half a unit up and half a unit forward.
            CrossbowProjectile bow = Make("Crossbow", new Vector3(0f, 0.5f, 0.5f), guard.transform).AddComponent<CrossbowProjectile>();
            bow.projectile = bolt;
            bow.vertAngle = 0.5f;
        }
        return guard;
    }

    /// <summary>
    /// Every spawn point gets the same 10-second spawnTimer; sleeper is true only for SleeperSpawn.
    /// </summary>
    static void SpawnPoint(string name, Vector3 position, GameObject enemy, bool sleeper)
    {
        SpawnPoint spawn = Make(name, position).AddComponent<SpawnPoint>();
        spawn.enemy = enemy;
        spawn.sleeper = sleeper;
        spawn.spawnTimer = 10f;
    }

    /// <summary>
    /// Without a given position, a new object is placed at its parent's position, or at the origin
    /// when it has no parent. Children such as UI labels therefore start on top of their parent.
    /// </summary>
    static GameObject Make(string name, Transform parent = null)
    {
        return Make(name, parent == null ? Vector3.zero : parent.position, parent);
    }

    /// <summary>
    /// The parent is set before the position, and Unity's Transform.position is a world position.
    /// The given position is therefore where the object ends up, whatever its parent.
    /// </summary>
    static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    // A trigger box that raycasts pass through.
    static GameObject Trigger(string name, Vector3 position, Vector3 size, Transform parent)
    {
        GameObject go = Make(name, position, parent);
        go.layer = IgnoreRaycastLayer;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        return go;
    }

    /// <summary>
    /// Returns the Text component, not the GameObject, so callers that need the object go through
    /// .gameObject.
    /// </summary>
    static Text Label(string name, string text, Transform parent)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A null onClick leaves the button with no listener. MainMenu, Loading and the pause panel all
    /// pass null.
    /// </summary>
    static Button NewButton(string name, Transform parent, UnityAction onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Every caller passes one of PauseMenuManager's volume handlers.
    /// </summary>
    static Slider NewSlider(string name, Transform parent, UnityAction<float> onChange)
    {
        Slider slider = Make(name, parent).AddComponent<Slider>();
        slider.onValueChanged.AddListener(onChange);
        return slider;
    }

    /// <summary>
    /// The listener receives the index of the chosen option.
    /// </summary>
    static Dropdown NewDropdown(string name, Transform parent, UnityAction<int> onChange)
    {
        Dropdown dropdown = Make(name, parent).AddComponent<Dropdown>();
        dropdown.onValueChanged.AddListener(onChange);
        return dropdown;
    }
}
