/*
 * Builds the objects of the MainMenu, LevelSelection and GamePlay scenes through builders that the
 * static constructor registers with the engine by name. The engine calls a builder during a scene
 * switch with waking suspended. Awake therefore runs for the active objects only once the whole
 * scene exists and every cross-reference set here is in place. GamePlay wires its scripts together
 * through fields: shared prefabs under an inactive holder, the camera, the level list, the UI
 * dialogs and the game manager. Tile is the one mapping from tile index to position, used both to
 * place the tile colliders and by ClickTile to aim clicks.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes: what each one holds, with its fields set as the scene would set them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Runs on the first use of Scenes, which is Program's first Load, so the names are registered
    /// before LoadScene checks them.
    /// </summary>
    static Scenes()
    {
        Engine.Register("MainMenu", MainMenu);
        Engine.Register("LevelSelection", LevelSelection);
        Engine.Register("GamePlay", GamePlay);
    }

    // Loads the scene and runs the frame that wakes and starts it.
    public static void Load(string scene)
    {
        // LoadScene only records the name. The switch happens at the end of the frame run below,
        // and Start runs after it. An unregistered name prints an error and nothing is built.
        SceneManager.LoadScene(scene);
        Engine.Run(1);
    }

    public static T Find<T>() where T : Object
    {
        // Takes the first live match in creation order. Throws IndexOutOfRangeException when none
        // is live, including when the only match sits under an inactive parent.
        return Object.FindObjectsOfType<T>()[0];
    }

    // The level tiles: 4 across, 2 deep, 2 units apart, the first at the origin.
    public static Vector3 Tile(int index)
    {
        // Index 5 gives (2, 0, 2): column 5 % 4 = 1 and row 5 / 4 = 1. Index 8 or more gives z 4,
        // a row with no tile collider.
        return new Vector3(2 * (index % 4), 0, 2 * (index / 4));
    }

    // Clicks the tile as a player would, and runs the frame that handles the click.
    public static void ClickTile(int index)
    {
        // The tile's x and z go into the mouse x and y. The click flag is cleared at the end of
        // the next frame, so the Run(1) below is the only frame whose scripts can see it.
        Engine.Click(Tile(index).x, Tile(index).z);
        Engine.Run(1);
    }

    static GameObject Make(string name, Transform parent = null, bool active = true, Vector3 position = default)
    {
        var made = new GameObject(name);
        // Parenting comes before the position, and SetParent keeps world placement, so the
        // position given is always a world position, whatever the parent's placement.
        made.transform.SetParent(parent);
        made.transform.position = position;
        made.SetActive(active);
        return made;
    }

    static Image LoadingDialog(out Transform dialog)
    {
        // The dialog starts hidden and the filler is its active child, so the filler's Image is
        // live only while the dialog is shown.
        dialog = Make("Loading Dialog", null, false).transform;
        return Make("Filler", dialog).AddComponent<Image>();
    }

    static void MainMenu()
    {
        var menu = Make("Main Menu");
        menu.AddComponent<AudioSource>();
        var script = menu.AddComponent<MainMenu>();
        script.LoadingFiller = LoadingDialog(out script.LoadingDailog);
    }

    static void LevelSelection()
    {
        var selection = Make("Level Selection");
        selection.AddComponent<AudioSource>();
        var script = selection.AddComponent<LevelSelection>();
        script.LoadingFiller = LoadingDialog(out script.LoadingDailog);
        script.levelContainers = new GameObject[3];
        script.levelBtns = new GameObject[12];
        for (int i = 0; i < 12; i++)
        {
            // A container is made at each multiple of 4, before its first button: Levels 1-4, 5-8
            // and 9-12, with only the first one shown.
            if (i % 4 == 0)
            {
                script.levelContainers[i / 4] = Make("Levels " + (i + 1) + "-" + (i + 4), null, i == 0);
            }
            script.levelBtns[i] = Make("Level " + (i + 1), script.levelContainers[i / 4].transform);
            script.levelBtns[i].AddComponent<Button>().interactable = false;
        }
        script.rightBtn = Make("Right", null, false);
        script.leftBtn = Make("Left");
    }

    static GameObject MakeBullet(Transform holder, string opponentTag)
    {
        var bullet = Make("Bullet", holder);
        var script = bullet.AddComponent<Bullet>();
        script.force = 20;
        script.opponentTag = opponentTag;
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<SphereCollider>().radius = 0.1f;
        return bullet;
    }

    static GameObject MakeTroop(Transform holder, string name, string tag, string opponentTag, GameObject bullet)
    {
        var troop = Make(name, holder);
        troop.tag = tag;
        var move = troop.AddComponent<Move>();
        move.opponentTag = opponentTag;
        // Only troops tagged Player get isPlayer; the enemy prefab gets false.
        move.isPlayer = tag == "Player";
        move.fireRate = 0.5f;
        move.detectionRange = 10;
        move.bullet = bullet;
        // The troop sits at the origin with no rotation, so this spawner is one unit ahead on
        // local z. Clones copy local placement, so each clone's spawner stays one unit in front of
        // it.
        move.spawner = Make("Spawner", troop.transform, true, Vector3.forward).transform;
        troop.AddComponent<Health>();
        troop.AddComponent<Animator>();
        troop.AddComponent<NavMeshAgent>();
        troop.AddComponent<AudioSource>();
        troop.AddComponent<SphereCollider>();
        return troop;
    }

    static void GamePlay()
    {
        // Prefabs sit under an inactive holder, so that only their clones run.
        Transform prefabs = Make("Prefabs", null, false).transform;
        GameObject playerBullet = MakeBullet(prefabs, "Enemy");
        GameObject rifleman = MakeTroop(prefabs, "Rifleman", "Player", "Enemy", playerBullet);
        GameObject gunner = MakeTroop(prefabs, "Gunner", "Player", "Enemy", playerBullet);
        GameObject enemy = MakeTroop(prefabs, "Enemy", "Enemy", "Player", MakeBullet(prefabs, "Player"));

        var camera = Make("Main Camera", null, true, new Vector3(-20, 30, 10));
        camera.tag = "MainCamera";
        // Yaw 90 turns forward from +z to +x, so the camera at x -20 faces toward the tiles near
        // the origin.
        camera.transform.rotation = Quaternion.Euler(0, 90, 0);
        camera.AddComponent<Camera>();
        var cameraMove = camera.AddComponent<CameraMove>();
        // While disabled, CameraMove gets no Start and no Update from the engine.
        cameraMove.enabled = false;
        cameraMove.maxDistance = 20;

        var levelManager = Make("Level Manager").AddComponent<LevelManager>();
        levelManager.guns = Make("Guns");
        for (int i = 0; i < 14; i++)
        {
            // Fourteen locked gun buttons; the first two also carry the soldier highlighters made
            // below.
            Make("Gun " + (i + 1), levelManager.guns.transform).AddComponent<Button>().interactable = false;
        }

        var spawn = Make("Touch And Spawn");
        var sounds = spawn.AddComponent<PlacementSounds>();
        sounds.source = spawn.AddComponent<AudioSource>();
        sounds.voiceClips = new[] { new AudioClip(), new AudioClip() };
        var touch = spawn.AddComponent<TouchAndSpawn>();
        touch.soldiers = new[] { rifleman, gunner };
        touch.soldierCost = new[] { 1000, 2500 };
        touch.highlighterButton = new[] { Make("Highlight", levelManager.guns.transform.GetChild(0), false), Make("Highlight", levelManager.guns.transform.GetChild(1), false) };
        touch.counterSoldiers = new[] { enemy, enemy, enemy };
        touch.counterLevelPos = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // Level i has 3000 + 1000 i cash and 2, 2 or 3 enemies, in a line 20 units ahead of the tiles.
            levelManager.totalLevels.Add(new LevelManager.Levels { Name = "Level " + (i + 1), levelObjects = Make("Level " + (i + 1) + " Objects", null, false), counterSoldiers = 2 + i / 2, cashForLevel = 3000 + 1000 * i });
            // All three enemy lines share one spot, (0, 0, 20), turned 180 degrees to face -z,
            // back toward the tiles.
            touch.counterLevelPos[i] = Make("Enemy Line " + (i + 1), null, true, new Vector3(0, 0, 20)).transform;
            touch.counterLevelPos[i].rotation = Quaternion.Euler(0, 180, 0);
        }
        for (int i = 0; i < 8; i++)
        {
            // A radius of 0.9 against the 2-unit spacing leaves a gap of 0.2 between neighbouring
            // tile colliders, so no two tiles overlap.
            Make("Title", null, true, Tile(i)).AddComponent<SphereCollider>().radius = 0.9f;
        }
        touch.camScript = cameraMove;
        touch.camUI = Make("Camera Controls", null, false);
        touch.pauseBtn = Make("Pause Button", null, false);
        touch.startBtn = Make("Start Button", null, false);
        touch.levelCashText = Make("Cash").AddComponent<Text>();

        var ui = Make("UI Manager");
        ui.AddComponent<AudioSource>();
        var manager = ui.AddComponent<UIManager>();
        manager.PauseDialouge = Make("Pause Dialog", null, false);
        manager.LoadingDialouge = Make("Loading Dialog", null, false);
        manager.WinDialouge = Make("Win Dialog", null, false);
        manager.LoseDialouge = Make("Lose Dialog", null, false);
        manager.Next = Make("Next", manager.WinDialouge.transform);
        manager.objectiveScreen = Make("Objective Screen", null, false);
        manager.levelNumber = Make("Level Number").AddComponent<Text>();
        manager.winAud = new AudioClip();
        manager.loseAud = new AudioClip();
        manager.clickSound = new AudioClip();
        // Entry 0 is the music source that Program reads as stopAudios[0]; entry 1 is the
        // placement voice source.
        manager.stopAudios = new[] { Make("Music").AddComponent<AudioSource>(), sounds.source };

        var cameraSpots = new Transform[3];
        var game = Make("Game Manager");
        var levels = Make("Levels");
        for (int i = 0; i < 3; i++)
        {
            cameraSpots[i] = Make("Camera Spot " + (i + 1), null, true, new Vector3(-20, 30, 10 + i)).transform;
            var level = Make("Level " + (i + 1), levels.transform, false);
            // Child 0 of a level holds its intro scenes; only the second level has any.
            Transform intro = Make("Intro", level.transform, false).transform;
            var stats = level.AddComponent<LevelStats>();
            stats.objectives = new[] { Make("Objective", level.transform, false) };
            // scenesTime has two entries, as many as level 2 has intro scenes.
            stats.animScene = i == 1 ? new[] { Make("Landing", intro, false), Make("March", intro, false) } : new GameObject[0];
            stats.scenesTime = new[] { 1f, 0.5f };
            stats.missionText = "Level " + (i + 1) + ": hold the line.";
            stats.time = 120 + 30 * i;
        }
        camera.AddComponent<LevelPos>().PosObject = cameraSpots;
        var timer = game.AddComponent<Timer>();
        timer.timeSlider = Make("Time Slider").AddComponent<Slider>();
        game.AddComponent<AudioSource>();
        var gameManager = game.AddComponent<GameManager>();
        gameManager.Levels = levels;
        gameManager.pauseButton = touch.pauseBtn;
        gameManager.missionInstructionBox = Make("Mission Box", null, false);
        gameManager.missionText = Make("Mission Text", gameManager.missionInstructionBox.transform).AddComponent<Text>();
        gameManager.missionText.gameObject.AddComponent<AudioSource>();
        gameManager.HealthSlider = Make("Health Slider").AddComponent<Slider>();
        gameManager.playerHealth = 100;

        var fire = Make("Fire Handler").AddComponent<FireHandler>();
        fire.bullet = playerBullet;
        fire.spawner = Make("Fire Spawner", null, true, new Vector3(-10, 0, -10)).transform;
        fire.spawner.rotation = Quaternion.Euler(0, 90, 0);
        Make("Walker", null, true, new Vector3(10, 0, -10)).AddComponent<NavMeshAgent>().gameObject.AddComponent<WalkToTarget>();
        // The walk target sits 6 units ahead of the walker in z and is the only object tagged
        // target.
        Make("Walk Target", null, true, new Vector3(10, 0, -4)).tag = "target";
    }
}
