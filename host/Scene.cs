/*
 * Build runs its steps in a fixed order: platform and layer names, GameManager, effect prefabs,
 * camera, Earth, cat, spawner and enemy prefabs, HUD, then Screens, Controls and Backdrop. Each
 * step creates objects through Make, adds components and assigns their fields directly, often to
 * objects made in an earlier step, so a referenced object must exist before the step that hands it
 * out. Prefab creates an object and registers it as a Resources asset, while the smaller helpers
 * place an object and add one configured component. Nothing wakes during Build; LoadScene wakes
 * the active objects once Build returns.
 */
using UnityEngine;

/// <summary>
/// Builds in code the scene the engine would load: every object with its scripts and inspector
/// values, GameManager first so it records timeScale 1 before ModeHandler freezes time, and the
/// prefabs registered under the names the scripts load. Art is blank placeholders. Call it inside
/// Engine.LoadScene.
/// </summary>
public static class Scene {
    /// <summary>
    /// Layer numbers shared by the objects below and by the masks built from them: 1 &lt;&lt;
    /// PlanetLayer is 256 and 1 &lt;&lt; CatLayer is 512.
    /// </summary>
    public const int PlanetLayer = 8;
    public const int CatLayer = 9;

    public static void Build(RuntimePlatform platform, int skipWaves) {
        // Set before any object exists, so every script sees the chosen platform from the moment
        // it wakes.
        Application.platform = platform;
        // Names only the layers used here, so lookups by name give the numbers above.
        LayerMask.layerNames[0] = "Default";
        LayerMask.layerNames[PlanetLayer] = "Planet";
        LayerMask.layerNames[CatLayer] = "Cat";

        Make("GameManager", null, 0, 0).AddComponent<GameManager>();

        // Effect prefabs come first so that the Earth controller and the enemy prefabs below can
        // be handed them; the number becomes Effect.time, which is 2 for the Earth's explosion and
        // 1 for the rest.
        GameObject explosion = EffectPrefab("Explosion", 1);
        GameObject earthExplosion = EffectPrefab("EarthExplosion", 2);
        GameObject earthRegen = EffectPrefab("EarthRegen", 1);
        GameObject peopleShatter = EffectPrefab("PeopleShatter", 1);
        GameObject crack = EffectPrefab("AsteroidCrack", 1);

        // Camera
        GameObject cameraObject = Make("MainCamera", null, 0, 0, -10);
        // The MainCamera tag is what Camera.main looks for.
        cameraObject.tag = "MainCamera";
        // Starts at size 8, the same value as medZoom.
        cameraObject.AddComponent<Camera>().orthographicSize = 8;
        CameraControl cameraControl = cameraObject.AddComponent<CameraControl>();
        cameraControl.dampTime = 0.15f;
        cameraControl.zoomTime = 1;
        cameraControl.switchCameraFromEarthAt = 8;
        cameraControl.maxZoom = 5;
        cameraControl.medZoom = 8;
        cameraControl.minZoom = 12;

        // Earth: the body that holds still, and the controller that takes the damage
        GameObject earthController = Make("EarthController", null, 0, 0);
        // The solid radius-3 circle on PlanetLayer is the body that alien.earthMask (256) selects;
        // EarthController is a separate object at the same spot.
        GameObject earth = Make("Earth", null, 0, 0);
        earth.tag = "Earth";
        earth.layer = PlanetLayer;
        Circle(earth, 3, false);
        earth.AddComponent<FauxGravityAttractor>().gravity = -10;
        earth.AddComponent<ObjectLock>().earthController = earthController;
        cameraControl.earth = earth.transform;

        // A trigger with the same radius 3 as the Earth's solid circle, so it overlaps the Earth
        // exactly without blocking anything.
        Circle(earthController, 3, true);
        EarthController controller = earthController.AddComponent<EarthController>();
        controller.earthRenderer = earthController.AddComponent<MeshRenderer>();
        controller.animator = earthController.AddComponent<Animator>();
        // Atmosphere, Fragments and EarthCompleted are empty children of the controller, so they
        // follow it.
        controller.atmosphereRenderer = Make("Atmosphere", earthController.transform, 0, 0);
        controller.fragments = Make("Fragments", earthController.transform, 0, 0);
        controller.fXEarthCompleted = Make("EarthCompleted", earthController.transform, 0, 0);
        controller.fXEarthExplosion = earthExplosion;
        controller.fXEarthRegen = earthRegen;
        controller.peopleShatter = peopleShatter;
        // Three textures told apart only by their names.
        controller.green = new Texture { name = "green" };
        controller.yellow = new Texture { name = "yellow" };
        controller.red = new Texture { name = "red" };
        controller.earthSpin = 20;
        // Nine, as many as the slices Pie makes and the same as LifeMeter.maxLife below.
        controller.maxLife = 9;
        controller.secondsPerRegen = 6;
        controller.healthy = new Color(0, 1, 0);
        controller.unHealthy = new Color(1, 0, 0);
        controller.lifePie = Pie(Make("LifePie", earthController.transform, 0, 0).transform);

        GameObject perimeter = Make("EarthPerimeter", null, 0, 0);
        perimeter.tag = "EarthPerimeter";
        // A trigger ring of radius 4.5, reaching 1.5 beyond the Earth's radius of 3.
        Circle(perimeter, 4.5f, true);

        // Cat, standing on top of the Earth, with its arms and slash
        GameObject cat = Make("Cat", null, 0, 3.5f);
        cat.tag = "Cat";
        cat.layer = CatLayer;
        cat.AddComponent<Rigidbody2D>();
        Circle(cat, 0.5f, false);
        // Only the cat's FauxGravityBody has usesGravity set; the arms keep the default.
        cat.AddComponent<FauxGravityBody>().usesGravity = true;
        CatControl catControl = cat.AddComponent<CatControl>();
        cat.AddComponent<Animator>();
        // GroundCheck at local y -0.7 lies at world y 2.8, just inside the Earth's radius of 3
        // while the cat rests on top.
        catControl.groundCheck = Make("GroundCheck", cat.transform, 0, -0.7f).transform;
        catControl.armOrigin = Make("armOrigin", cat.transform, 0, 0.4f).transform;
        catControl.slashPosition = Make("slashPosition", cat.transform, 0, 1).transform;
        catControl.moveSpeed = 3;
        catControl.delaySpeed = 0.5f;
        catControl.whiskDelay = 0.4f;
        catControl.secondsBetweenAttack = 0.8f;
        catControl.secondsUntilIdle = 10;
        catControl.repulsionDuringGameOver = 300;
        catControl.maxVelocity = 10;
        // The arms are root objects, not children of the cat, so the cat's transform does not
        // carry them.
        catControl.armMiddle = Arm("ArmMiddle", "CatArm", 0, 0.6f);
        catControl.armLeft = Arm("ArmLeft", "CatLeft", -0.6f, 0.3f);
        catControl.armRight = Arm("ArmRight", "CatRight", 0.6f, 0.3f);
        // The slash is a prefab registered in Resources and tagged CatAttack, with a solid
        // kinematic circle of radius 0.8.
        GameObject slash = Prefab("Slash");
        slash.tag = "CatAttack";
        slash.AddComponent<Rigidbody2D>().isKinematic = true;
        Circle(slash, 0.8f, false);
        slash.AddComponent<SpriteRenderer>();
        catControl.slash = slash;
        catControl.starBackground = Prefab("StarBackground");
        catControl.starBackground.AddComponent<SpriteRenderer>();
        cameraControl.cat = cat.transform;

        // Spawner, with its spawn points on a ring outside the view
        GameObject spawnerObject = Make("Spawner", null, 0, 0);
        Spawner spawner = spawnerObject.AddComponent<Spawner>();
        spawner.delay = 3;
        spawner.skipWaves = skipWaves;
        // 35 points on a ring of radius 16, twice the camera size of 8. Point i = 0 is straight up
        // at (0, 16), and each next point is 360/35 ≈ 10.3 degrees further clockwise, so i = 1 is
        // near (2.86, 15.74).
        for (int i = 0; i < 35; i++) {
            double angle = System.Math.PI / 2 - i * 2 * System.Math.PI / 35;
            Make("SpawnPoint" + i, spawnerObject.transform, 16 * (float)System.Math.Cos(angle), 16 * (float)System.Math.Sin(angle)).tag = "SpawnPoint";
        }
        // The enemy prefabs share the explosion and crack prefabs made above.
        EnemyPrefabs(explosion, crack);

        // HUD: its texts show once the game starts
        GameObject hudObject = Make("HUD", null, 0, 0);
        HUD hud = hudObject.AddComponent<HUD>();
        hud.hud = Make("HudTexts", hudObject.transform, 0, 0);
        // Made inactive during Build, so LoadScene does not wake the texts under it.
        hud.hud.SetActive(false);
        hud.rightText = Text("WaveText", hud.hud.transform);
        hud.leftText = Text("ScoreText", hud.hud.transform);
        hud.centerText = Text("CenterText", hud.hud.transform);
        hud.distanceFromCorner = 20;

        Screens();
        Controls(catControl);
        Backdrop();
    }

