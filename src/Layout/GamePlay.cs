// Gameplay layout, part 1: the GamePlay scene (camera and its HUD, the UIGamePlay object, the player), the
// backgrounds and platforms (BG/0..5, Platform/0..5) and the pause, win and lose boards (UIGamePlay/...).
using PathologicalGames;
using Spine;
using Spine.Unity;
using UnityEngine;

public static partial class Layout
{
    /// <summary>
    /// Registers the gameplay scene and its prefabs, and builds the GamePlay scene in code.
    /// RegisterGamePlay registers effects and enemies first, then sets the 2D collision matrix,
    /// then registers the scene builder and the background, platform and board prefabs as closures
    /// built on demand. BuildGamePlay creates the camera with a HUD child, the UIGamePlay object
    /// with its controller, and the player, then assigns the HUD controls, bars and texts to the
    /// UIGamePlayController and PlayerController fields. The helpers Light, AttackButton and
    /// SkillButton build pieces for those fields. OnUILayer runs once a tree is complete, so every
    /// child added before it is moved to the UI layer.
    /// </summary>
    static void RegisterGamePlay()
    {
        RegisterEffects();
        RegisterEnemies();
        // the layer matrix: bodies pass through each other; drops meet only the ground and the player's pickup box
        int player = LayerMask.NameToLayer("Player"), enemy = LayerMask.NameToLayer("Enemy");
        int item = LayerMask.NameToLayer("Item"), pickup = LayerMask.NameToLayer("Pickup");
        // Player and enemy bodies pass through each other, and enemies pass through each other.
        // Items ignore players, enemies and other items, so a coin or gem lands only on the
        // ground.
        Physics2D.IgnoreLayerCollision(player, enemy);
        Physics2D.IgnoreLayerCollision(enemy, enemy);
        Physics2D.IgnoreLayerCollision(item, player);
        Physics2D.IgnoreLayerCollision(item, enemy);
        Physics2D.IgnoreLayerCollision(item, item);
        for (int i = 0; i < 32; i++)
        {
            // The pickup layer ignores every layer except Item, including itself, so the player's
            // pickup trigger only ever meets drops. The loop runs to 32 because Unity has 32
            // layers.
            if (i != item) Physics2D.IgnoreLayerCollision(pickup, i);
            Physics2D.IgnoreLayerCollision(UILayer, i);   // the controls and boards are not in the game world
        }
        Scene("GamePlay", BuildGamePlay);
        for (int i = 0; i < 6; i++)
        {
            // The copy is needed because all the lambdas share the for loop's i. Without it, every
            // BG and Platform closure would read i after the loop ends, which is 6.
            int id = i;
            Prefab("BG/" + id, () =>
            {
                GameObject bg = Node("BG" + id);
                // The sprite name follows the index, for example id 3 gives object "BG3" showing
                // sprite "bg3".
                Sprite("Sky", bg.transform, "bg" + id);
                return bg;
            });
            // Ground uses the same name for the object and the sprite, for example "Platform3".
            Prefab("Platform/" + id, () => Ground("Platform" + id));
        }
        Prefab("UIGamePlay/systemPause", PauseBoard);
        Prefab("UIGamePlay/SystemWin", () => EndBoard(true));
        Prefab("UIGamePlay/SystemLose", () => EndBoard(false));
    }

    /// <summary>
    /// NameToLayer is looked up again on each read, not cached.
    /// </summary>
    static int UILayer { get { return LayerMask.NameToLayer("UI"); } }

    /// <summary>Puts an object and its children on the UI layer, but for the attack and gun buttons' own layers.</summary>
    static void OnUILayer(Transform t)
    {
        // Only the object that holds BtnAttackController keeps its own layer (BtnAtk or BtnGun
        // from AttackButton). Its children, such as gun 6's power bar, still go to the UI layer
        // because the recursion continues below it.
        if (t.GetComponent<BtnAttackController>() == null) t.gameObject.layer = UILayer;
        for (int i = 0; i < t.childCount; i++) OnUILayer(t.GetChild(i));
    }

    /// <summary>The ground: one wide solid box, x -17..23, top at y -2.55 (the shadow line). The bodies stand with their
    /// pivot at y -2.05, their boxes reaching 0.5 below it.</summary>
    static GameObject Ground(string name)
    {
        GameObject go = Sprite(name, null, name).gameObject;
        go.tag = "Platform";
        go.layer = LayerMask.NameToLayer("Platform");
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        // The box spans 40 units. With its centre at x 3 it runs from 3-20 = -17 to 3+20 = 23.
        box.size = new Vector2(40f, 1f);
        // The box is 1 unit tall and centred at y -3.05, so its top is at -3.05+0.5 = -2.55, the
        // same height as the player's shadow.
        box.offset = new Vector2(3f, -3.05f);
        return go;
    }

