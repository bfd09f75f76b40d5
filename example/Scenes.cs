// The host's scenes, built in code in place of the engine's scene files: each holds the objects, names, tags and
// references that the game's scripts look up or are given. Art and sound are blank, named placeholders.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the four scenes the host can load; each method creates its objects from scratch and wires
/// the scripts' fields by hand.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Engine.scenes maps each scene name to the method that builds it, and Program starts the run
    /// with "Menu".
    /// </summary>
    public static void Register()
    {
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["Play"] = Play;
        Engine.scenes["Shop"] = Shop;
        Engine.scenes["Rank"] = Rank;
    }

    static void Menu()
    {
        // Clips runs before anything reads the script, so each AudioClip field of DontDestroy
        // already holds a named blank clip.
        Clips(Obj("DontDestroy").AddComponent<DontDestroy>());
        Obj("Admob").AddComponent<Admob>();
        var analytics = Obj("GoogleAnalytics").AddComponent<GoogleAnalyticsV4>();
        Obj("GameAnalytics").AddComponent<GameAnalytics>().googleAnalytics = analytics;
        var menu = Obj("MainMenu").AddComponent<MainMenu>();
        // All six buttons share the one handler, and only btnSound is handed to the menu as a
        // field; buttons[2] depends on its place in this array.
        var buttons = new[] { "btnPlay", "btnMoreGame", "btnSound", "btnShop", "btnRate", "btnRank" }.Select(n => Button(n, menu.OnMenuClick)).ToArray();
        menu.btnSound = buttons[2];
        Obj("bgMenu").AddComponent<ScallMenu>();
    }

    static void Play()
    {
        var rig = Obj("CameraRig");
        var camera = Obj("Main Camera", rig);
        // Camera.main looks for an active object tagged MainCamera that has a Camera, so without
        // this tag it gives null.
        camera.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0, 0, -10);
        // ScreenToWorldPoint scales by orthographicSize * 2 / Screen.height, so with a half-height
        // of 5 over 1000 pixels, the screen corner (600, 1000) lies (3, 5) from the camera.
        camera.AddComponent<Camera>();
        camera.AddComponent<Animation>();

        var audio = Clips(Obj("AudioGame").AddComponent<AudioGame>());
        // The rocket sound gets its own AudioSource with a clip set by hand, because Clips only
        // fills AudioClip fields.
        audio.AuRocket_No1 = Obj("rocketMusic", audio.gameObject).AddComponent<AudioSource>();
        audio.AuRocket_No1.clip = new AudioClip("rocketMusic");

        var manager = Obj("PlayManager");
        var play = manager.AddComponent<PlayManager>();
        play.mayKhoiDong = Launcher(Obj("MayKhoiDong", null, 0, -3));
        play.nuoc = Obj("Nuoc", rig, 0, -5.5f);
        // The water is a trigger 12 wide and 1 tall, because Box defaults to a trigger.
        Box(play.nuoc, 12, 1);
        play.nuoc.AddComponent<Animation>();

        var bong = play.bongMove = Obj("BongMove", rig, 0, -3);
        var balloon = bong.AddComponent<BongMove>();
        Draw(bong, "bong1");
        // A solid box scaled by localScale: at level 0 (scale 0.6) it covers 0.48 by 0.36.
        Box(bong, 0.8f, 0.6f, false);
        // Gravity scale 0 keeps the balloon from falling at 9.81 per second squared.
        bong.AddComponent<Rigidbody2D>().gravityScale = 0;
        balloon.bongSprite = Art("bong", 3);
        balloon.levelSize = new[] { 0.6f, 0.9f, 1.2f, 1.5f, 1.8f }.Select(s => new Vector3(s, s, 1)).ToArray();
        // The starting scale is read from levelSize, so curBongLevel must index one of these five
        // sizes.
        bong.transform.localScale = balloon.levelSize[balloon.curBongLevel];
        balloon.eatCoinPref = Prefab("eatCoin");
        balloon.eatCoinPref.AddComponent<Coin>();
        balloon.bongnoPre = Prefab("bongNo");
        balloon.tntNoPre = Prefab("tntNo");
        balloon.rocket = Draw(Obj("rocket", bong), "rocket");
        balloon.rocket.gameObject.SetActive(false);
        balloon.typeBong = Art("typeBong", 3);
        balloon.lbCoin = Label("lbCoin", "0");

        play.panelEndGame = Obj("panelEndGame");
        play.lbKQ = Label("lbKQ", "", play.panelEndGame);
        play.lbBest = Label("lbBest", "", play.panelEndGame);
        foreach (var n in new[] { "btnPlayAgain", "btnMenu", "btnRank" }) Button(n, play.OnMenuBtnClick, play.panelEndGame);
        // The three rocket prefabs are made once and shared by all ten heroes.
        var rockets = Enumerable.Range(1, 3).Select(i => Prefab("tenlua" + i)).ToArray();
        play.playerPrefArr = Enumerable.Range(0, 10).Select(i => Hero(i, rockets)).ToArray();
        play.lbDistan = Label("lbDistan");
        play.lbDetail = Label("lbDetail");

        var background = Obj("Background").AddComponent<Background>();
        // Each tile is 8 tall and centred on its position, so the tiles at y 0 and 8 cover -4 to
        // 12 with no gap.
        for (int i = 0; i < 2; i++) Tile(Obj("bg", background.gameObject, 0, i * 8));
        background.bgPart = Tile(Prefab("bg"));
        background.playManager = manager;
        background.mayKDPref = Launcher(Prefab("mayKD", "mayKD"));
        background.mayKDPref.transform.localPosition = new Vector3(0, 2, 0);
        // The launcher template is solid, 2 by 0.5, and sits 2 above its spawn point; its spriteKD
        // child is 1 higher again.
        Box(background.mayKDPref, 2, 0.5f, false);
        // A null tag gives clouds the Untagged tag and no collider.
        background.ttList = Enumerable.Range(1, 5).Select(i => Item("cloud" + i, null, 0)).ToArray();
        background.bongList = Enumerable.Range(1, 2).Select(i => Item("ball" + i, "ball", 0.6f)).ToArray();
        // Only coin1 is the smaller size, 0.5; the other coins are 1.
        background.coinList = Enumerable.Range(1, 5).Select(i => Item("coin" + i, "coin", i == 1 ? 0.5f : 1)).ToArray();
        background.itemList = Enumerable.Range(1, 3).Select(i => Item("ballitem" + i, "item", 0.6f)).ToArray();
        // The obstacle is solid and flattened: 1.2 wide by 0.48 tall.
        background.vatCan = Item("vatCan", "vatcan", 1.2f, false);
        background.tnt = Item("tnt", "tnt", 0.6f);
        background.levelArr = new[] { 300, 1000, 1800, 2500, 3000, 3400, 3700, 3900, 4000, 4050 };
    }

    static void Shop()
    {
        var shop = Obj("ShopManager").AddComponent<ShopManager>();
        shop.lbCoin = Label("lbCoin");
        // Buy makes a parent per group, so Program addresses these buttons as Rocket/btnBuy1,
        // which carries label lbRocket1 reading "1000", and Rocket/btnBuy2, reading "3000".
        shop.btnRocket = Buy("Rocket", shop.OnBuyRocket, 1000, 3000);
        shop.btnCharac = Buy("Charac", shop.OnBuyCharacter, 600, 900, 1200, 1500, 3000);
        shop.freeCoin = Obj("freeCoin");
        Button("btnPucharse", shop.OnBtnPucharse);
        Button("btnMenu", shop.OnBtnMenuClick);
        Obj("list").AddComponent<ScrollButtonScript>();
    }

    static void Rank()
    {
        var rank = Obj("RankManager").AddComponent<RankManager>();
        rank.panelNamePlayer = Obj("panelNamePlayer");
        // While the panel is inactive, btnViewRank is not active in the hierarchy, and
        // UIButton.Click ignores it.
        rank.panelNamePlayer.SetActive(false);
        rank.namePlayer = Obj("namePlayer", rank.panelNamePlayer).AddComponent<UIInput>();
        Button("btnViewRank", rank.OnViewRankClick, rank.panelNamePlayer);
        rank.lbKqua = Label("lbKqua", "this name is taken", rank.panelNamePlayer);
        rank.lbKqua.gameObject.SetActive(false);
        rank.panelWaiting = Label("panelWaiting", "waiting").gameObject;
        rank.panelWaiting.SetActive(false);
        rank.lbRank = Label("lbRank");
        rank.btnRankArr = new[] { "btnToday", "btnWeek", "btnAlltime" }.Select(n => Button(n, rank.OnTypeRankClick)).ToArray();
        // Button set each normalSprite to the bare name; these replace it, so Print shows
        // btnToday1 and the other two ending in 0.
        rank.btnRankArr[0].normalSprite = "btnToday1";
        rank.btnRankArr[1].normalSprite = "btnWeek0";
        rank.btnRankArr[2].normalSprite = "btnAlltime0";
        rank.playerArr = Enumerable.Range(1, 10).Select(i => Label("name" + i)).ToArray();
        rank.scoreArr = Enumerable.Range(1, 10).Select(i => Label("score" + i)).ToArray();
        Button("btnMenu", rank.OnBtnMenuClick);
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent, or world
    /// coordinates when it is null.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static GameObject Prefab(string name, string tag = "Untagged") => new GameObject(name) { isPrefab = true, tag = tag };

    /// <summary>
    /// Names run from 0 to count-1: Art("bong", 3) gives bong0, bong1 and bong2.
    /// </summary>
    static Sprite[] Art(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite(name + i)).ToArray();

    static SpriteRenderer Draw(GameObject g, string sprite)
    {
        var r = g.AddComponent<SpriteRenderer>();
        r.sprite = new Sprite(sprite);
        return r;
    }

    static void Box(GameObject g, float width, float height, bool trigger = true)
    {
        var c = g.AddComponent<Collider2D>();
        c.size = new Vector2(width, height);
        c.isTrigger = trigger;
    }

    /// <summary>Gives each AudioClip field of the script a blank clip named after it.</summary>
    static T Clips<T>(T script)
    {
        // Uses the public fields of the compile-time type T and drops leading underscores, so a
        // field named _x gets a clip named x.
        foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(script, new AudioClip(f.Name.TrimStart('_')));
        return script;
    }

    static UILabel Label(string name, string text = "", GameObject parent = null)
    {
        var label = Obj(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static UIButton Button(string name, Action onClick, GameObject parent = null)
    {
        var b = Obj(name, parent).AddComponent<UIButton>();
        b.normalSprite = name;
        b.onClick = onClick;
        return b;
    }

    static UIButton[] Buy(string group, Action onClick, params int[] prices)
    {
        var parent = Obj(group);
        return prices.Select((price, i) =>
        {
            var b = Button("btnBuy" + (i + 1), onClick, parent);
            Label("lb" + group + (i + 1), price.ToString(), b.gameObject);
            return b;
        }).ToArray();
    }

    /// <summary>A background tile: 8 units tall.</summary>
    static GameObject Tile(GameObject g)
    {
        // Renderer.bounds multiplies this 6 by 8 size by localScale.
        Draw(g, "bg").sprite.size = new Vector2(6, 8);
        return g;
    }

    /// <summary>A launcher: the hero appears on spriteKD, 1 unit above it.</summary>
    static GameObject Launcher(GameObject g)
    {
        g.AddComponent<Animator>();
        var kd = g.AddComponent<MayKD>();
        kd.spriteKD = Draw(Obj("spriteKD", g, 0, 1), "kd");
        kd.spriteArr = Art("kd", 10);
        return g;
    }

    /// <summary>Something the background spawns, removed once it falls 6 units below the camera rig.</summary>
    static GameObject Item(string name, string tag, float size, bool trigger = true)
    {
        // Without a tag, an item has neither a tag of its own nor a collider.
        var g = Prefab(name, tag ?? "Untagged");
        Draw(g, name);
        g.AddComponent<DeleteObject>().yMinPos = -6;
        // A solid item is 0.4 as tall as it is wide, while a trigger is square.
        if (tag != null) Box(g, size, size * (trigger ? 1 : 0.4f), trigger);
        return g;
    }

    static GameObject Hero(int i, GameObject[] rockets)
    {
        var g = Prefab("hero" + i);
        Draw(g, "hero" + i);
        g.AddComponent<Rigidbody2D>();
        Box(g, 0.8f, 0.8f, false);
        var player = g.AddComponent<Player>();
        player.jet = Obj("jet", g);
        // Each hero gets four frames, hero{i}_0 to hero{i}_3, and its own vatcanNo and endRocket
        // templates.
        player.playerArr = Art("hero" + i + "_", 4);
        player.rocket = Obj("rocket", g).transform;
        player.listTenlua = rockets;
        player.vatcanNoPref = Prefab("vatcanNo");
        player.endRocketPre = Prefab("endRocket");
        return g;
    }
}
