// The host's part: the two scenes of the game, built in code as their scene files would hold them.
// Sprites, clips and animations are blank placeholders.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each method builds one scene; Host.LoadScene clears the previous objects, runs the builder, then
/// wakes the active root objects it made.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The keys must match the names passed to Host.LoadScene and Application.LoadLevel:
        // Program starts with State and ItemLevel.ClickLevel loads GameScene.
        Host.Scenes["State"] = State;
        Host.Scenes["GameScene"] = GameScene;
    }

    /// <summary>
    /// The default tag Untagged keeps an object out of Program's tag counts; passing active false
    /// gives an inactive object that serves as a prefab.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged", bool active = true)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        // Set after parenting, so x and y are world coordinates, not offsets from the parent.
        go.transform.position = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    static RectTransform Rect(string name, Transform parent, float x, float y, float width, float height)
    {
        // The RectTransform type passed to the constructor makes the object's transform a
        // RectTransform, which the cast needs.
        var rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rect.SetParent(parent);
        rect.sizeDelta = new Vector2(width, height);
        rect.anchoredPosition = new Vector2(x, y);
        return rect;
    }

    /// <summary>
    /// Offset moves the box from the object's centre: the block's 0.24 square box sits 0.06 right
    /// of and 0.06 below it.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float width, float height, float x = 0, float y = 0)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(x, y);
        return box;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, Action<Button> click)
    {
        var go = Obj(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        // The lambda reads button at click time, after it is assigned, and hands the clicked
        // button to the handler.
        button.onClick.AddListener(() => click(button));
        return button;
    }

    static GameObject Panel(string name, Transform parent, params Button[] buttons)
    {
        var panel = Obj(name, parent);
        // The title is the panel name upper-cased, so Pause shows PAUSE.
        Label("Title", panel.transform, name.ToUpper());
        // Buttons are moved under the panel, so showing or hiding the panel shows or hides them
        // with it.
        foreach (var b in buttons) b.transform.SetParent(panel.transform);
        return panel;
    }

    /// <summary>
    /// Placeholder sprites carry nothing but a name.
    /// </summary>
    static Sprite Blank(string name) => new Sprite { name = name };

    static void State()
    {
        var canvas = Rect("Canvas", null, 0, 0, 800, 480);
        canvas.gameObject.AddComponent<Canvas>();
        var setting = Obj("SettingLevel", canvas).AddComponent<SettingLevel>();
        var page = Obj("Page1", Obj("Pages", setting.transform).transform).transform;
        // One level item per Map*.json file in Resources/Maps beside the program; a missing folder
        // throws and an empty one gives no items.
        var maps = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Maps"), "Map*.json").Length;
        for (int i = 1; i <= maps; i++)
        {
            var item = Obj("Item" + i, page);
            var level = item.AddComponent<ItemLevel>();
            level.TxtLevel = Label("Text", item.transform);
            // Clicking an item runs ClickLevel, which saves its Level and switches to GameScene.
            item.AddComponent<Button>().onClick.AddListener(level.ClickLevel);
        }
    }

    static void GameScene()
    {
        var camera = Obj("Main Camera").AddComponent<Camera>();
        var sound = Obj("SoundController").AddComponent<SoundController>();
        // Eleven clips, Sound0 to Sound10, so PlayerSoundEffect indexes 0 to 10 are valid,
        // including 1 for firing, 4 for gifts and the two set below.
        sound.Clips = Enumerable.Range(0, 11).Select(i => new AudioClip { name = "Sound" + i }).ToList();
        sound.AudioEffect = sound.gameObject.AddComponent<AudioSource>();
        sound.AudioStartGame = sound.gameObject.AddComponent<AudioSource>();
        sound.AudioStartGame.clip = new AudioClip { name = "StartGame" };
        sound.SoundHienItem = 5;
        sound.ClickSound = 10;

        var manager = Obj("ManagerController").AddComponent<ManagerController>();
        manager.GameMap = Obj("GameMap").transform;
        // Block sprites Block1 to Block56 sit at indexes 0 to 55; gift sprites Gift0 to Gift6
        // match the Gift types 0 to 6 that SetType indexes.
        manager.ImgsBlock = Enumerable.Range(1, 56).Select(i => Blank("Block" + i)).ToList();
        manager.ImgsGift = Enumerable.Range(0, 7).Select(i => Blank("Gift" + i)).ToList();
        manager.SoundOn = Blank("SoundOn");
        manager.SoundOff = Blank("SoundOff");
        manager.JoystickOn = Blank("JoystickOn");
        manager.JoystickOff = Blank("JoystickOff");

        // Prefabs: inactive objects that are only copied.
        var block = Obj("Block", active: false);
        block.AddComponent<Block>();
        block.AddComponent<SpriteRenderer>();
        Box(block, 0.24f, 0.24f, 0.06f, -0.06f);
        manager.BlockPrefab = block;

        var bullet = Obj("Bullet", active: false);
        var shot = bullet.AddComponent<Bullet>();
        bullet.AddComponent<Rigidbody2D>();
        Box(bullet, 0.06f, 0.06f);
        // The child carries a wider, thinner box 0.04 above the bullet's centre, and its
        // BulletCollider points back to the bullet.
        shot.Child = Obj("Child", bullet.transform);
        shot.Child.AddComponent<BulletCollider>().Bullet = shot;
        Box(shot.Child, 0.22f, 0.08f, 0, 0.04f);
        manager.BulletPrefab = bullet;

        manager.ScorePrefab = Obj("Score", active: false);
        manager.ScorePrefab.AddComponent<ScoreView>();
        manager.ScorePrefab.AddComponent<Text>();
        manager.InitTankPrefab = Obj("InitTank", active: false);
        manager.BuzzEffect = Obj("BuzzEffect", active: false);
        manager.BuzzEffect.AddComponent<BuzzAnimation>();
        manager.BuzzEffect2 = Obj("BuzzEffect2", active: false);
        manager.BuzzEffect2.AddComponent<BuzzAnimation>();

        // Four enemy prefabs named Enemy1 to Enemy4, the names EnemyManager looks up, scoring 100,
        // 200, 300 and 400 (100 times index plus one).
        var enemies = new[] { typeof(Enemy1), typeof(Enemy2), typeof(Enemy3), typeof(Enemy4) }.Select((type, i) =>
        {
            var go = Obj("Enemy" + (i + 1), tag: "Enemy", active: false);
            var enemy = (Enemy)go.AddComponent(type);
            enemy.EnemyName = go.name;
            enemy.EScore = 100 * (i + 1);
            go.AddComponent<Animator>();
            go.AddComponent<Rigidbody2D>();
            Box(go, 0.22f, 0.22f);
            // A sensor child 0.24 above the tank's centre, one cell of CellSize, with its own 0.2
            // box.
            var sensor = Obj("Front", go.transform, 0, 0.24f);
            sensor.AddComponent<EnemyCollition>();
            Box(sensor, 0.2f, 0.2f);
            return go;
        }).ToList();

        var gift = Obj("Gift", tag: "Gift", active: false);
        gift.AddComponent<Gift>();
        gift.AddComponent<SpriteRenderer>();
        Box(gift, 0.24f, 0.24f);
        manager.GiftPrefab = gift;
        manager.GameOverAni = Obj("GameOverAni", active: false);

        Obj("Door1", null, 0, -1.7f);
        Obj("Door2", null, 0, 1.7f);
        // The castle is tagged Castle and stands at the bottom centre, at y -3.24.
        var castle = Obj("Castle", null, -0.12f, -3.24f, "Castle");
        castle.AddComponent<SpriteRenderer>();
        castle.AddComponent<Castle>().ImgDie = Blank("CastleDie");
        Box(castle, 0.24f, 0.24f);
        // Four borders 0.24 thick: left and right at x ±3.48, top and bottom at y ±3.48, so the
        // inner edges lie at ±3.36 and the field is 6.72 wide.
        foreach (var (x, y, w, h) in new[] { (-3.48f, 0f, 0.24f, 7.2f), (3.48f, 0f, 0.24f, 7.2f), (0f, 3.48f, 7.2f, 0.24f), (0f, -3.48f, 7.2f, 0.24f) })
            Box(Obj("Border", null, x, y, "Border"), w, h);

        var player = Obj("Player", tag: "Player").AddComponent<Player>();
        // CellSize 0.24 matches the block and border width used above.
        player.CellSize = 0.24f;
        player.gameObject.AddComponent<Rigidbody2D>();
        Box(player.gameObject, 0.22f, 0.22f);
        // Fire copies this child's rotation onto each bullet.
        player._ani = Obj("_ani", player.transform).AddComponent<Animator>();
        manager.Player1 = player;

        var enemyManager = Obj("EnemyManager").AddComponent<EnemyManager>();
        enemyManager.EnemyPrefabs = enemies;
        // Three spawn points along the top row, left, middle and right, used in turn by
        // EnemyManager.
        enemyManager.SpawnPoints = new[] { new Vector2(-3.24f, 3.24f), new Vector2(-0.12f, 3.24f), new Vector2(3.24f, 3.24f) }.ToList();

        var dpad = Obj("DPad").AddComponent<DPadControl>();
        dpad.Directs = new[] { "Up", "Down", "Left", "Right" }.Select(d => Obj("DPad" + d, dpad.transform, active: false)).ToList();
        dpad.Current = dpad.Directs[0];

        var canvas = Rect("Canvas", null, 0, 0, 800, 480);
        canvas.gameObject.AddComponent<Canvas>().worldCamera = camera;
        manager.TxtScore = Label("TxtScore", canvas);
        manager.TxtHighScore = Label("TxtHighScore", canvas);
        manager.LifeView = Label("LifeView", canvas);
        manager.StateView = Label("StateView", canvas);
        manager.TxtLevel = Label("TxtLevel", Obj("Banner", canvas).transform);
        manager.ImgJoystick = Obj("ImgJoystick", canvas);
        manager.ImgJoystick.AddComponent<Image>();

        var area = Rect("JoytickArea", canvas, 200, 150, 400, 300);
        var joytick = area.gameObject.AddComponent<JoytickControl>();
        joytick.Joytick = Rect("Joytick", area, 150, 150, 150, 150);
        joytick.Thumb = Rect("Thumb", area, 150, 150, 60, 60);
        // OnEndMove listeners run in the order added: player.StopMove first, then manager.EndMove.
        joytick.OnStartMove.AddListener(manager.StartMove);
        joytick.OnMove.AddListener(player.OnJoytickMove);
        joytick.OnEndMove.AddListener(player.StopMove);
        joytick.OnEndMove.AddListener(manager.EndMove);
        player.Joytick = joytick;
        // The joystick area, like the fire button below, starts inactive; the manager holds both
        // to show later.
        area.gameObject.SetActive(false);
        manager.ButtonJoytickObj = area.gameObject;

        var fire = Obj("ButtonFire", canvas);
        Obj("Animation", fire.transform).AddComponent<Image>();
        // The player fires on pointer down, one shot per press.
        fire.AddComponent<ButtonControl>().OnPointerDownEvent.AddListener(player.Fire);
        fire.SetActive(false);
        manager.ButtonFireObj = fire;

        var popup = manager.GamePopup = Obj("GamePopup", canvas).AddComponent<GamePopup>();
        Btn("ButtonPause", canvas, manager.ButtonPauseClick);
        var buttonSound = Btn("ButtonSound", canvas, manager.ButtonSoundClick);
        manager.ButtonSound = buttonSound.gameObject;
        // menu and replay build a fresh button on each call, since one object sits under only one
        // panel; several objects therefore share the names ButtonMenu and ButtonReplay, and a
        // click by name reaches whichever active one GameObject.Find returns.
        Func<Button> menu = () => Btn("ButtonMenu", canvas, manager.ButtonMenuClick);
        Func<Button> replay = () => Btn("ButtonReplay", canvas, b => manager.Reset());
        // buttonSound, made under the canvas, is moved into the Pause panel here.
        popup.Pause = Panel("Pause", popup.transform, Btn("ButtonResume", canvas, b => popup.HidePoupup()), buttonSound,
            Btn("ButtonJoytick", canvas, manager.ButtonJoytickClick), menu());
        popup.Gameover = Panel("Gameover", popup.transform, replay(), menu(), Btn("ButtonQuit", canvas, b => manager.Quit()));
        popup.Win = Panel("Win", popup.transform, replay(), menu());
    }
}