    static void BuildGamePlay()
    {
        GameObject cameraObject = Node("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -10);
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographicSize = 3.6f;
        CameraFollow follow = cameraObject.AddComponent<CameraFollow>();
        Transform hud = Node("HUD", cameraObject.transform).transform;   // the controls ride with the camera
        // The HUD's local z of 10 cancels the camera's z of -10, which puts the controls at world
        // z 0.
        hud.localPosition = new Vector3(0, 0, 10);

        GameObject ui = Node("UIGamePlay");
        ui.tag = "UIGamePlay";
        ui.AddComponent<SpawnPool>();
        AudioSource music = ui.AddComponent<AudioSource>();
        music.loop = true;
        UIGamePlayController game = ui.AddComponent<UIGamePlayController>();

        GameObject player = Node("Player", null, 0, -2.05f);
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        Rigidbody2D body = player.AddComponent<Rigidbody2D>();
        body.gravityScale = 2;
        BoxCollider2D box = player.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.6f, 1.6f);
        // With the pivot at y -2.05, the box centre is at -1.75 and its bottom is at -1.75-0.8 =
        // -2.55. That puts the player exactly on the ground's top.
        box.offset = new Vector2(0, 0.3f);
        GameObject pick = Node("Pickup", player.transform);   // picks up coins, gems and buff items on contact
        pick.layer = LayerMask.NameToLayer("Pickup");
        BoxCollider2D pickBox = pick.AddComponent<BoxCollider2D>();
        // The pickup box copies the body box. It is a trigger, so it detects drops without pushing
        // them.
        pickBox.size = box.size;
        pickBox.offset = box.offset;
        pickBox.isTrigger = true;
        PlayerController hero = player.AddComponent<PlayerController>();
        follow.Player = player;

        game.Player = player;
        game.pointMid = Node("PointMid", hud).transform;
        game.pointInstanceBG = Node("PointBG", ui.transform).transform;
        game.pointInstancePlatform = Node("PointPlatform", ui.transform).transform;
        game.textMeshStage = Text("TextStage", hud, "", 0, 3.2f);
        game.textMeshWave = Text("TextWave", hud, "", -0.8f, 2.8f);
        game.textMeshMaxWave = Text("TextMaxWave", hud, "", 0.8f, 2.8f);
        game.clipExp = Clipped("ExpBar", hud, new Rect(0, -1, 1, 1), -4f, 2.8f);
        game.btnPause = Button("BtnPause", hud, ui, "OnclickPause", 5.9f, 3.2f).gameObject;
        game.AudioGamePlay = music;
        game.AudioClipClip = new AudioClip[3];
        // Each clip is one second of silent mono audio: 44100 samples at 44100 Hz.
        for (int i = 0; i < 3; i++) game.AudioClipClip[i] = AudioClip.Create("GamePlay" + i, 44100, 1, 44100, false);

        // joystick: holding an arrow runs that way, letting go stops
        GameObject joystick = Node("Joystick", hud, -4.6f, -2.6f);
        game.systemJoytick = joystick;
        // Each tuple is the button's name, the player method its press calls, and its x offset.
        // Both arrows send OnStopPlayer to the player on release, and neither has a click handler.
        foreach (var (arrow, down, x) in new[] { ("BtnLeft", "MoveLeft", -0.8f), ("BtnRight", "MoveRight", 0.8f) })
        {
            tk2dUIItem item = Button(arrow, joystick.transform, player, null, x, 0f);
            item.SendMessageOnDownMethodName = down;
            item.SendMessageOnReleaseMethodName = "OnStopPlayer";
        }
        // These three highlights start hidden, and the player shows them. The thumb light sits
        // between the two arrows.
        hero.lightleft = Light("LightLeft", joystick.transform, -0.8f);
        hero.lightright = Light("LightRight", joystick.transform, 0.8f);
        hero.lightThumb = Light("LightThumb", joystick.transform, 0);

        // attack and gun answer EasyTouch's touch-down (BtnAttackController); releasing the gun ends gun 6's charge
        hero.btnAtk = AttackButton("BtnAttack", hud, hero, 0, 5.2f, -2.6f);
        hero.btnGun = AttackButton("BtnGun", hud, hero, 1, 3.9f, -2.8f);
        // The gun button gets a tk2dUIItem on top of its BtnAttackController. That tk2dUIItem only
        // handles release and sends Gun6 to the player. AttackButton has already added the
        // collider it needs.
        tk2dUIItem gunItem = hero.btnGun.gameObject.AddComponent<tk2dUIItem>();
        gunItem.sendMessageTarget = player;
        gunItem.SendMessageOnReleaseMethodName = "Gun6";
        // This bar is a child of the gun button, so OnUILayer puts it on UI while the button keeps
        // its BtnGun layer.
        hero.clipPowerGun6 = Clipped("PowerGun6", hero.btnGun, new Rect(-1, 0, 1, 1), 0, 0.7f);
        Button("BtnJump", hud, player, "OnclickJump", 5.6f, -1.3f);
        hero.allSkill = new GameObject[3];
        // The three skill buttons climb along a diagonal: i=0 at (2.5, -2.9), i=1 at (3.0, -1.95),
        // i=2 at (3.5, -1.0). Their handlers are OnclickSkill1 to OnclickSkill3.
        for (int i = 0; i < 3; i++) hero.allSkill[i] = SkillButton(i, hud, player, 2.5f + 0.5f * i, -2.9f + 0.95f * i);
        // The HP count is a child of the BtnHp button, 0.4 below it, so it moves and hides with
        // the button.
        hero.textmeshHP = Text("TextHP", Button("BtnHp", hud, player, "OnclickBuffHealth", -5.6f, 0.6f).transform, "", 0, -0.4f);

        hero.clipHealth = Clipped("HealthBar", hud, new Rect(0, 0, 1, 1), -4f, 3.2f);
        hero.textMeshlevelPlayer = Text("TextLevel", hud, "", -5.9f, 3.2f);
        hero.systemBullet = Node("SystemBullet", hud, 3.9f, -1.9f);
        hero.textMeshBullet = Text("TextBullet", hero.systemBullet.transform);
        hero.bulletGunAll = new GameObject[16];
        // The 16 rounds form a row stepping 0.1 apart, from x -0.75 for Bullet0 to x 0.75 for
        // Bullet15.
        for (int i = 0; i < 16; i++)
            hero.bulletGunAll[i] = Sprite("Bullet" + i, hero.systemBullet.transform, "bullet", -0.75f + 0.1f * i, 0.3f).gameObject;
        hero.systemBullet.SetActive(false);   // shown while the gun is out
        GameObject combo = Node("Combo", hud, 4.8f, 1.6f);
        hero.combo = combo.AddComponent<ComBoController>();
        hero.combo.textMeshNumberCombo = Text("TextCombo", combo.transform);
        combo.SetActive(false);

        // This must run after every HUD control exists. Inactive children such as SystemBullet and
        // Combo are still counted by childCount, so they are moved to the UI layer too.
        OnUILayer(hud);
        hero.rigi = body;
        hero.CMR = follow;
        hero._UIGamePlay = game;
        // The shadow has no parent, so it stays in the world at ground height instead of moving
        // with the player's body.
        hero.Shadow = Sprite("Shadow", null, "shadow", 0, -2.55f).transform;
        hero.effAtk = Light("EffAtk", player.transform, 0);
        hero.effDef = Light("EffDef", player.transform, 0);
        hero.bullet1 = Load(Own + "Bullet1");
        hero.bullet2 = Load(Own + "Bullet2");
        hero.laze = Load(Own + "Laze");
        hero.skill2Double = Load(Own + "Skill2Double");
        hero.skill3Xoay = Load(Own + "Skill3Xoay");
        hero.skill3Cloud = Load(Own + "Skill3Cloud");
        hero.bulletRMlv1 = Load(Own + "BulletRM1");
        hero.bulletRMlv2 = Load(Own + "BulletRM2");
        hero.bulletRMlv3 = Load(Own + "BulletRM3");
        hero.effRockMan = Load(Own + "EffRockMan");
        hero.tmC = Load(Own + "TextCoin");
        hero.tmG = Load(Own + "TextGem");
        hero.blood = Load(Own + "Blood");
        hero.bloodForce = Load(Own + "BloodForce");
    }