    static void Screens() {
        GameObject modeObject = Make("ModeHandler", null, 0, 0);
        ModeHandler mode = modeObject.AddComponent<ModeHandler>();

        mode.startMenu = Make("_Start", modeObject.transform, 0, 0);
        StartMenu menu = mode.startMenu.AddComponent<StartMenu>();
        // An inset of x -100, y -40, 200 by 80 centres each 200-by-80 button on its anchor point,
        // which sits at viewport x 0.5 and y 0.45, 0.3 or 0.15.
        Rect inset = new Rect(-100, -40, 200, 80);
        menu.startButton = Gui("StartButton", mode.startMenu.transform, 0.5f, 0.45f, inset);
        menu.creditButton = Gui("CreditButton", mode.startMenu.transform, 0.5f, 0.3f, inset);
        menu.tutorialButton = Gui("TutorialButton", mode.startMenu.transform, 0.5f, 0.15f, inset);
        // The unpressed textures are the buttons' own, named after the button objects; the pressed
        // textures are separate objects.
        menu.startButtonUnpressed = menu.startButton.texture;
        menu.startButtonPressed = new Texture { name = "StartButtonPressed" };
        menu.creditButtonUnpressed = menu.creditButton.texture;
        menu.creditButtonPressed = new Texture { name = "CreditButtonPressed" };
        menu.tutorialButtonUnpressed = menu.tutorialButton.texture;
        menu.tutorialButtonPressed = new Texture { name = "TutorialButtonPressed" };

        SpriteRenderer creditPage = Overlay("Credits", mode.startMenu.transform);
        menu.creditScreen = creditPage.gameObject;
        CreditScript credits = menu.creditScreen.AddComponent<CreditScript>();
        credits.creditScreen = menu.creditScreen;
        credits.creditScreenRenderer = creditPage;
        // page1 is also put on the renderer, so the credits open on their first page.
        credits.page1 = creditPage.sprite = new Sprite { name = "CreditsPage1" };
        credits.page2 = new Sprite { name = "CreditsPage2" };
        credits.perTapTime = 0.3f;

        SpriteRenderer tutorialPage = Overlay("Tutorial", mode.startMenu.transform);
        menu.tutorialScreen = tutorialPage.gameObject;
        PopUpScreen tutorial = menu.tutorialScreen.AddComponent<PopUpScreen>();
        tutorial.screen = menu.tutorialScreen;
        tutorial.screenRenderer = tutorialPage;
        tutorial.pages = new[] { new Sprite { name = "Tutorial1" }, new Sprite { name = "Tutorial2" }, new Sprite { name = "Tutorial3" } };
        // The tutorial starts on pages[0].
        tutorialPage.sprite = tutorial.pages[0];
        tutorial.perTapTime = 0.3f;

        mode.pauseScreen = Make("_Pause", modeObject.transform, 0, 0);
        // The pause and game-over images are GUITextures with an empty inset, named Paused and
        // GameOver, and those names are how Status lists them.
        Gui("Paused", mode.pauseScreen.transform, 0, 0, new Rect());

        mode.gameOverScreen = Make("_GameOver", modeObject.transform, 0, 0);
        Gui("GameOver", mode.gameOverScreen.transform, 0, 0, new Rect());
        GameOverScreen gameOver = mode.gameOverScreen.AddComponent<GameOverScreen>();
        gameOver.quitButton = Gui("QuitButton", mode.gameOverScreen.transform, 0, 0, new Rect(0, 0, 200, 100));
        gameOver.tryAgainButton = Gui("TryAgainButton", mode.gameOverScreen.transform, 0, 0, new Rect(0, 0, 200, 100));
        gameOver.quitButtonUnpressed = gameOver.quitButton.texture;
        gameOver.quitButtonPressed = new Texture { name = "QuitButtonPressed" };
        gameOver.tryAgainButtonUnpressed = gameOver.tryAgainButton.texture;
        gameOver.tryAgainButtonPressed = new Texture { name = "TryAgainButtonPressed" };
        gameOver.delayButtonTime = 2;

        // Inactive until the level ends, so its Start hides the buttons and times their showing then.
        mode.levelEndScreen = Make("_LevelEnd", modeObject.transform, 0, 0);
        mode.levelEndScreen.SetActive(false);
        Gui("LevelComplete", mode.levelEndScreen.transform, 0, 0, new Rect());
        LevelEnd levelEnd = mode.levelEndScreen.AddComponent<LevelEnd>();
        levelEnd.quitButton = Gui("QuitButton", mode.levelEndScreen.transform, 0, 0, new Rect(0, 0, 200, 100));
        levelEnd.tryAgainButton = Gui("TryAgainButton", mode.levelEndScreen.transform, 0, 0, new Rect(0, 0, 200, 100));
        levelEnd.quitButtonUnpressed = levelEnd.quitButton.texture;
        // The level end shares the same Texture objects that the game-over buttons use for their
        // pressed look.
        levelEnd.quitButtonPressed = gameOver.quitButtonPressed;
        levelEnd.tryAgainButtonUnpressed = levelEnd.tryAgainButton.texture;
        levelEnd.tryAgainButtonPressed = gameOver.tryAgainButtonPressed;
        levelEnd.delayButtonTime = 2;
        levelEnd.topText = Make("TopText", mode.levelEndScreen.transform, 0, 0).transform;
        levelEnd.bottomText = Make("BottomText", mode.levelEndScreen.transform, 0, 0).transform;
    }

