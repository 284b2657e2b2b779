using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Builds the objects of the game's two scenes in code, as Unity's scene loader would, with placeholder art.
/// </summary>
public static class Scenes
{
    /// <summary>The root objects of the scene built last, for the host's messages.</summary>
    public static readonly List<GameObject> roots = new List<GameObject>();
    public static UIController ui;
    public static TextMeshProUGUI progressText, versionText;
    public static RestartScene restart;
    public static LocalizationController localization;
    public static Player shapeRunner;
    public static List<SetLocalizedText> labels = new List<SetLocalizedText>();

    public static void Register()
    {
        SceneManager.Register(0, BuildLoader);
        SceneManager.Register(1, BuildGame);
    }

    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool rect = false)
    {
        var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.tag = tag;
        if (parent != null) go.transform.parent = parent;
        else roots.Add(go);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static BoxCollider Box(GameObject go, float sx, float sy, float sz, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(sx, sy, sz);
        box.isTrigger = trigger;
        return box;
    }

    static Rigidbody Body(GameObject go, bool kinematic = false)
    {
        var rb = go.AddComponent<Rigidbody>();
        rb.isKinematic = kinematic;
        rb.useGravity = false;
        return rb;
    }

    static T Asset<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    /// <summary>Sets a private [SerializeField] field, as Unity's loader does.</summary>
    static void Serialized(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    static void BuildLoader()
    {
        roots.Clear();
        var canvas = Go("LoadingCanvas", rect: true);
        progressText = Go("Progress", canvas.transform, rect: true).AddComponent<TextMeshProUGUI>();
        var loader = Go("Loader").AddComponent<LoadScene>();
        loader.index = 1;
        loader.progressText = progressText;
    }

    static void BuildGame()
    {
        roots.Clear();
        labels.Clear();
        var prefabs = Inactive(Go("Prefabs"));
        var pools = new List<ObjectPooler.Pool>();
        void Pool(string tag, GameObject prefab, int size) => pools.Add(new ObjectPooler.Pool { tag = tag, prefab = prefab, size = size });
        GameObject Prefab(string name, string tag = "Untagged") => Go(name, prefabs.transform, tag: tag);

        Go("EventSystem").AddComponent<EventSystem>();
        Go("BackController").AddComponent<BackController>();
        localization = Go("LocalizationController").AddComponent<LocalizationController>();
        Go("FPSDisplay").AddComponent<FPSDisplay>();
        restart = Go("RestartScene").AddComponent<RestartScene>();

        // The player's car: body skins under AllCar, the plough in front, markers for snow.
        var player = Go("Player", tag: "Player");
        Body(player);
        Box(player, 2.4f, 2, 4.5f, false);
        var car = player.AddComponent<CarMove>();
        car.carMove = false;
        car.StartSpawining = true;
        car.speedTranslate = 0.25f;
        car.Rotation_Smoothness = 5;
        car.heightOfSnow = 0.05f;
        car.SpawnDistance = 2;
        car.snowSpawnDistance = 1.5f;
        car.AllCar = Go("AllCar", player.transform);
        car.frontWheels = Go("FrontWheels", car.AllCar.transform, 0, 0.4f, 1.4f);
        car.backWheels = Go("BackWheels", car.AllCar.transform, 0, 0.4f, -1.4f);
        var bodies = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            bodies.Add(Go("CarBody" + i, car.AllCar.transform));
            if (i > 0) Inactive(bodies[i]);
        }
        car.carBody = bodies[0];
        car.PlowGameObject = Go("Plow", player.transform, 0, 0, 2.5f, tag: "End");
        Box(car.PlowGameObject, 3, 2, 2.5f, true);
        car.PlowGameObject.AddComponent<Plow>();
        car.PlowCollider = Go("PlowCollider", car.PlowGameObject.transform, 0, 0, 0.4f);
        Box(car.PlowCollider, 3, 1.5f, 1, false);
        car.spawnMaskPosition = Go("MaskSpawn", player.transform, 0, 0, -2.5f).transform;
        car.SpawnLeftSnow = Go("LeftSnow", player.transform, -2, 0, 1).transform;
        car.SpawnRightSnow = Go("RightSnow", player.transform, 2, 0, 1).transform;
        car.SnowParticle = Go("SnowParticle", player.transform);
        car.SnowParticle.AddComponent<ParticleSystem>();
        car.snowingParticle = Go("Snowing", player.transform, 0, 10, 10);
        car.snowingParticle.AddComponent<ParticleSystem>();
        car.explosionParticle = Inactive(Go("Explosion", player.transform));
        car.explosionParticle.AddComponent<ParticleSystem>();
        car.carUpCollider = Go("CarUpCollider", null, 0, 3, 0);
        var masks = Go("SnowMasks");
        masks.AddComponent<SnowMaskController>().distance = 20;
        car.snowMaskParent = masks;

        var camera = Go("Main Camera", null, 0, 12, -12, "MainCamera");
        camera.transform.localRotation = Quaternion.Euler(35, 0, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>();
        Go("Zoom", camera.transform).AddComponent<Animator>();

        var touch = Go("TouchController").AddComponent<TouchController>();
        touch.touchSpeed = 54000;

        // Sound: music on this object, engine loop and effects on the child.
        var soundGo = Go("SoundController");
        soundGo.AddComponent<AudioSource>();
        var sound = soundGo.AddComponent<SoundController>();
        sound.soundEnabled = sound.musicEnabled = true;
        sound.engineSound = Go("EngineSound", soundGo.transform).AddComponent<AudioSource>();
        foreach (FieldInfo f in typeof(SoundController).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(sound, Asset<AudioClip>(f.Name));
        sound.crashCarSound = new[] { Asset<AudioClip>("crashCar1"), Asset<AudioClip>("crashCar2") };

        var cars = Go("CarsController").AddComponent<CarsController>();
        cars.player = player;

        // The UI: screens with animators, texts, the skin carousel and the coin counter.
        var canvas = Go("Canvas", rect: true);
        ui = canvas.AddComponent<UIController>();
        GameObject Screen(string name, bool animated = true)
        {
            var go = Go(name, canvas.transform, rect: true);
            if (animated) go.AddComponent<Animator>();
            return go;
        }
        ui.BasicUI = Screen("BasicUI");
        ui.PauseButton = Inactive(Screen("PauseButton", false));
        ui.MainMenuUI = Screen("MainMenuUI");
        ui.Splash = Screen("Splash");
        ui.AchievementsUI = Inactive(Screen("AchievementsUI"));
        ui.SkinsUI = Screen("SkinsUI");
        ui.CrashedUI = Screen("CrashedUI");
        ui.SettingsUI = Screen("SettingsUI");
        ui.FingerUI = Screen("FingerUI");
        ui.InfoUI = Screen("InfoUI");
        ui.AboutUI = Screen("AboutUI");
        ui.EndSplashUI = Screen("EndSplashUI");
        ui.CoinUI = Go("CoinUI", ui.BasicUI.transform, 150, 1850, rect: true);
        ui.CoinUI.AddComponent<Animator>();
        ui.CoinsText = Go("CoinsText", ui.CoinUI.transform, rect: true).AddComponent<TextMeshProUGUI>();
        ui.LevelText = Go("LevelText", ui.BasicUI.transform, rect: true).AddComponent<TextMeshProUGUI>();
        ui.soundButton = Go("SoundButton", ui.SettingsUI.transform, rect: true);
        ui.soundButton.AddComponent<Image>();
        ui.musicButton = Go("MusicButton", ui.SettingsUI.transform, rect: true);
        ui.musicButton.AddComponent<Image>();
        ui.returnButton = Inactive(Go("ReturnButton", ui.SettingsUI.transform, rect: true));
        Label(ui.MainMenuUI, LString.TAPPLAY, CASE_TYPE.UPPER);
        Label(ui.SettingsUI, LString.INFO, CASE_TYPE.UPPER_FIRST);
        Label(ui.SettingsUI, LString.ABOUT, CASE_TYPE.LOWER);
        Label(ui.SkinsUI, LString.BUYCAR, CASE_TYPE.DVOJBODKA);
        Label(ui.CrashedUI, LString.CRASHED, CASE_TYPE.TMPRO);
        Label(ui.InfoUI, LString.INSTRUCTIONS, CASE_TYPE.UNFORMATTED);
        Label(ui.InfoUI, LString.INSTRTITLE, CASE_TYPE.UPPER);
        Label(ui.AboutUI, LString.ABOUTTITLE, CASE_TYPE.UPPER_FIRST);
        versionText = Go("Version", ui.AboutUI.transform, rect: true).AddComponent<TextMeshProUGUI>();
        versionText.gameObject.AddComponent<VersionOfGame>();

        var scroll = Go("SkinScroll", ui.SkinsUI.transform, rect: true);
        var scrollRect = scroll.AddComponent<ScrollRect>();
        scroll.AddComponent<UI_InfiniteScroll>().spacing = 200;
        var ensure = scroll.AddComponent<ScrollRectEnsureVisible>();
        ui.parentForSpawnsSkins = Go("Content", Go("Viewport", scroll.transform, rect: true).transform, rect: true);
        scrollRect.content = (RectTransform)ui.parentForSpawnsSkins.transform;
        ensure.scrollRect = scrollRect;
        ensure.contentPanel = scrollRect.content;

        var coins = Go("CoinsController").AddComponent<CoinsController>();
        coins.targetPos = ui.CoinUI.transform;
        coins.coins = new List<GameObject>();
        for (int i = 0; i < 5; i++)
        {
            coins.coins.Add(Inactive(Go("Coin" + i, canvas.transform, rect: true)));
            coins.coins[i].AddComponent<Image>();
        }

        var money = Go("MoneyLevelController").AddComponent<MoneyLevelController>();
        money.level = 1;
        Go("SaveController").AddComponent<SaveController>();

        var buttonPrefab = Go("SkinButton", prefabs.transform, rect: true);
        buttonPrefab.AddComponent<Image>();
        buttonPrefab.AddComponent<Button>();
        var skinButton = buttonPrefab.AddComponent<SkinButton>();
        skinButton.buyGo = Go("Price", buttonPrefab.transform, rect: true);
        skinButton.grey = new Color(0.5f, 0.5f, 0.5f);
        skinButton.normal = new Color(1, 1, 1);
        var skins = Go("SkinsController").AddComponent<SkinsController>();
        skins.ButtonPrefab = buttonPrefab;
        skins.BuySkin = Asset<Sprite>("BuySkin");
        skins.lockedSprite = Asset<Sprite>("Locked");
        skins.scrollRect = ensure;
        skins.skinsList = bodies.Select((b, i) => new SkinsController.SkinType { reference = b, skinIcon = Asset<Sprite>("SkinIcon" + i), unlocked = i == 0 }).ToList();

        var path = Go("Path").AddComponent<Path>();
        path.PlayerGO = player;
        path.drawLinesEditor = true;
        path.lineColor = Color.green;

        var harvest = Go("PoolerHarvest").AddComponent<PoolerHarvest>();
        harvest.player = player;
        var snowBalls = Go("SnowBallController").AddComponent<SnowBallController>();
        snowBalls.list = new List<SnowBallController.SnowBall>();

        // Seasons: each names its pool tags.
        var objects = Go("ObjectsAndObsatcles").AddComponent<ObjectsAndObsatcles>();
        objects.goodEmojis = new List<Sprite> { Asset<Sprite>("smile"), Asset<Sprite>("thumbsUp") };
        objects.crashEmojis = new List<Sprite> { Asset<Sprite>("shocked"), Asset<Sprite>("angry") };
        objects.badEmojis = new List<Sprite> { Asset<Sprite>("sad"), Asset<Sprite>("crying") };
        objects.lamp = new[] { "lamp" };
        objects.gate = new[] { "gate" };
        ObjectsAndObsatcles.SeasonType Season(string trees, string destroyable, string houseL) => new ObjectsAndObsatcles.SeasonType
        {
            HousesL = new[] { houseL }, HousesR = new[] { "houseR" }, Trees = new[] { trees }, Fences = new[] { "fence" },
            Trucks = new[] { "truck" }, Cars = new[] { "obstacleCar" }, Small = new[] { "cone" }, Destroyable = new[] { destroyable },
            Dropping = new[] { "icicle" }, Rollable = new[] { "snowRoll", "crossingCar" },
        };
        objects.winter = Season("pine", "woodBox", "houseL");
        objects.green = Season("tree", "woodBox", "mill");
        objects.desert = Season("cactus", "hayBale", "houseL");

        // Props without colliders.
        foreach (string tag in new[] { "houseL", "houseR", "pine", "tree", "cactus", "fence", "lamp", "zahradka", "dropWarning" })
            Pool(tag, Prefab(tag), tag == "fence" || tag == "lamp" ? 20 : tag == "dropWarning" ? 90 : 60);
        var mill = Prefab("mill");
        Go("Blades", mill.transform, 0, 8, 0).AddComponent<MlynRotate>();
        Pool("mill", mill, 30);

        var truck = Prefab("truck", "HardObstacle");
        Box(truck, 2.5f, 3, 7, false);
        Pool("truck", truck, 60);
        GameObject Pushable(string name, string tag, float size)
        {
            var go = Prefab(name, tag);
            Body(go);
            Box(go, size, size, size, false);
            return go;
        }
        Pool("cone", Pushable("cone", "Obstacle", 1), 60);
        var obstacleCar = Pushable("obstacleCar", "CarObst", 2);
        var visual = obstacleCar.AddComponent<SetRandomVisual>();
        visual.skins = new List<GameObject> { Go("Red", obstacleCar.transform), Go("Blue", obstacleCar.transform) };
        Pool("obstacleCar", obstacleCar, 60);
        GameObject Breakable(string name, bool wood, bool straw)
        {
            var go = Pushable(name, "Destructible", 1.2f);
            var d = go.AddComponent<Destructible>();
            d.particleName = "ParticleSnow";
            d.drevoSound = wood;
            d.slamasound = straw;
            return go;
        }
        Pool("woodBox", Breakable("woodBox", true, false), 60);
        Pool("hayBale", Breakable("hayBale", false, true), 60);
        var icicle = Prefab("icicle", "Obstacle");
        Box(icicle, 1, 2, 1, true);
        Pool("icicle", icicle, 90);
        var roll = Prefab("snowRoll");
        var roller = Go("Roller", roll.transform, 0, 1, 0, "Obstacle");
        Body(roller);
        Box(roller, 2, 2, 2, false);
        Go("Ball", roller.transform);
        var move = roller.AddComponent<MoveObst>();
        move.roll = true;
        move.distance = 40;
        move.distanceStop = 5;
        move.speed = 4;
        Pool("snowRoll", roll, 10);
        var crossing = Pushable("crossingCar", "CarObst", 2);
        move = crossing.AddComponent<MoveObst>();
        move.distance = 40;
        move.distanceStop = 5;
        move.speed = 4;
        Pool("crossingCar", crossing, 10);
        var gate = Prefab("gate");
        var gateScript = gate.AddComponent<GateObst>();
        gateScript.gateL = Go("GateL", gate.transform);
        gateScript.gateR = Go("GateR", gate.transform);
        Pool("gate", gate, 3);
        var particle = Prefab("ParticleSnow");
        particle.AddComponent<ParticleSystem>();
        Pool("ParticleSnow", particle, 10);
        Pool("snowBall", Prefab("snowBall"), 60);
        Pool("LayerMask", Prefab("LayerMask"), 40);

        // The freed-car prefab: skins under child 0, the emoji under an animator, a follow point ahead.
        var aiCar = Prefab("CarPrefab1", "CarAI");
        Body(aiCar);
        Box(aiCar, 2, 1.5f, 4, false);
        var ai = aiCar.AddComponent<NewCarAI>();
        ai.carBody = Go("Skins", aiCar.transform);
        for (int i = 0; i < 3; i++) Go("Skin" + i, ai.carBody.transform);
        var emojiHolder = Go("EmojiHolder", aiCar.transform, 0, 3, 0);
        emojiHolder.AddComponent<Animator>();
        ai.Emoji = Go("Emoji", emojiHolder.transform);
        ai.Emoji.AddComponent<SpriteRenderer>();
        ai.followPoint = Go("FollowPoint", aiCar.transform, 0, 0, 3).transform;
        ai.speedTranslate = 0.3f;
        ai.speed = 10;
        ai.unblockSpeed = 10;
        Pool("CarPrefab1", aiCar, 40);

        // Road pieces along +z at x 0; a side piece is 30 long, a bridge 20.
        GameObject[] SeasonGos(Transform parent, string prefix) =>
            new[] { "Winter", "Green", "Desert" }.Select(s => Go(prefix + s, parent)).ToArray();
        Transform[] Points(Transform parent, float x, int count) =>
            Enumerable.Range(0, count).Select(i => Go("Tree" + i, parent, x + (i % 2) * 3, 0, -12 + i * 4).transform).ToArray();
        FinishRoad Finish(GameObject piece)
        {
            var f = piece.AddComponent<FinishRoad>();
            var gos = SeasonGos(piece.transform, "");
            (f.winterGO, f.greenGO, f.desertGO) = (gos[0], gos[1], gos[2]);
            f.firstEnd = f.secondEnd = new Transform[0];
            f.fireworks = new GameObject[0];
            return f;
        }

        Pool("bridge", Prefab("bridge", "CleanedRoad"), 8);
        var start = Prefab("bridgeStart");
        Finish(start);
        Box(Go("Start", start.transform, 0, 0, 9, "Start"), 12, 2, 1, true);
        Pool("bridgeStart", start, 3);

        var only = Prefab("onlyRoad");
        var side = only.AddComponent<SideRoad>();
        side.snowOnRoad = Go("Snow", only.transform);
        side.pointsForTreesL = Points(only.transform, -10, 7);
        side.pointsForTreesR = Points(only.transform, 10, 7);
        var gos3 = SeasonGos(only.transform, "");
        (side.winterGO, side.greenGO, side.desertGO) = (gos3[0], gos3[1], gos3[2]);
        Pool("onlyRoad", only, 16);

        var withCar = Prefab("roadWithCar");
        var sideCar = withCar.AddComponent<SideRoadWithCar>();
        sideCar.snowOnRoad = Go("Snow", withCar.transform);
        sideCar.fenceSpawn = Go("Fence", withCar.transform, 0, 0, 8).transform;
        GameObject Block(Transform road, float x)
        {
            var block = Go("Block", road, x, 1, 2, "Block");
            Box(block, 2, 2, 4, true);
            block.AddComponent<Block>();
            var parkedCar = Go("ParkedCar", block.transform, x * 0.6f, 0, -2);
            Go("Coin", parkedCar.transform, 0, 1, 0);
            return parkedCar;
        }
        sideCar.leftRoad = Go("LeftRoad", withCar.transform);
        sideCar.BlockLeft = Block(sideCar.leftRoad.transform, -5);
        sideCar.carSpawnPosLeft = Go("CarSpawnLeft", withCar.transform, -9, 0, 0).transform;
        sideCar.rightRoad = Go("RightRoad", withCar.transform);
        sideCar.BlockRight = Block(sideCar.rightRoad.transform, 5);
        sideCar.carSpawnPosRight = Go("CarSpawnRight", withCar.transform, 9, 0, 0).transform;
        sideCar.pointsForTreesLeft = Points(withCar.transform, -10, 7);
        sideCar.pointsForTreesRight = Points(withCar.transform, 10, 7);
        var l = SeasonGos(sideCar.leftRoad.transform, "L");
        var r = SeasonGos(sideCar.rightRoad.transform, "R");
        (sideCar.LwinterGO, sideCar.LgreenGO, sideCar.LdesertGO, sideCar.RwinterGO, sideCar.RgreenGO, sideCar.RdesertGO) = (l[0], l[1], l[2], r[0], r[1], r[2]);
        Pool("roadWithCar", withCar, 16);

        var finishPiece = Prefab("finishRoad");
        var finish = Finish(finishPiece);
        finishPiece.AddComponent<BoxCollider>().isTrigger = true;
        finishPiece.GetComponent<BoxCollider>().size = new Vector3(40, 4, 4);
        finishPiece.GetComponent<BoxCollider>().center = new Vector3(0, 0, -10);
        Box(Go("End", finishPiece.transform, 0, 0, -12, "End"), 12, 2, 1, true);
        finish.pointForCar = Go("PointForCar", finishPiece.transform, 0, 0, 14.1f);
        finish.pointForGate = Go("PointForGate", finishPiece.transform, 0, 0, 12);
        finish.firstEnd = new[] { Go("FirstEndL", finishPiece.transform, -7, 0, -2).transform, Go("FirstEndR", finishPiece.transform, 7, 0, -2).transform };
        finish.secondEnd = new[] { Go("SecondEndL", finishPiece.transform, -150, 0, -5).transform, Go("SecondEndR", finishPiece.transform, 150, 0, -5).transform };
        finish.fireworks = Enumerable.Range(0, 3).Select(i => Go("Firework" + i, finishPiece.transform, -6 + i * 6, 5, 8)).ToArray();
        foreach (GameObject fw in finish.fireworks) fw.AddComponent<ParticleSystem>();
        Pool("finishRoad", finishPiece, 3);

        var pooler = Go("ObjectPooler").AddComponent<ObjectPooler>();
        pooler.pools = pools;

        var road = Go("RoadSpawner").AddComponent<RoadSpawner>();
        road.player = player;
        road.roadDespawn = 40;
        road.bridgeList = new List<GameObject>();
        road.snowColor = new Color(0.95f, 0.95f, 1);
        road.greenColor = new Color(0.3f, 0.7f, 0.3f);
        road.desertColor = new Color(0.9f, 0.8f, 0.5f);
        road.greenMatColor = new Color(0.4f, 0.3f, 0.2f);
        road.desertMatColor = new Color(0.8f, 0.7f, 0.4f);
        road.groundMat = Asset<Material>("Ground");
        road.groundParticles = Asset<Material>("GroundParticles");
        Type roadType = typeof(RoadSpawner).GetNestedType("RoadType", BindingFlags.NonPublic);
        foreach (var (field, offset) in new[] { ("bridge", 10), ("roadWithCar", 15), ("onlyRoad", 15), ("finishRoad", 15), ("bridgeStart", 10) })
        {
            object type = Activator.CreateInstance(roadType, true);
            Serialized(type, "name", field);
            Serialized(type, "offset", offset);
            Serialized(road, field, type);
        }

        // Obstacle groups are laid out around points that ObstaclesController moves onto each piece.
        var obstaclesGo = Go("ObstaclesController");
        var obstacles = obstaclesGo.AddComponent<ObstaclesController>();
        obstacles.roads = new List<GameObject>();
        Transform Point(string name, float x, float z) => Go(name, obstaclesGo.transform, x, 0, z).transform;
        obstacles.truckObsScript = obstaclesGo.AddComponent<TruckObstacles>();
        obstacles.truckObsScript.bottomTruckPos = new[] { Point("BottomR", 5.5f, -8), Point("BottomL", -5.5f, -8) };
        obstacles.truckObsScript.upperTruckPos = new[] { Point("UpperR", 5.5f, 9), Point("UpperL", -5.5f, 9) };
        obstacles.truckObsScript.middleSmallPos = new[] { Point("Middle0", 0, -4), Point("Middle1", 0, 4) };
        obstacles.droppingObsScript = obstaclesGo.AddComponent<DroppingObstacles>();
        obstacles.droppingObsScript.basicDoubleLeftPoint = new Vector3(-3, 0, 0);
        obstacles.droppingObsScript.basicDoubleRightPoint = new Vector3(3, 0, 0);
        obstacles.droppingObsScript.rightLeftValue = 1.5f;
        obstacles.droppingObsScript.forwardBackwardValue = 8;
        obstacles.droppingObsScript.floatingObjects = new List<GameObject>();
        obstacles.droppingObsScript.droppingObjects = new List<GameObject>();
        obstacles.carsObsScript = obstaclesGo.AddComponent<CarsAndSmallObstacles>();
        obstacles.carsObsScript.positions = Enumerable.Range(0, 15).Select(i => Point("Position" + i, -4 + (i % 3) * 4, -12 + (i / 3) * 6).gameObject).ToArray();
        obstacles.movableObsScript = obstaclesGo.AddComponent<MovableObstacle>();
        obstacles.movableObsScript.pointForSpawn = Point("MovableSpawn", -9, 4);

        // The ground leapfrogs ahead of the player.
        var ground = Go("Ground", null, 0, -1, 60);
        Box(Go("GroundMover", ground.transform, 0, 1, 0), 40, 4, 1, true).gameObject.AddComponent<ColliderMove>();

        shapeRunner = Go("ShapeRunner", null, 0, -1000, 0).AddComponent<Player>();
        shapeRunner.rb = Body(shapeRunner.gameObject, true);
        shapeRunner.gameObject.AddComponent<Animator>();
        shapeRunner.transform.localScale = new Vector3(3, 3, 1);
        shapeRunner.CastQuad = Go("CastQuad", null, 0, -1000, -20);
    }

    static void Label(GameObject screen, string id, CASE_TYPE caseType)
    {
        var go = Go(id, screen.transform, rect: true);
        if (caseType == CASE_TYPE.TMPRO) go.AddComponent<TextMeshProUGUI>();
        else go.AddComponent<Text>();
        var label = go.AddComponent<SetLocalizedText>();
        label.StringID = id;
        label.caseType = caseType;
        labels.Add(label);
    }
}
