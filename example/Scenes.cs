// The example's three scenes, built in code in the place of the engine's scene files: only the objects
// that the scripts look up by name or tag, or that their inspector fields need. The art is blank.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The order sets each scene's build index, because the host copies this array into
    /// EngineLoop.scenes and SceneManager.LoadScene(string) looks the name up with Array.IndexOf:
    /// "Menu" is 0, "Match" 1 and "Practice" 2. A name not listed gives -1, which LoadScene
    /// rejects.
    /// </summary>
    public static readonly string[] Names = { "Menu", "Match", "Practice" };
    /// <summary>
    /// One publisher string, given to both PlatformDefines and DownloadBitly in the Menu scene.
    /// </summary>
    public const string Publisher = "ExamplePublisher";
    /// <summary>
    /// Length of every per-country array in Match (flags, flag textures, stadium textures and
    /// country materials), so a country index runs from 0 to 7.
    /// </summary>
    const int Countries = 8;

    /// <summary>
    /// EngineLoop.Load calls this with its loading flag set, so the Awake calls that AddComponent
    /// and SetActive would trigger wait until the whole scene exists; then every object is woken.
    /// Any name other than Menu or Match builds Practice.
    /// </summary>
    public static void Build(string name)
    {
        // Every scene gets these two, so bl_UHTUtils.GetHUDText, which takes the first bl_HUDText
        // among the scene's objects, finds one in each.
        Obj("Ads").AddComponent<Ads>();
        Obj("HUDText").AddComponent<bl_HUDText>();
        if (name == "Menu") Menu();
        else if (name == "Match") Match();
        else Practice();
    }

    /// <summary>
    /// Builds the match: a CanvasController whose inspector fields are filled one by one, the pitch
    /// with two gates and six kickoff spots, and prefabs for the cars, ball and explosion.
    /// </summary>
    static void Match()
    {
        MainCamera();
        GameObject canvas = Obj("CanvasController");
        CanvasController c = canvas.AddComponent<CanvasController>();
        canvas.AddComponent<AudioSource>();
        c.fadeAnim = canvas.AddComponent<Animator>();
        c.fadeAnim.events["start"] = (0.5f, "AfterGoalReset");
        c.fadeAnim.events["finish"] = (0.5f, "DestroyCars");
        c.fadePanel = Obj("FadePanel", canvas);
        // GameObject.Find skips panels created inactive, because it looks only at objects active
        // in the hierarchy. A host click on one of them fails until a script shows it, but the
        // host's touch command still reaches them through EngineLoop.Objects.
        c.tapToStart = Obj("TapToStart", canvas, false);
        c.hintText = Label("Hint", canvas);
        c.dynamicsPanel = Obj("DynamicsPanel", canvas, false);
        c.controlPanel = Obj("ControlPanel", canvas, false);
        c.loadingPanel = Obj("LoadingPanel", canvas, false);
        c.replayPanel = Obj("ReplayPanel", canvas, false);
        c.pauseButton = Obj("PauseButton", canvas);
        c.cameraButton = Obj("CameraButton", canvas);
        c.scoreTablePanel = Obj("ScoreTable", canvas);
        c.homeScoreText = Label("HomeScore", c.scoreTablePanel);
        c.awayScoreText = Label("AwayScore", c.scoreTablePanel);
        c.awayFlag = Obj("AwayFlag", c.scoreTablePanel).AddComponent<Image>();
        c.pausePanel = Obj("PausePanel", canvas, false);
        c.pauseMatchTypeText = Label("PauseMatchType", c.pausePanel);
        c.homePauseScoreText = Label("PauseHomeScore", c.pausePanel);
        c.awayPauseScoreText = Label("PauseAwayScore", c.pausePanel);
        c.WinPanel = Obj("WinPanel", canvas, false);
        // These two fields take the GameObject, not the Text, so Label's result is unwrapped here.
        c.roundWonText = Label("RoundWon", c.WinPanel).gameObject;
        c.winMatchTypeText = Label("WinMatchType", c.WinPanel);
        c.homeWinScoreText = Label("WinHomeScore", c.WinPanel);
        c.awayWinScoreText = Label("WinAwayScore", c.WinPanel);
        c.winMoneyText = Label("WinMoney", c.WinPanel);
        // The win and lose buttons are held as Text labels; only the double-coins objects get a
        // Button.
        c.WinButton = Label("WinButton", c.WinPanel);
        c.coindouble = Obj("WinDoubleCoins", c.WinPanel).AddComponent<Button>();
        c.losePanel = Obj("LosePanel", canvas, false);
        c.roundLostText = Label("RoundLost", c.losePanel).gameObject;
        c.loseMatchTypeText = Label("LoseMatchType", c.losePanel);
        c.homeLoseScoreText = Label("LoseHomeScore", c.losePanel);
        c.awayLoseScoreText = Label("LoseAwayScore", c.losePanel);
        c.loseMoneyText = Label("LoseMoney", c.losePanel);
        c.LoseButton = Label("LoseButton", c.losePanel);
        c.coindouble2 = Obj("LoseDoubleCoins", c.losePanel).AddComponent<Button>();

        c.carCamera = Obj("CarCamera");
        c.sideCamera = Obj("SideCamera", null, false);
        // The car camera comes first and starts active; the side camera starts hidden.
        c.ingameCameras = new[] { c.carCamera, c.sideCamera };
        c.finishCamera = Obj("FinishCamera", null, false);
        c.finishCamera.AddComponent<AudioSource>();
        c.youwinSound = new AudioClip();
        c.youLoseSound = new AudioClip();
        c.whistle = new AudioClip();

        // Each flag is a 1 by 1 sprite, so Host.Show prints "image 1x1" for an Image that shows
        // one.
        c.flags = Many(Countries, i => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f)));
        c.flagsAtlatszo = Many<Texture>(Countries, i => new Texture2D(1, 1));
        c.flagsStadium = Many<Texture>(Countries, i => new Texture2D(1, 1));
        c.numbers = Many<Texture>(6, i => new Texture2D(1, 1));
        c.countrymaterials = Many(Countries, i => new Material { name = "Country" + i });
        c.flagMaterial = new Material();
        c.homeFlagGround = new Material();
        c.enemyFlagGround = new Material();
        c.enemyNumber = new Material();
        c.myNumber = new Material();
        c.net = new Material();

        c.maps = Many(4, i => Obj("Map" + i));
        // The home gate at x -116 carries AwayGoalScoredTrigger and the away gate at x -16 carries
        // HomeGoalScoredTrigger. Both renderers share CanvasController.net.
        c.homeGate = Gate("HomeGate", -116, 0, c.net).AddComponent<AwayGoalScoredTrigger>().gameObject;
        c.awayGate = Gate("AwayGate", -16, 0, c.net).AddComponent<HomeGoalScoredTrigger>().gameObject;
        // Yaw 90 turns forward to +x, so the home spots at x -86 and -96 face the away gate at
        // -16. The enemy spots at -46 and -36 use -90 and face the home gate at -116, with
        // midfield at x -66.
        c.myTeam1 = Spot("MyTeam1", -86, -5, 90);
        c.myTeam2 = Spot("MyTeam2", -86, 5, 90);
        c.myTeam3 = Spot("MyTeam3", -96, 0, 90);
        c.enemyTeam1 = Spot("EnemyTeam1", -46, -5, -90);
        c.enemyTeam2 = Spot("EnemyTeam2", -46, 5, -90);
        c.enemyTeam3 = Spot("EnemyTeam3", -36, 0, -90);
        // Three finish spots at x 0, 4 and 8, z 50, turned 180 degrees.
        c.finishPoss = Many(3, i => Spot("FinishPos" + i, i * 4, 50, 180));

        // The player's car gets the RCC controller. The teammate, also tagged MyCar, and the enemy
        // get ForwardAi instead.
        c.mePrefab = Car("MyCar", "MyCar", false);
        c.teamMate1Prefab = Car("TeamMate", "MyCar", true);
        c.enemyPrefab = Car("EnemyCar", "EnemyCar", true);
        // The second argument true makes a prefab, which stays out of the scene's objects, and so
        // out of Find and tag lookups, until it is instantiated.
        c.explosionPrefab = new GameObject("Explosion", true);
        GameObject ball = Ball(new GameObject("Ball", true));
        ball.AddComponent<Shooting>().trail = Trails(ball);
        c.ballPrefab = ball;
        Obj("ResetScene").AddComponent<RCCResetScene>();
    }

    /// <summary>
    /// Builds practice: a PracticeManager with its panels, four hidden arenas each holding a ball
    /// spot, two player car prefabs, a ball prefab and the scoring triggers.
    /// </summary>
    static void Practice()
    {
        MainCamera();
        GameObject manager = Obj("PracticeManager");
        PracticeManager p = manager.AddComponent<PracticeManager>();
        p.fadeAnim = manager.AddComponent<Animator>();
        p.tapToStartPanel = Obj("TapToStart", manager, false);
        p.controlPanel = Obj("ControlPanel", manager, false);
        p.practicePanel = Obj("PracticePanel", manager, false);
        // The panel starts with 10 shots left and a score of 0.
        p.shotsRemainingText = Label("ShotsRemaining", p.practicePanel, "10");
        p.scoreText = Label("Score", p.practicePanel, "0");
        p.pausePanel = Obj("PausePanel", manager, false);
        p.pausePanelTypeText = Label("PauseType", p.pausePanel);
        p.pausePanelScoreText = Label("PauseScore", p.pausePanel);
        p.endPanel = Obj("EndPanel", manager, false);
        p.finalScoreText = Label("FinalScore", p.endPanel);
        p.bestScoreText = Label("BestScore", p.endPanel);
        p.loadingPanel = Obj("LoadingPanel", manager, false);

        p.spawnPos = Spot("SpawnPos", 0, -20, 0);
        p.mapPrefabs = Many(4, i => Obj("Arena" + i, null, false));
        // Arena i gets its ball spot at x = i*5 - 8 and z 10, which gives -8, -3, 2 and 7. Each
        // spot is a child of its arena, so it is hidden while the arena is, and all four share the
        // name BallSpot.
        p.ballTransform = Many(4, i => Spot("BallSpot", i * 5 - 8, 10, 0, p.mapPrefabs[i]));
        // Both practice cars are player cars with the RCC controller; neither has ForwardAi.
        p.playerCarsPrefab = new[] { Car("Car", "MyCar", false), Car("Car2", "MyCar", false) };
        GameObject ball = Ball(new GameObject("Ball", true));
        ball.AddComponent<ShootingPractice>();
        p.ballPrefab = ball;

        Obj("Target25").AddComponent<GoalTrigger>().odds = 0.25f;
        Obj("Target50").AddComponent<GoalTrigger>().odds = 0.5f;
        Material net = new Material();
        // The gate's renderer and the trigger's net field hold the same Material, so a change the
        // trigger makes to net is what Host.Show reports as the gate's color and offset.
        Gate("PracticeGoal", 0, 40, net).AddComponent<PracticeGoalScoredTrigger>().net = net;
        Obj("NoobTrigger").AddComponent<NoobTrigger>();
        Obj("WallCollider").AddComponent<WallCollider>();
        Obj("OutOfLine").AddComponent<OutOfLine>();
        GameObject arrow = Obj("Arrow");
        arrow.AddComponent<Renderer>().sharedMaterial = new Material();
        arrow.AddComponent<ArrowAnimation>();
    }

    static void Menu()
    {
        GameObject menu = Obj("MenuManager");
        // Thirteen panels sit under the menu, and only panel 0 starts active.
        // MenuManager.SwitchStatus(3) then shows panel 3 and hides the other twelve.
        menu.AddComponent<MenuManager>().panels = Many(13, i => Obj("MenuPanel" + i, menu, i == 0));
        PlatformDefines platform = menu.AddComponent<PlatformDefines>();
        platform.packageName = "com.example.carsoccer";
        platform.publisherName = Publisher;

        GameObject panel = Obj("SettingsPanel");
        Obj("SettingsManager").AddComponent<SettingsManager>().settingsPanel = new SettingsManager.SettingsPanel
        {
            settingPanelPrefab = panel,
            soundToggle = Obj("SoundToggle", panel).AddComponent<Toggle>(),
            musicToggle = Obj("MusicToggle", panel).AddComponent<Toggle>(),
            autoGas = Obj("AutoGasToggle", panel).AddComponent<Toggle>(),
            control1 = Obj("Control1Toggle", panel).AddComponent<Toggle>(),
            control2 = Obj("Control2Toggle", panel).AddComponent<Toggle>(),
            qualityText = Label("QualityText", panel, "Easy"),
            controlText = Label("ControlText", panel, "ARROW"),
        };

        GameObject button = Obj("Download_Button");
        button.AddComponent<Image>();
        Label("Download_Button_Publisher_Text", button);
        Obj("Download_Light_Animation", button);
        DownloadBitly promo = button.AddComponent<DownloadBitly>();
        promo.publisherName = Publisher;
        // Both the image and the link point at files beside the program, as file URIs.
        promo.Image = Shipped("promo.png");
        promo.Link = Shipped("promo.txt");

        Material net = new Material();
        Gate("MenuGoal", 0, 10, net).AddComponent<MenuGoalScoredTrigger>().net = net;
        // The menu ball is a scene object, unlike the ball prefabs of Match and Practice, so it is
        // live from the start and a lookup by the Ball tag finds it.
        GameObject ball = Ball(Obj("Ball"));
        MenuShooting shooting = ball.AddComponent<MenuShooting>();
        shooting.trail = Trails(ball);
        shooting.ballmat = new PhysicMaterial();
    }

    /// <summary>
    /// With no parent, the object is a root, which a scene load kills unless it is kept.
    /// SetActive(true) also asks for Awake, which Wake skips while the scene is loading.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A spot lies on the ground at y 0 and turns only about the vertical axis; yaw is in degrees.
    /// </summary>
    static Transform Spot(string name, float x, float z, float yaw, GameObject parent = null)
    {
        Transform spot = Obj(name, parent).transform;
        spot.position = new Vector3(x, 0, z);
        spot.rotation = Quaternion.Euler(0, yaw, 0);
        return spot;
    }

    /// <summary>
    /// Calls make with 0 to count-1, in order; a count of 0 gives an empty array.
    /// </summary>
    static T[] Many<T>(int count, Func<int, T> make) => Enumerable.Range(0, count).Select(make).ToArray();

    static string Shipped(string file) => new Uri(Path.Combine(AppContext.BaseDirectory, file)).AbsoluteUri;

    /// <summary>
    /// The MainCamera tag lets tag lookups find it; it carries VehicleCamera and an AudioSource.
    /// </summary>
    static void MainCamera()
    {
        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        camera.AddComponent<VehicleCamera>();
    }

    /// <summary>
    /// A gate is a spot at yaw 0 whose renderer uses the given net material, plus an AudioSource.
    /// </summary>
    static GameObject Gate(string name, float x, float z, Material net)
    {
        GameObject gate = Spot(name, x, z, 0).gameObject;
        gate.AddComponent<Renderer>().sharedMaterial = net;
        gate.AddComponent<AudioSource>();
        return gate;
    }

    /// <summary>
    /// Cars are prefabs with a rigidbody of mass 1350, a collider, audio and an animator. The
    /// Chassis/CarMiniBody child's renderer gets its own material.
    /// </summary>
    static GameObject Car(string name, string tag, bool ai)
    {
        GameObject car = new GameObject(name, true) { tag = tag };
        car.AddComponent<Rigidbody>().mass = 1350;
        car.AddComponent<Collider>();
        car.AddComponent<AudioSource>();
        car.AddComponent<Animator>();
        if (ai) car.AddComponent<ForwardAi>();
        else car.AddComponent<RCC_CarControllerV3>();
        Obj("CarMiniBody", Obj("Chassis", car)).AddComponent<Renderer>().sharedMaterial = new Material();
        return car;
    }

    /// <summary>
    /// Takes an existing object, so the same parts fit both a prefab ball and the menu's scene
    /// ball.
    /// </summary>
    static GameObject Ball(GameObject ball)
    {
        ball.tag = "Ball";
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<AudioSource>();
        return ball;
    }

    static TrailRenderer[] Trails(GameObject ball) => Many(2, i => Obj("Trail" + i, ball).AddComponent<TrailRenderer>());
}