    static void Controls(CatControl cat) {
        GameObject checker = Make("PlatformChecker", null, 0, 0);
        // Both input schemes live on the PlatformChecker object and start disabled, so neither
        // gets OnEnable or Update until one is enabled; both drive the same CatControl.
        PlatformChecker platformChecker = checker.AddComponent<PlatformChecker>();
        platformChecker.keyboard = checker.AddComponent<KeyboardControl>();
        platformChecker.keyboard.player = cat;
        platformChecker.keyboard.enabled = false;
        platformChecker.touch = checker.AddComponent<TouchControl>();
        platformChecker.touch.enabled = false;
        TouchControl touch = platformChecker.touch;
        touch.player = cat;
        touch.touch = Make("TouchButtons", checker.transform, 0, 0);
        touch.leftTouch = Gui("LeftTouch", touch.touch.transform, 0, 0, new Rect());
        touch.rightTouch = Gui("RightTouch", touch.touch.transform, 0, 0, new Rect());
        touch.swipeTouch = Gui("SwipeTouch", touch.touch.transform, 0, 0, new Rect());
        touch.alphaGUI = 0.5f;
        touch.distanceFromCorner = 20;
        touch.buttonSizeDividedByScreen = 8;
    }

    static void Backdrop() {
        // The backdrop at z 20 lies behind the planets and comet at 15; the camera is at -10, and
        // the overlays at -5 are nearest to it.
        GameObject backdrop = Make("Backdrop", null, 0, 0, 20);
        backdrop.AddComponent<SpriteRenderer>();
        backdrop.AddComponent<Background>().rotationSpeed = 2;

        GameObject planetsObject = Make("Planets", null, 0, 0, 15);
        BackgroundObjectHandler planets = planetsObject.AddComponent<BackgroundObjectHandler>();
        planets.spawnPoints = new Transform[3];
        planets.planets = new GameObject[3];
        for (int i = 0; i < 3; i++) {
            // Each spawn point and its planet share a spot at x -25, with y at 6, 0 and -6 for i =
            // 0, 1 and 2.
            planets.spawnPoints[i] = Make("PlanetSpawn" + i, planetsObject.transform, -25, 6 - 6 * i).transform;
            planets.planets[i] = Make("Planet" + i, planetsObject.transform, -25, 6 - 6 * i);
            planets.planets[i].AddComponent<SpriteRenderer>();
        }
        planets.minimumSpeed = 0.5f;
        planets.maximumSpeed = 1.5f;
        planets.minimumDuration = 20;
        planets.maximumDuration = 40;

        GameObject comet = Make("Comet", null, -14, 6, 15);
        comet.AddComponent<SpriteRenderer>();
        BackgroundObject drift = comet.AddComponent<BackgroundObject>();
        drift.speed = 1;
        drift.minFrequency = 10;
        drift.maxFrequency = 20;

        GameObject meterObject = Make("LifeMeter", null, 12, -6);
        LifeMeter meter = meterObject.AddComponent<LifeMeter>();
        // The meter has its own nine slices, separate from the LifePie under EarthController.
        meter.lifePie = Pie(meterObject.transform);
        meter.maxLife = 9;
        meter.healthy = new Color(0, 1, 0);
        meter.unHealthy = new Color(1, 0, 0);
    }

