// The host's part of the game: builds "MainScene", the scene that Unity would load, from plain
// objects of the stand-in engine in stubs/, and sets the scripts' fields as the editor would.
// Each object is named as the field that points at it.
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// Positions along the row are counted in reaches. At turns a reach number into an x, and the
/// characters, the gate and the warp all stand on y = Row.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// The row of characters that the intro leaves the player beside, one reach apart.
    /// </summary>
    public const float Row = -0.262f;
    /// <summary>
    /// One reach in world units. At(1) = -0.1 + 0.5 = 0.4, so CrabStand stands at 0.4 and the gate
    /// at At(11) = 5.4.
    /// </summary>
    public const float Spacing = 0.5f;

    public static void Register()
    {
        // Build is only registered here under this name. Program calls Register before
        // Host.LoadScene("MainScene").
        Host.RegisterScene("MainScene", Build);
    }

    /// <summary>
    /// Resources keeps loaded assets by path until the next scene load, so every Exchange call with
    /// one name gives the same asset. For example, the TimDrift exchange set on the character and
    /// the one set on the dialogue handler are one object.
    /// </summary>
    private static void Build()
    {
        // The camera sits at z = -9, below the player's -1 and the 0 of most other objects.
        var camera = Obj("Main Camera", null, 0, 0, -9);
        camera.AddComponent<Camera>();
        camera.AddComponent<PixelPerfectCamera>();
        Obj("EventSystem").AddComponent<EventSystem>();

        var game = Obj("GameManager").AddComponent<GameManager>();
        // The music plays from GameManager's own object, and Program reads this AudioSource for
        // the Music line of the screen.
        game.AudioSource = game.gameObject.AddComponent<AudioSource>();
        // Clips are made by name rather than loaded, and that name is what Program prints while
        // the clip plays.
        game.OwTheme = new AudioClip("OwTheme");
        game.BattleTheme = new AudioClip("BattleTheme");
        game.BossTheme = new AudioClip("BossTheme");

        // The player starts below the row: the intro walks it up, then places it at the row.
        var player = Obj("Player", null, -0.232f, Row - 0.74f, -1);
        var body = player.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        // A solid 0.1 by 0.1 box, lifted 0.1, so at the start it covers y from Row - 0.69 to Row -
        // 0.59.
        Box(player, 0.1f, 0.1f, 0.1f, false);
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/player");
        player.AddComponent<PlayerMovement>().Speed = 1;
        game.character = player;

        // The canvas gets no component of its own; it is only the parent of the UI objects below.
        var canvas = Obj("Canvas").transform;

        // The intro, which runs while the start menu shows.
        var intro = Obj("InitialCutscene").AddComponent<InitialCutscene>();
        // Four objects are called Fader: this one, the Pope's, the start menu's and GameManager's.
        // Each script gets its own image.
        intro.Fader = Add<Image>("Fader", canvas);
        intro.Text = Text("Text", canvas);
        intro.WhoThatDialogue = Exchange("WhoThat");
        intro.StartDialogue = Exchange("Start");
        intro.NumberTwoDialogue = Exchange("NumberTwo");
        intro.TimDrift = Character("TimDrift", 0.3f, 0.3f, Exchange("TimDrift"));
        // NumberTwo gets no exchange, and Character passes the null on to its DialogueScript.
        intro.NumberTwo = Character("NumberTwo", -0.3f, 0.3f, null);
        // x = -0.1 is At(0), one reach left of CrabStand.
        intro.TimDriftTargetPos = Obj("TimDriftTargetPos", null, -0.1f, Row).transform;

        // The overworld, in one row to the right of the player.
        Character("CrabStand", At(1), Row, Exchange("CrabStand"));
        Character("PastaRasta", At(2), Row, Exchange("PastaRasta"));
        // Bible1 to Bible8 fill reaches 3 to 10, that is x = 1.4 to 4.9, which leaves reach 11 for
        // the gate.
        for (int i = 1; i <= 8; i++)
        {
            Character("Bible" + i, At(2 + i), Row, Exchange("Bible" + i));
        }
        // The gate starts with the NotEnough exchange. The switcher holds that same asset and the
        // TimDriftBattle exchange.
        var gate = Character("TimDriftGate", At(11), Row, Exchange("NotEnough"));
        var switcher = gate.AddComponent<timDriftSwitchDialogues>();
        switcher.notEnough = Exchange("NotEnough");
        switcher.Enough = Exchange("TimDriftBattle");
        // A trigger at x = 5.75, 0.35 right of the gate, one unit tall across the row.
        var undrifter = Obj("Undrifter", null, At(11) + 0.35f, Row);
        Box(undrifter, 0.1f, 1, 0, true);
        // Undrifter points at the gate character, not at intro.TimDrift.
        undrifter.AddComponent<Undrifter>().TimDrift = gate;
        // Reached on the last step of a walk of two reaches from the gate.
        var warp = Obj("Warp", null, At(13) - 0.042f, Row);
        // x = At(13) - 0.042 = 6.358, so the trigger, 0.1 wide, covers 6.308 to 6.408.
        Box(warp, 0.1f, 1, 0, true);
        // The warp target is x = 19.868, 0.132 left of the Pope at 20.
        warp.AddComponent<Warp>().TargetPos = Obj("TargetPos", null, 20 - 0.132f, Row).transform;

        var pope = Obj("Pope", null, 20, Row);
        // The Pope has the same box as a Character, but it gets PopeInteraction instead of a
        // DialogueScript.
        Box(pope, 0.1f, 0.3f, 0.1f, false);
        pope.AddComponent<AudioSource>();
        var popeInteraction = pope.AddComponent<PopeInteraction>();
        popeInteraction.BeforeBattle = Exchange("PopeBefore");
        popeInteraction.AfterBattle = Exchange("PopeAfter");
        // The earth object waits hidden, 2 above the Pope. Its renderer starts empty, and the two
        // crack sprites are kept on PopeInteraction.
        popeInteraction.EarthAnimation = Obj("EarthAnimation", null, 20, 2);
        popeInteraction.EarthAnimation.AddComponent<SpriteRenderer>();
        popeInteraction.EarthAnimation.SetActive(false);
        popeInteraction.EarthCrack1 = Resources.Load<Sprite>("Sprites/earth_crack1");
        popeInteraction.EarthCrack2 = Resources.Load<Sprite>("Sprites/earth_crack2");
        popeInteraction.Fader = Add<Image>("Fader", canvas);
        popeInteraction.Fader.gameObject.SetActive(false);
        popeInteraction.EndText = Text("EndText", canvas);
        popeInteraction.EndText.gameObject.SetActive(false);

        // A strip along the row: half a reach up leaves it before an encounter can come.
        var grass = Obj("TallGrass", null, -5.5f, Row);
        // Centred at x = -5.5, the 10-wide box spans -10.5 to -0.5. Being 1 tall, it spans Row -
        // 0.5 to Row + 0.5.
        Box(grass, 10, 1, 0, true);
        grass.AddComponent<TallGrass>().EncounterSet = Resources.Load<EncounterSet>("EncounterSets/TallGrass");

        // The screens; all but the start menu start hidden.
        var start = Obj("StartMenuUI", canvas);
        // The start menu is made with Obj, not Screen, so it is the one screen that starts active.
        // Its fader and text hang under it and hide with it.
        var startUI = start.AddComponent<StartUI>();
        // The object name is what the click command takes, as in "click startButton". The third
        // argument is only the shown label.
        startUI.startButton = Button("startButton", start.transform, "Start");
        startUI.endButton = Button("endButton", start.transform, "Quit");
        startUI.FlakingoAudio = start.AddComponent<AudioSource>();
        startUI.Fader = Add<Image>("Fader", start.transform);
        startUI.Text = Text("Text", start.transform);
        game.StartMenuUI = start;

        var pause = Screen("PauseScreen", canvas);
        var pauseUI = pause.AddComponent<PauseUI>();
        // Click compares names case by case, so teamButton here and the battle's TeamButton are
        // told apart.
        pauseUI.resumeButton = Button("resumeButton", pause.transform, "Resume");
        pauseUI.teamButton = Button("teamButton", pause.transform, "Team");
        pauseUI.bibleButton = Button("bibleButton", pause.transform, "Bible");
        pauseUI.menuButton = Button("menuButton", pause.transform, "Menu");
        game.PauseScreen = pause;

        // These are two separate screens built alike by TeamScreen, whose names and fields differ
        // only in the capital M.
        game.memberScreen = TeamScreen("memberScreen", canvas);
        game.MemberScreen = TeamScreen("MemberScreen", canvas);

        var bible = Screen("bibleScreen", canvas);
        var bibleUI = bible.AddComponent<BibleUI>();
        // The description and paragraph texts hang under blend, so hiding blend hides both.
        bibleUI.blend = Obj("blend", bible.transform);
        bibleUI.description = Text("description", bibleUI.blend.transform);
        bibleUI.paragraph = Text("paragraph", bibleUI.blend.transform);
        // Nine verse buttons and nine verse assets are set through Set because the fields are
        // numbered. The buttons get no label.
        for (int i = 1; i <= 9; i++)
        {
            Set(bibleUI, "verseButton" + i, Button("verseButton" + i, bible.transform));
            Set(bibleUI, "verse" + i, Resources.Load<BibleVerses>("Verses/" + i));
        }
        bibleUI.backButton = Button("backButton", bible.transform, "Back");
        game.bibleScreen = bible;

        var dialogue = Screen("DialogueUI", canvas);
        dialogue.AddComponent<AudioSource>();
        var handler = dialogue.AddComponent<DialogueHandler>();
        handler.NameBox = Text("NameBox", dialogue.transform);
        handler.TextBox = Text("TextBox", dialogue.transform);
        // This is the same GameObject as intro.TimDrift, not a copy.
        handler.timDrift = intro.TimDrift;
        handler.timDriftExchange = Exchange("TimDrift");
        handler.timDriftAlt = Exchange("TimDriftAlt");
        handler.crabStandExchange = Exchange("CrabStand");
        handler.timDriftBattleExchange = Exchange("TimDriftBattle");
        handler.popeBattleExchange = Exchange("PopeBefore");
        handler.receiveVerse = Exchange("ReceiveVerse");
        handler.pastaRasta = Exchange("PastaRasta");
        // exbible1 to exbible8 get the same assets as the eight Bible characters, since loads are
        // shared by path.
        for (int i = 1; i <= 8; i++)
        {
            Set(handler, "exbible" + i, Exchange("Bible" + i));
        }
        game.DialogueUI = dialogue;
        game.DialogueHandler = handler;

        // Transition and GameManager's Fader are hidden screens with only an Animator or an Image.
        game.Transition = Screen("Transition", canvas).AddComponent<Animator>();
        game.Fader = Screen("Fader", canvas).AddComponent<Image>();

        // The battle, apart from the overworld; GameManager hides it on its first frame.
        var battle = Obj("BattleScene", null, 100, 100);
        battle.AddComponent<AudioSource>();
        var manager = battle.AddComponent<BattleManager>();
        // Fighters are placed in BattleScene's local space, at x = -1 and x = 1. Only the enemy's
        // box is taller, 1.5 against 1.
        manager.AllyObject = Fighter("AllyObject", battle.transform, -1, 1);
        manager.AllyObject.AddComponent<Ally>();
        manager.EnemyObject = Fighter("EnemyObject", battle.transform, 1, 1.5f);
        // HatPosition is a child 0.5 above the enemy, so it moves with the enemy object.
        manager.EnemyObject.AddComponent<Enemy>().HatPosition = Obj("HatPosition", manager.EnemyObject.transform, 0, 0.5f).transform;
        // The thrower stands at the ally's x. Its child _rotateTransform, 0.3 to its right, gives
        // the position and rotation at which BattleManager spawns each bullet.
        manager.Thrower = Obj("Thrower", battle.transform, -1, 0).AddComponent<Thrower>();
        manager.Thrower._rotateTransform = Obj("_rotateTransform", manager.Thrower.transform, 0.3f, 0).transform;
        manager.BattleText = Text("BattleText", battle.transform);
        manager.AllyStats = Text("AllyStats", battle.transform);
        manager.EnemyStats = Text("EnemyStats", battle.transform);
        // Four slots. BattleManager hides those past the ally's phrase count and writes their
        // labels itself, so they start empty.
        manager.PhraseButtons = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            // Names count from 1, PhraseButton1 to PhraseButton4, while the array counts from 0.
            manager.PhraseButtons[i] = Button("PhraseButton" + (i + 1), battle.transform);
        }
        manager.HatButton = Button("HatButton", battle.transform, "Throw hat");
        manager.TeamButton = Button("TeamButton", battle.transform, "Team");
        game.BattleScene = battle;
        game.BattleManager = manager;

        // Prefabs sit under an inactive holder, so that only their copies run.
        var prefabs = Obj("Prefabs");
        // The holder is switched off before its children are made, so each prefab is inactive in
        // the hierarchy from the start.
        prefabs.SetActive(false);
        var bullet = Obj("Bullet", prefabs.transform);
        Projectile(bullet, 0.1f, 0.1f);
        bullet.AddComponent<Bullet>();
        manager.BulletPrefab = bullet;
        var hat = Obj("FixedHat", prefabs.transform);
        // The hat has a kinematic body but no collider.
        hat.AddComponent<Rigidbody2D>().isKinematic = true;
        hat.AddComponent<SpriteRenderer>();
        hat.AddComponent<FixedHat>();
        manager.FixedHatPrefab = hat;
        var wave = Obj("SoundWave", prefabs.transform);
        // The wave's trigger is 0.2 wide and 0.5 tall. BattleManager spawns it at the enemy's
        // position on each enemy turn.
        Projectile(wave, 0.2f, 0.5f);
        wave.AddComponent<EnemySoundWave>();
        manager.SoundWavePrefab = wave;
    }

    /// <summary>
    /// At(0) = -0.1 and At(11) = -0.1 + 11 × 0.5 = 5.4.
    /// </summary>
    private static float At(int reach)
    {
        return -0.1f + reach * Spacing;
    }

    private static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // The parent is set before the position, so the given coordinates are local to it. Set the
        // other way round, Unity would keep the world position on parenting and change the local
        // one.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    private static T Add<T>(string name, Transform parent) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    private static GameObject Screen(string name, Transform canvas)
    {
        var go = Obj(name, canvas);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// offsetY lifts the box's centre above the object's position. A trigger box reports overlaps
    /// instead of blocking.
    /// </summary>
    private static void Box(GameObject go, float width, float height, float offsetY, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0, offsetY);
        box.isTrigger = trigger;
    }

    /// <summary>
    /// A character that talks when the player faces it from one reach away.
    /// </summary>
    private static GameObject Character(string name, float x, float y, DialogueExchange exchange)
    {
        var go = Obj(name, null, x, y);
        // The box is 0.3 tall and lifted 0.1, so for a character on the row it spans Row - 0.05 to
        // Row + 0.25.
        Box(go, 0.1f, 0.3f, 0.1f, false);
        go.AddComponent<DialogueScript>().exchange = exchange;
        return go;
    }

    private static GameObject Fighter(string name, Transform battle, float x, float height)
    {
        // y is always 0, so only x and the box height differ between the fighters.
        var go = Obj(name, battle, x, 0);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        Box(go, 0.5f, height, 0, false);
        return go;
    }

    private static void Projectile(GameObject go, float width, float height)
    {
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        Box(go, width, height, 0, true);
    }

    private static TextMeshProUGUI Text(string name, Transform parent)
    {
        return Add<TextMeshProUGUI>(name, parent);
    }

    /// <summary>
    /// Every button gets a child text called Label, which is empty by default. Program prints this
    /// label beside the button and does not list it as a text of its own.
    /// </summary>
    private static Button Button(string name, Transform parent, string label = "")
    {
        var button = Add<Button>(name, parent);
        Text("Label", button.transform).text = label;
        return button;
    }

    private static GameObject TeamScreen(string name, Transform canvas)
    {
        var screen = Screen(name, canvas);
        var ui = screen.AddComponent<TeamUI>();
        for (int i = 1; i <= 6; i++)
        {
            // Slots are named button1 to button6 under each team screen, and Set fills the
            // matching numbered fields of TeamUI.
            var slot = Button("button" + i, screen.transform);
            slot.gameObject.AddComponent<TeamUIButton>();
            Set(ui, "button" + i, slot);
        }
        ui.backButton = Button("backButton", screen.transform, "Back");
        ui.hpDisplay = Text("hpDisplay", screen.transform);
        ui.atkDisplay = Text("atkDisplay", screen.transform);
        ui.defDisplay = Text("defDisplay", screen.transform);
        // spritePreview is made with a RectTransform rather than through Obj, so only its parent
        // is set.
        var preview = new GameObject("spritePreview", typeof(RectTransform));
        preview.transform.parent = screen.transform;
        ui.spritePreview = preview.AddComponent<Image>();
        Text("FollowerCount", screen.transform).gameObject.AddComponent<FollowerCount>();
        return screen;
    }

    private static DialogueExchange Exchange(string name)
    {
        // This reads Dialogues/<name>.json, and a missing file gives null.
        return Resources.Load<DialogueExchange>("Dialogues/" + name);
    }

    /// <summary>
    /// Sets a numbered field by its name, as the editor does.
    /// </summary>
    private static void Set(object script, string field, object value)
    {
        // GetField(string) finds only public fields. A missing name makes it return null, so
        // SetValue throws NullReferenceException, and a value of the wrong type throws
        // ArgumentException.
        script.GetType().GetField(field).SetValue(script, value);
    }
}