    /// <summary>A sprite that starts hidden (arrow lights, buff glows).</summary>
    static GameObject Light(string name, Transform parent, float x)
    {
        GameObject go = Sprite(name, parent, name, x).gameObject;
        go.SetActive(false);
        return go;
    }

    /// <summary>A button on its own layer (BtnAtk or BtnGun, for gun 6's pointer check) that EasyTouch reaches.</summary>
    static Transform AttackButton(string name, Transform parent, PlayerController hero, int type, float x, float y)
    {
        GameObject go = Sprite(name, parent, name, x, y).gameObject;
        // Type 0 gives the BtnAtk layer and any other type gives BtnGun. The 3D BoxCollider
        // matches the one Button adds.
        go.layer = LayerMask.NameToLayer(type == 0 ? "BtnAtk" : "BtnGun");
        go.AddComponent<BoxCollider>();
        BtnAttackController button = go.AddComponent<BtnAttackController>();
        button.Player = hero;
        button.typeOFBtn = type;
        return go.transform;
    }

    /// <summary>A skill button: its icon and cooldown overlay (IconSkillController turns its BoxCollider off while
    /// cooling down).</summary>
    static GameObject SkillButton(int skill, Transform parent, GameObject player, float x, float y)
    {
        // The names come from the zero-based skill index, for example skill 0 gives BtnSkill1 with
        // handler OnclickSkill1.
        tk2dUIItem item = Button("BtnSkill" + (skill + 1), parent, player, "OnclickSkill" + (skill + 1), x, y);
        IconSkillController icon = item.gameObject.AddComponent<IconSkillController>();
        icon.idSkill = skill;
        icon.clipSkill = Clipped("Cooldown", item.transform, new Rect(0, 0, 1, 1));
        icon.textmeshNumber = Text("TextCooldown", icon.clipSkill.transform);
        // The overlay starts hidden. Its cooldown number is a child of the overlay, so it hides
        // with it.
        icon.clipSkill.gameObject.SetActive(false);
        return item.gameObject;
    }