    static void EnemyPrefabs(GameObject explosion, GameObject crack) {
        AsteroidBasic basic = Asteroid<AsteroidBasic>("Asteroid_Basic", explosion, crack);
        basic.scoreValue = 10;

        // Asteroid<AsteroidRubber> requires AsteroidRubber to derive from AsteroidBasic, so it
        // gets the shared asteroid settings before its own.
        AsteroidRubber rubber = Asteroid<AsteroidRubber>("Asteroid_Rubber", explosion, crack);
        rubber.scoreValue = 20;
        rubber.deflectAngle = 30;
        rubber.speedMultiplier = 3;

        GameObject ship = EnemyBody("AlienSpaceship", "Enemy", 0.8f);
        AlienSpaceShip alien = ship.AddComponent<AlienSpaceShip>();
        alien.scoreValue = 50;
        alien.explosion = explosion;
        alien.speed = 1.5f;
        alien.maxCharge = 4;
        // 256, the bit for the Earth's PlanetLayer.
        alien.earthMask = 1 << PlanetLayer;
        // The Animator goes on a child named Animation, not on the ship itself; the dog below is
        // built the same way.
        Make("Animation", ship.transform, 0, 0).AddComponent<Animator>();

        GameObject dog = EnemyBody("Boss_Dog", "Boss", 1.2f);
        BossDog boss = dog.AddComponent<BossDog>();
        boss.scoreValue = 500;
        boss.explosion = explosion;
        boss.speed = 5;
        boss.speedDividerWhenEnteringAndLeaving = 2.5f;
        boss.life = 3;
        boss.waitBeforePhase = 2;
        boss.timeAboveCatBeforeStartingCharge = 1.5f;
        boss.stunChargeDuration = 1.5f;
        boss.stunDuration = 2;
        boss.stunDistance = 7;
        boss.stunDisruptCooldown = 1;
        boss.afterStunWait = 1.5f;
        boss.asteroidSpawnFrequency = 8;
        boss.timeBeforeFlee = 2;
        boss.timeBeforeCelebration = 3;
        // 512, the bit for the cat's layer.
        boss.catMask = 1 << CatLayer;
        // A point 2.5 units below the dog's centre.
        boss.stunPoint = Make("StunPoint", dog.transform, 0, -2.5f).transform;
        Make("Animation", dog.transform, 0, 0).AddComponent<Animator>();
    }

