/*
 * Creates the objects of each scene through small helpers that all go through Node, which names,
 * tags and parents a new object. Body, Obstacle, Gem and Boost then add a collider, a sound and a
 * script on top of that. SceneManager.LoadScene calls BuildMenu or BuildGame while the engine is
 * marked as loading, so no script wakes while its fields are still being wired. Afterwards every
 * active root object and its active children get Awake and OnEnable, and Start is queued. Objects
 * made with Hidden stay asleep until something activates them.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Builds MenuScene and GameScene, which Unity would load from scene files: every object that the
/// scripts find by name or bind through a public field, with blank placeholder art.
/// </summary>
public static class Scenes
{
    static GameObject Node(string name, GameObject parent, string tag = "Untagged")
    {
        GameObject node = new GameObject(name);
        node.tag = tag;
        if (parent != null) node.transform.parent = parent.transform;
        return node;
    }

    /// <summary>
    /// Switching the object off here keeps it and all its children out of FindObjectsOfType,
    /// GameObject.Find and the frame loop, and LoadScene's wake-up pass skips it; the panels, the
    /// loader and the player's head start this way.
    /// </summary>
    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject node = Node(name, parent);
        node.SetActive(false);
        return node;
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
    {
        TextMeshProUGUI label = Node(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static Image Bar(string name, GameObject parent)
    {
        Image bar = Node(name, parent).AddComponent<Image>();
        // Every bar starts at width 100, so the printed screen shows, for example, DashBar=100
        // until a script resizes it.
        bar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 100);
        return bar;
    }

    /// <summary>
    /// An object that the player meets: a trigger or a solid collider, and a sound.
    /// </summary>
    static GameObject Body(string name, GameObject parent, bool trigger, float z)
    {
        // Each body's tag equals its name, so a Gem is tagged Gem. The position is set after
        // parenting, so it is a world position, (0, 1, z).
        GameObject body = Node(name, parent, name);
        body.AddComponent<Collider>().isTrigger = trigger;
        body.AddComponent<AudioSource>();
        body.transform.position = new Vector3(0, 1, z);
        return body;
    }

    static GameObject Obstacle(string tag, GameObject parent, GameObject effect, float z)
    {
        // Only ObstacleDestroy gets a trigger collider, so touching it sends OnTriggerEnter to
        // both sides. A plain Obstacle is solid, so the touch command gives it OnCollisionEnter
        // and then OnCollisionStay.
        GameObject obstacle = Body(tag, parent, tag == "ObstacleDestroy", z);
        obstacle.AddComponent<ObstacleController>().destroyEffect = effect;
        return obstacle;
    }

    static GameObject Gem(GameObject parent, float z)
    {
        GameObject gem = Body("Gem", parent, true, z);
        gem.AddComponent<CollectibleController>();
        return gem;
    }

    static GameObject Boost(string tag, GameObject parent, float z)
    {
        GameObject boost = Body(tag, parent, true, z);
        // SpeedUp and Heart both get a speed of 50; they differ only by name and tag.
        boost.AddComponent<PowerUp>().speed = 50f;
        return boost;
    }

    public static void BuildMenu()
    {
        GameObject canvas = Node("Canvas", null);
        GameManager game = Node("GameManager", null).AddComponent<GameManager>();
        // All three arrays are filled in one loop, so entry i of each carries the same number, for
        // example Sprite3, Material3 and SelectButton3.
        game.playerSprites = new Sprite[9];
        game.playerMaterials = new Material[9];
        game.selectButtons = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            game.playerSprites[i] = new Sprite { name = "Sprite" + i };
            game.playerMaterials[i] = new Material { name = "Material" + i };
            game.selectButtons[i] = Node("SelectButton" + i, canvas);
            game.selectButtons[i].AddComponent<Image>();
            // Each select button carries an Image and a child text that starts empty.
            Text("SelectText" + i, game.selectButtons[i]);
        }
        game.activePlayerImage = Node("ActivePlayer", canvas).AddComponent<Image>();
        game.player = Node("MenuPlayer", null).AddComponent<SkinnedMeshRenderer>();
        game.activePlayerNameText = Text("PlayerName", canvas);
        game.userIdText = Text("UserId", canvas);
        game.signInButton = Node("SignInButton", canvas);
        Text("SignInText", game.signInButton, "SIGN IN");
        game.loader = Hidden("Loader", canvas);
        game.gemsText = Text("Gems", canvas);
        game.candyBongsText = Text("CandyBongs", canvas);
        game.dashText = Text("Dash", canvas);
        game.musicStatusText = Text("MusicStatus", canvas, "MUSIC ON");
        game.buyPanel = Hidden("BuyPanel", canvas);
        game.successPanel = Hidden("SuccessPanel", canvas);
        game.successPanel.AddComponent<DisableObject>();
        game.storePanel = Hidden("StorePanel", canvas);
        // The ad status text is a child of the hidden store panel, so it prints only while that
        // panel is active.
        game.adStatusText = Text("AdStatus", game.storePanel, "Get 200 Gems by watching an ad");
        game.tipsPanel = Hidden("TipsPanel", canvas);
        game.errorPanel = Hidden("ErrorPanel", canvas);
        // The error message text sits inside the error panel and is handed to its
        // MessageController, so it prints only while the panel is shown.
        game.errorPanel.AddComponent<MessageController>().msgText = Text("ErrorMessage", game.errorPanel);

        GameObject musicObject = Node("MusicManager", null);
        // The AudioSource goes on the same object as MusicManager and is added before it.
        musicObject.AddComponent<AudioSource>();
        MusicManager music = musicObject.AddComponent<MusicManager>();
        music.selectClip = new AudioClip();
        music.errorClip = new AudioClip();
        music.successClip = new AudioClip();
        Node("AdsManager", null).AddComponent<AdsManager>();
    }

    public static void BuildGame()
    {
        // Prefabs sit under an inactive object, so they never run; their clones do.
        GameObject prefabs = Hidden("Prefabs", null);
        // The destroy effect and the nine dash effects exist only as prefab objects; they are
        // passed to scripts by reference.
        GameObject effect = Node("DestroyEffect", prefabs);
        GameObject[] dashEffects = new GameObject[9];
        Material[] blinkMaterials = new Material[9];
        for (int i = 0; i < 9; i++)
        {
            dashEffects[i] = Node("DashEffect" + i, prefabs);
            blinkMaterials[i] = new Material { name = "Blink" + i };
        }
        // Segment is the prefab for later stretches of level. It holds a LevelSpawner trigger at z
        // 100, ground, and spawners placed at z 60 for obstacles and z 30 for collectibles. The
        // prefabs those spawners use sit directly under Prefabs, not inside the segment.
        GameObject segment = Node("Segment", prefabs);
        Body("LevelSpawner", segment, true, 100);
        Body("Ground", segment, false, 0);
        ObstacleSpawner obstacleSpawner = Node("ObstacleSpawner", segment).AddComponent<ObstacleSpawner>();
        obstacleSpawner.obstacles = new[] { Obstacle("ObstacleDestroy", prefabs, effect, 0), Obstacle("Obstacle", prefabs, effect, 0) };
        obstacleSpawner.yPosition = 1;
        obstacleSpawner.transform.position = new Vector3(0, 0, 60);
        CollectibleSpawner collectibleSpawner = Node("CollectibleSpawner", segment).AddComponent<CollectibleSpawner>();
        collectibleSpawner.collectables = new[] { Gem(prefabs, 0), Boost("SpeedUp", prefabs, 0), Boost("Heart", prefabs, 0) };
        collectibleSpawner.transform.position = new Vector3(0, 1, 30);
        Node("GrassSpawner", segment).AddComponent<GrassSpawner>().grass = new[] { Node("Grass", prefabs) };

        GameObject canvas = Node("Canvas", null);
        GameObject player = Node("Player", null, "Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        PlayerController controller = player.AddComponent<PlayerController>();
        // The collider is added after the script and handed to it as bodyCollider. Example.Touch
        // reads the same collider through GetComponent, which returns the first Collider on the
        // object.
        controller.bodyCollider = player.AddComponent<Collider>();
        // Head starts hidden, so GetComponentInChildren skips it and Find cannot reach it by name
        // until something activates it.
        controller.head = Hidden("Head", player);
        Node("Body", player).AddComponent<SkinnedMeshRenderer>();
        controller.dashEffectSpawner = Node("DashEffectSpawner", player);
        controller.dashEffects = dashEffects;
        controller.blinkMaterials = blinkMaterials;
        controller.jumpSound = new AudioClip();
        controller.dashSound = new AudioClip();
        controller.dashBar = Bar("DashBar", canvas);
        controller.dashText = Text("DashCount", canvas);

        HealthManager health = Node("HealthManager", null).AddComponent<HealthManager>();
        health.healthBar = Bar("HealthBar", canvas);
        health.player = controller;
        LevelManager level = Node("LevelManager", null).AddComponent<LevelManager>();
        level.platformLevels = new[] { segment };
        level.timer = Text("Timer", canvas);
        level.gemsText = Text("GemCount", canvas);
        GameController game = Node("GameController", null).AddComponent<GameController>();
        game.pausePanel = Hidden("PausePanel", canvas);
        game.gameOverPanel = Hidden("GameOverPanel", canvas);
        // The run summary texts are children of the game-over panel, so they print only once that
        // panel is shown.
        game.gemsText = Text("RunGems", game.gameOverPanel);
        game.timerText = Text("RunScore", game.gameOverPanel);

        // The first stretch is laid out by hand rather than spawned: a Gem at z 20,
        // ObstacleDestroy at 40, Obstacle at 60, SpeedUp at 80, Heart at 90 and a LevelSpawner
        // trigger at 100. They share names with the prefabs, but Find only returns active objects,
        // so it finds these.
        GameObject firstSegment = Node("Level", null);
        Body("LevelSpawner", firstSegment, true, 100);
        Body("Ground", firstSegment, false, 0);
        Gem(firstSegment, 20);
        Obstacle("ObstacleDestroy", firstSegment, effect, 40);
        Obstacle("Obstacle", firstSegment, effect, 60);
        Boost("SpeedUp", firstSegment, 80);
        Boost("Heart", firstSegment, 90);
        // Body first places it at (0, 1, 0); this assignment moves it down to y -20.
        Body("LowerGround", null, false, 0).transform.position = new Vector3(0, -20, 0);
        // Destroyer is a root-level trigger with its own script, outside the Level object like
        // LowerGround.
        Body("Destroyer", null, true, 0).AddComponent<Destroyer>();
    }
}
