// The host's part (not game logic): the three scenes and the prefabs that Unity's editor would hold,
// with only the objects, components, tags, children and field values that the game's scripts use.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // Host.Reset clears builders and prefabs, so Register must follow it. A builder only runs
        // when its scene is loaded.
        Host.Scene("StarScene", StarScene);
        Host.Scene("ChooseLevel", ChooseLevel);
        Host.Scene("GameLevels", GameLevels);
        Prefabs();
    }

    /// <summary>
    /// Without a parent the object stays a top-level one. x sets only the local x; y and z stay 0.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", float x = 0)
    {
        GameObject obj = new GameObject(name) { tag = tag };
        if (parent != null) obj.transform.parent = parent.transform;
        obj.transform.localPosition = new Vector3(x, 0, 0);
        return obj;
    }

    /// <summary>An object of one grid cell, with a circle collider that a missile crossing a neighbour does not touch.</summary>
    static GameObject Cell(string name, string tag, bool trigger, float radius = 0.25f)
    {
        GameObject obj = Obj(name, null, tag);
        Collider2D collider = obj.AddComponent<Collider2D>();
        collider.isTrigger = trigger;
        // The Host physics uses this radius: two colliders touch when their centres are closer
        // than the sum of their radii.
        collider.radius = radius;
        return obj;
    }

    /// <summary>A Canvas with the message window, hidden.</summary>
    static GameObject Canvas()
    {
        GameObject canvas = Obj("Canvas");
        // Canvas, topUi, UI_Window, Title and Text form the path that UIMaid.InsUIWindow follows.
        // The window starts hidden, and InsUIWindow shows it.
        GameObject window = Obj("UI_Window", Obj("topUi", canvas));
        Obj("Title", window).AddComponent<Text>();
        Obj("Text", window).AddComponent<Text>();
        window.SetActive(false);
        return canvas;
    }

    static void StarScene()
    {
        GameObject main = Obj("Main");
        StarSceneScr start = main.AddComponent<StarSceneScr>();
        // 16 matches the sixteen level buttons built in ChooseLevel.
        start.MaxLevelNum = 16;
        start.ConLogo = Obj("Logo");
        main.AddComponent<TONGYONG>();
        main.AddComponent<SceneMaid>();
        GameObject spine = Obj("Spine");
        // The SpinAnimation points at the SkeletonAnimation on the same object.
        spine.AddComponent<SpinAnimation>().Player_xiaoji = spine.AddComponent<SkeletonAnimation>();
    }

    static void ChooseLevel()
    {
        GameObject select = Obj("LevelSelect");
        ChooseLevelScene choose = select.AddComponent<ChooseLevelScene>();
        // This Missile has a Rigidbody2D but no Collider2D, so the Host physics moves it by its
        // velocity yet never gives it a contact.
        choose.Missile = Obj("Missile", null, "Untagged", 1);
        choose.Missile.AddComponent<Rigidbody2D>();
        choose.Text = Obj("Text");
        choose.Text.AddComponent<Text>().text = "关卡未解锁";
        // Buttons are named from one: arrLevel[0] is Level1 and arrLevel[15] is Level16, each with
        // a lock child.
        choose.arrLevel = new GameObject[16];
        for (int i = 0; i < 16; i++)
        {
            choose.arrLevel[i] = Obj("Level" + (i + 1));
            choose.arrLevel[i].AddComponent<Button>();
            Obj("lock", choose.arrLevel[i]);
        }
        select.AddComponent<SceneMaid>();
        // The scene's buttons call TONGYONG from the Canvas: on LevelSelect its LevelChange would
        // answer a locked level's press too.
        GameObject canvas = Canvas();
        canvas.AddComponent<TONGYONG>();
        Obj("Achieve", canvas, "Achieve").AddComponent<Button>();
    }

    static void GameLevels()
    {
        GameObject level = Obj("GameLevel");
        GameLevelScr game = level.AddComponent<GameLevelScr>();
        game.BG = Obj("BG");
        game.BG.AddComponent<SpriteRenderer>();
        GameObject canvas = Canvas();
        game.UIYouWin = Obj("UIYouWin", canvas);
        game.UIPause = Obj("UIPause", canvas);
        level.AddComponent<TONGYONG>();
        level.AddComponent<SceneMaid>();
        // MainCamera is the tag that Unity's Camera.main looks for.
        GameObject camera = Obj("Main Camera", null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<GameCamera>();
    }

    static void Prefabs()
    {
        // Host.Prefab takes each built object out of the scene, so the prefabs made here never get
        // Awake, Update or physics.
        Host.Prefab("Prefabs/Soil", Cell("Soil", "Soil", false));
        Host.Prefab("Prefabs/BOSS", Cell("BOSS", "BOSS", true));

        // With radius 0.1, the missile touches a 0.25 cell when their centres are less than 0.35
        // apart.
        GameObject missile = Cell("Missile", "Missile", false, 0.1f);
        // MissileBomb and the missile itself get no path, so they are reached only through the
        // fields that hold them, not through Resources.Load.
        missile.AddComponent<PreMissile>().MissileBomb = Host.Prefab(null, Obj("MissileBomb"));
        missile.AddComponent<Rigidbody2D>();
        missile.AddComponent<Animator>();
        missile.AddComponent<AudioSource>();
        Host.Prefab(null, missile);

        GameObject player = Cell("Player_xy", "Player", true);
        // When a player is cloned, Missile still refers to this prefab, because Host.Clone only
        // redirects references inside the copied tree.
        player.AddComponent<PrePlayer>().Missile = missile;
        Obj("che_002", player).AddComponent<SkeletonAnimation>();
        Host.Prefab("Prefabs/Player_xy", player);

        GameObject plate = Obj("ConFanTanPine");
        GameObject fanTan = Cell("FanTan", "FanTan", false);
        // The FanTan cell is moved under its plate, and its child FanTanGetPoint sits 0.3 along
        // FanTan's local x.
        fanTan.transform.parent = plate.transform;
        fanTan.AddComponent<PreFanTan>();
        fanTan.AddComponent<SkeletonAnimation>();
        Obj("FanTanGetPoint", fanTan, "Untagged", 0.3f);
        Host.Prefab("Prefabs/ConFanTanPine", plate);

        GameObject star = Cell("star", "Star", true);
        star.AddComponent<PreStar>();
        star.AddComponent<Animator>().enabled = false;
        Host.Prefab("Prefabs/star", star);

        // An in-door finds its exit by the OutDoor tag, which OutDoor1 carries even though it has
        // no collider.
        Host.Prefab("Prefabs/InDoor", Cell("InDoor", "Untagged", true)).AddComponent<PreInDoor>();
        Host.Prefab("Prefabs/OutDoor1", Obj("OutDoor1", null, "OutDoor")).AddComponent<PerOutDoor>();
        Host.Prefab("Prefabs/UI/Missile", Obj("Missile"));
        Host.Prefab("Prefabs/UI/fashe", Obj("fashe"));

        GameObject win = Obj("Win");
        win.AddComponent<TONGYONG>();
        GameObject stars = Obj("Star", win);
        // Star1 to Star3 sit under Win/Star.
        for (int i = 1; i <= 3; i++) Obj("Star" + i, stars);
        Host.Prefab("Prefabs/UI/Win", win);
        Host.Prefab("Prefabs/UI/Lost", Obj("Lost")).AddComponent<TONGYONG>();

        GameObject help = Obj("Help");
        help.AddComponent<HelpYou>();
        help.AddComponent<Image>();
        help.AddComponent<Text>();
        Host.Prefab("Prefabs/UI/Help", help);

        GameObject achievement = Obj("Achievement");
        achievement.AddComponent<TONGYONG>();
        GameObject item = Obj("Item", achievement);
        Obj("Icon", item).AddComponent<Image>();
        Obj("Name", item).AddComponent<Text>();
        Obj("Document", item).AddComponent<Text>();
        Obj("Reached", item);
        // Item stays hidden; UIMaid.AchievementUI copies it and shows one copy per achievement
        // row.
        item.SetActive(false);
        Host.Prefab("Prefabs/UI/Achievement", achievement);

        GameObject audio = Obj("AudioMaid");
        audio.AddComponent<AudioMaid>();
        // With one AudioSource here, AudioMaid.PlayAudioEX works only with index 0.
        audio.AddComponent<AudioSource>();
        Host.Prefab("Prefabs/Maid/AudioMaid", audio);
        Host.Prefab("Spine/che_001", Obj("che_001")).AddComponent<SkeletonAnimation>();
    }
}