    static T Asteroid<T>(string name, GameObject explosion, GameObject crack) where T : AsteroidBasic {
        // Every asteroid is an enemy body of radius 0.5 with speed 2 and spin range 90. Its two
        // sprites are named from the prefab, for example Asteroid_Rubber1 and Asteroid_Rubber2.
        T asteroid = EnemyBody(name, "Enemy", 0.5f).AddComponent<T>();
        asteroid.explosion = explosion;
        asteroid.animation = crack;
        asteroid.speed = 2;
        asteroid.rangeSpin = 90;
        asteroid.sprites = new[] { new Sprite { name = name + "1" }, new Sprite { name = name + "2" } };
        return asteroid;
    }

    static GameObject EnemyBody(string name, string tag, float radius) {
        // Every enemy shares this tag, kinematic body and solid circle; the radius is the only
        // difference in size.
        GameObject enemy = Prefab(name);
        enemy.tag = tag;
        enemy.AddComponent<Rigidbody2D>().isKinematic = true;
        Circle(enemy, radius, false);
        enemy.AddComponent<SpriteRenderer>();
        return enemy;
    }

    // An arm: a kinematic body that CatControl keeps at armOrigin; it stands upright on the planet
    // and keeps its scale when the cat turns.
    static GameObject Arm(string name, string tag, float x, float y) {
        // Created at y 3.9, where armOrigin starts (the cat's 3.5 plus 0.4), so the arm begins in
        // place.
        GameObject arm = Make(name, null, 0, 3.9f);
        arm.tag = tag;
        arm.AddComponent<Rigidbody2D>().isKinematic = true;
        // The offset shifts only the collider: x is -0.6 or 0.6 for the side arms.
        Circle(arm, 0.35f, false).offset = new Vector2(x, y);
        arm.AddComponent<FauxGravityBody>();
        arm.AddComponent<RotationLock>();
        return arm;
    }