    static GameObject PauseBoard()
    {
        GameObject go = Node("systemPause");
        SystemPause pause = go.AddComponent<SystemPause>();
        Transform board = Sprite("Board", go.transform, "board").transform;
        pause.board = board.gameObject;
        // Every pause button sends its click to the SystemPause object itself.
        Button("BtnContinue", board, go, "OnclickContinue", 0f, 1f);
        Button("BtnReplay", board, go, "OnclickReplay", 0f, 0f);
        Button("BtnMenu", board, go, "OnclickMenu", 0f, -1f);
        // The OffSound and OffMusic markers are children of their buttons and are stored on
        // SystemPause as OFFSound and OFFMusic.
        pause.OFFSound = Sprite("OffSound", Button("BtnSound", board, go, "OnclickSound", -1f, -2f).transform).gameObject;
        pause.OFFMusic = Sprite("OffMusic", Button("BtnMusic", board, go, "OnclickMusic", 1f, -2f).transform).gameObject;
        // The board is a root prefab and not under the HUD, so it needs its own pass to the UI
        // layer.
        OnUILayer(go.transform);
        return go;
    }

    /// <summary>The win or lose board: stage, rewards, drops, kills, its buttons, and the hero's cheer.</summary>
    static GameObject EndBoard(bool win)
    {
        GameObject go = Node(win ? "SystemWin" : "SystemLose");
        Transform board = Sprite("Board", go.transform, "board").transform;
        tk2dTextMesh stage = Text("TextStage", board, "", 0, 2f);
        tk2dTextMesh coin = Text("TextCoin", board, "", -0.5f, 1f);
        tk2dTextMesh coinDrop = Text("TextCoinDrop", board, "", 0.8f, 1f);
        tk2dTextMesh gem = Text("TextGem", board, "", -0.5f, 0.3f);
        tk2dTextMesh gemDrop = Text("TextGemDrop", board, "", 0.8f, 0.3f);
        tk2dTextMesh kill = Text("TextKill", board, "", 0, -0.4f);
        // Both boards share the replay and home buttons. Only the win board adds BtnNext, further
        // down.
        GameObject replay = Button("BtnReplay", board, go, "OnclickReplay", 0f, -1.6f).gameObject;
        Button("BtnHome", board, go, "OnclickHome", -1.8f, -1.6f);
        GameObject hero = Node("Hero", board, -3f, -1f);
        // The hero skeleton has only two animations: win or lose, and idle. It is started on win
        // or lose.
        SkeletonDataAsset data = new SkeletonDataAsset().AddAnimation(win ? "win" : "lose", 1f).AddAnimation("idle", 1f);
        hero.AddComponent<CompleteWinLose>().skeleton = Skeleton(hero, data, win ? "win" : "lose", false);
        if (win)
        {
            SystemWinController controller = go.AddComponent<SystemWinController>();
            controller.textMeshStage = stage;
            controller.textMeshCoin = coin;
            controller.textMeshCoinDrop = coinDrop;
            controller.textMeshGem = gem;
            controller.textMeshGemDrop = gemDrop;
            controller.textMeshKill = kill;
            controller.btnReplay = replay;
            controller.btnNext = Button("BtnNext", board, go, "OnclickNext", 1.8f, -1.6f).gameObject;
        }
        else
        {
            SystemLoseController controller = go.AddComponent<SystemLoseController>();
            controller.textMeshStage = stage;
            controller.textMeshCoin = coin;
            controller.textMeshCoinDrop = coinDrop;
            controller.textMeshGem = gem;
            controller.textMeshGemdrop = gemDrop;
            controller.textMeshKill = kill;
            controller.btnReplay = replay;
        }
        // This runs last, so BtnNext, added only on the win branch, is also moved to the UI layer.
        OnUILayer(go.transform);
        return go;
    }
}