    static GameObject EffectPrefab(string name, float time) {
        GameObject effect = Prefab(name);
        effect.AddComponent<Effect>().time = time;
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<Renderer>();
        effect.AddComponent<ParticleEffectForeground>();
        return effect;
    }

    static GameObject Prefab(string name) {
        GameObject prefab = new GameObject(name);
        // Registered under its own name, the name scripts load it by; a second prefab with the
        // same name would replace the first in Resources.
        Resources.Add(name, prefab);
        return prefab;
    }

    static GameObject Make(string name, Transform parent, float x, float y, float z = 0) {
        GameObject go = new GameObject(name);
        // The parent is set before localPosition, so x, y and z are relative to the parent, or are
        // world coordinates when the parent is null.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static CircleCollider2D Circle(GameObject go, float radius, bool trigger) {
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = trigger;
        return circle;
    }

    static GUITexture Gui(string name, Transform parent, float x, float y, Rect inset) {
        GUITexture gui = Make(name, parent, x, y).AddComponent<GUITexture>();
        // The texture takes the object's name, and where a button uses it, this is also the
        // button's unpressed look.
        gui.texture = new Texture { name = name };
        gui.pixelInset = inset;
        return gui;
    }

    // A page in front of everything, nearest the camera, that taps and clicks land on.
    static SpriteRenderer Overlay(string name, Transform parent) {
        GameObject overlay = Make(name, parent, 0, 0, -5);
        overlay.AddComponent<GUITexture>().texture = new Texture { name = name };
        // Carries both a GUITexture and a SpriteRenderer; this trigger circle of radius 7 is what
        // taps land on.
        Circle(overlay, 7, true);
        return overlay.AddComponent<SpriteRenderer>();
    }

    static GUIText Text(string name, Transform parent) {
        return Make(name, parent, 0, 0).AddComponent<GUIText>();
    }

    static SpriteRenderer[] Pie(Transform parent) {
        // Nine slices, Slice0 to Slice8, all at the parent's position.
        SpriteRenderer[] slices = new SpriteRenderer[9];
        for (int i = 0; i < slices.Length; i++) slices[i] = Make("Slice" + i, parent, 0, 0).AddComponent<SpriteRenderer>();
        return slices;
    }
}
