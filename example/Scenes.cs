// The host's part that Unity's scene files would do: builds each scene's objects with the fields,
// names and tags the scripts expect. Templates (prefabs) sit under an inactive "Prefabs" object,
// so that only their copies play.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Engine.Load while the loading flag is set, so AddComponent wakes
/// nothing and SetActive enables nothing. The fields set after each Add are therefore in place
/// before any Awake, which Load runs only once the whole scene exists.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Splash is a single root object carrying the splash script, with nothing to wire.
        Engine.Scenes["Splash"] = () => Make("Splash", null, typeof(splash));
        Engine.Scenes["Loader"] = Loader;
        Engine.Scenes["Game"] = Game;
        Engine.Scenes["Games"] = Games;
        // Menu and Result build nothing: loading either one destroys every root object not kept by
        // DontDestroyOnLoad and adds none.
        Engine.Scenes["Menu"] = Engine.Scenes["Result"] = () => { };
    }

    /// <summary>
    /// The GameObject constructor gives the object a RectTransform instead of a Transform when one
    /// is listed. A null parent leaves the object at the root, where Load destroys it on the next
    /// scene change unless it is kept.
    /// </summary>
    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        var g = new GameObject(name, components);
        g.transform.SetParent(parent?.transform);
        return g;
    }

    /// <summary>
    /// T goes last in the list, so its RequireComponent partners and the other listed types are
    /// added before it. The result is the first component on the object that is a T.
    /// </summary>
    static T Add<T>(string name, GameObject parent, params Type[] components) where T : Component =>
        Make(name, parent, components.Append(typeof(T)).ToArray()).GetComponent<T>();

    // A UI object showing a sprite of the given name.
    static GameObject Ui(string name, GameObject parent, string sprite, bool active = true)
    {
        // The Sprite carries only a name, which is what Host's screen command prints. With active
        // false the object is only flagged inactive during loading, so Load's wake skips it and it
        // stays asleep until something activates it.
        GameObject g = Make(name, parent, typeof(RectTransform), typeof(Image));
        g.GetComponent<Image>().sprite = new Sprite { name = sprite };
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Names run from prefix0 to prefix(count-1): Sprites("health", 6) gives health0 through
    /// health5, so the Health bar's starting sprite, health5, is the last entry.
    /// </summary>
    static Sprite[] Sprites(string prefix, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = prefix + i }).ToArray();

    static void Loader()
    {
        forObjc o = Add<forObjc>("forObjc", null);
        o.load = Make("load", null, typeof(script_for_leaderboard), typeof(scriptFB), typeof(forAbout), typeof(PushNotificationsWindows));
        o.video = Make("video", null, typeof(forVideo));
        o.market = Make("market", null, typeof(Purchaser));
    }

    static void Game()
    {
        Make("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        // Inactive, so every template under it is inactive in the hierarchy. None of them wakes,
        // runs Start or Update, takes part in Physics or is returned by GameObject.Find. A copy
        // made by Instantiate sits at the root with the template's own active flag, which is true,
        // so the copies do play.
        GameObject prefabs = Make("Prefabs", null);
        prefabs.SetActive(false);
        GameObject explosion = Make("Explosion", prefabs, typeof(Explosion));
        GameObject piu = Make("LevelUp", prefabs, typeof(Explosion));
        GameObject music = Make("Music", prefabs, typeof(AudioSource));
        // Components are copied member by member, so each copy of the shot starts with this 0.3
        // box and a downward velocity of 20, away from the gun toward the lanes below.
        GameObject shot = Make("Shot", prefabs, typeof(BoxCollider2D), typeof(Rigidbody2D));
        shot.tag = "Bullet";
        shot.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        shot.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -20);

        // The Earth sits at the top, where Restart puts it back; enemies fly up two lanes, one onto
        // the Earth and through the gun's line of fire, one past them into the bounds trigger above.
        Heart heart = Add<Heart>("Earth", null, typeof(BoxCollider2D));
        GameObject earth = heart.gameObject;
        earth.transform.position = new Vector3(0, 6.27f, 0);
        // With size 2 the Earth's box spans x -1 to 1 and y 5.27 to 7.27, because Physics treats
        // the position as the box's centre.
        earth.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
        BoxCollider2D bounds = Add<BoxCollider2D>("Bounds", null);
        bounds.isTrigger = true;
        // The trigger spans x -20 to 20 and y 12.27 to 14.27, wholly above the Earth.
        bounds.size = new Vector2(40, 2);
        bounds.transform.position = new Vector3(0, 13.27f, 0);

        // The spawner is built as a template with its lanes as children. When it is copied below,
        // Clone remaps references that point into the copied tree, so the copy's spawnPoint
        // entries point at its own lanes. Its enemy entries lie outside that tree, so they keep
        // pointing at the templates under Prefabs.
        GameObject manager = Make("EnemyManager", prefabs, typeof(spawn));
        manager.tag = "Enemy";
        spawn spawner = manager.GetComponent<spawn>();
        spawner.spawnTime = 1.5f;
        spawner.enemy = new[] { "Enemy", "Bonus" }.Select(name =>
        {
            MoveMonster m = Add<MoveMonster>(name, prefabs, typeof(BoxCollider2D));
            m.explosion = explosion;
            m.piu = piu;
            m.notB = name == "Bonus";
            m.Health = earth;
            return m.gameObject;
        }).ToArray();
        spawner.spawnPoint = new[] { 0f, 3f }.Select(x =>
        {
            // A lane at x 0 is named Lane and one at x 3 is named SideLane. Both start at y -8.73,
            // below the gun and the Earth, turned 90 degrees about z.
            Transform t = Make(x == 0 ? "Lane" : "SideLane", manager).transform;
            t.position = new Vector3(x, -8.73f, 0);
            t.rotation = Quaternion.Euler(0, 0, 90);
            return t;
        }).ToArray();
        // Clone names the copy EnemyManager(Clone). Renaming it back lets
        // GameObject.Find("EnemyManager") return it, since the inactive template is skipped, and
        // it keeps the template's "Enemy" tag. Its wake waits because the scene is loading, and
        // Load wakes it with the rest.
        UnityEngine.Object.Instantiate(manager).name = "EnemyManager";

        Fire gun = Add<Fire>("Gun", null, typeof(AudioSource));
        // At y 4.77 the gun lies just below the Earth's box and above the lanes.
        gun.transform.position = new Vector3(0, 4.77f, 0);
        gun.shoot = shot;
        gun.bah = new AudioClip { name = "shot" };
        GameObject live = Make("Live", null, typeof(Live));

        GameObject hud = Make("HUD(player)", null, typeof(RectTransform));
        Add<ScoreManager>("Score", hud, typeof(RectTransform), typeof(Text)).first = true;
        Add<ScoreManager>("Best", hud, typeof(RectTransform), typeof(Text)).second = true;
        Add<ScoreManager>("ScoreUnderBest", hud, typeof(RectTransform), typeof(Text)).three = true;
        // HeartUI is the object's own Image, so changing its sprite changes what screen prints.
        // Health starts on health5, and Level and Rank start on index 0 of their eleven sprites.
        HUD2 health = Ui("Health", hud, "health5").AddComponent<HUD2>();
        health.HeartUI = health.GetComponent<Image>();
        health.HeartSpr = Sprites("health", 6);
        HUD2 level = Ui("Level", hud, "level0").AddComponent<HUD2>();
        level.HeartUI = level.GetComponent<Image>();
        level.HeartSpr = Sprites("level", 11);
        level.LeftBar = true;
        HUD rank = Ui("Rank", hud, "rank0").AddComponent<HUD>();
        rank.HeartUI = rank.GetComponent<Image>();
        rank.HeartSpr = Sprites("rank", 11);
        rank.player = true;
        Add<Exit>("Exit", null).music = music;

        // The game-over window (scaled to zero until the game is over) and the panels it opens.
        GameObject window = Ui("Window", null, "gameover");
        // A zero scale hides the window and its Continue button from Host's screen command, which
        // treats a zero x or y scale on an object or any ancestor as hidden. The objects stay
        // active and their scripts keep running.
        window.transform.localScale = new Vector3(0, 0, 0);
        GameObject sound = Make("GameOverSound", null, typeof(AudioSource));
        sound.GetComponent<AudioSource>().enabled = false;
        GameObject boomEarth = Ui("BoomEarth", null, "boomearth", false);
        // Five matches the Health bar's starting sprite, health5.
        heart.curHealth = 5;
        heart.earth = earth;
        heart.w = window;
        heart.boom = Make("BoomTarget", null).transform;
        heart.boom.position = new Vector3(0, 9.27f, 0);
        heart.BoomEarth = boomEarth;
        heart.live = live;
        heart.gameover = sound;
        heart.Continuebtn = Add<Button>("Continue", window, typeof(RectTransform), typeof(Image));
        heart.btncl1 = new Color(1, 1, 1);
        heart.btncl2 = new Color(0.5f, 0.5f, 0.5f);
        heart.bah = new AudioClip { name = "hit" };

        GameObject store = Ui("Store", null, "store");
        // A y scale of zero hides the store, and the leaderboard below it, without deactivating
        // them, so the scripts placed under them still wake and run.
        store.transform.localScale = new Vector3(1, 0, 1);
        GameObject board = Ui("Leaderboard", null, "leaderboard");
        board.transform.localScale = new Vector3(1, 0, 1);
        // The three tab panels start inactive, so none of them wakes until it is activated.
        GameObject world = Ui("World", board, "world", false), local = Ui("Local", board, "local", false), friend = Ui("Friends", board, "friends", false);
        GameObject share = Ui("ShareScore", null, "share", false);
        Text shareScore = Add<Text>("ShareScoreText", share, typeof(RectTransform)), shareBest = Add<Text>("ShareBestText", share, typeof(RectTransform));
        GameObject about = Ui("About", null, "about", false);
        // Every Restart gets the same references. The four below differ only in the object they
        // sit on and in the back or BackLiader flag set on two of them.
        Restart Wire(Restart r)
        {
            r.EnemyManager = manager;
            r.earth = earth;
            r.Button = window;
            r.boom = boomEarth;
            r.store = store;
            r.Music = music;
            r.GameOver = sound;
            r.world = world;
            r.local = local;
            r.friend = friend;
            r.liaderBoard = board;
            r.About = about;
            r.panelShare = share;
            r.txtScore = shareScore;
            r.txtBest = shareBest;
            return r;
        }
        Wire(window.AddComponent<Restart>());
        Wire(board.AddComponent<Restart>());
        Wire(Add<Restart>("StoreBack", store, typeof(RectTransform))).back = true;
        Wire(Add<Restart>("LeaderboardBack", board, typeof(RectTransform))).BackLiader = true;

        Immortality shop = Add<Immortality>("Shop", store, typeof(RectTransform));
        shop.live = live;
        shop.earth = earth;
        // The loop fills indices 0 to 4, so Immortality's btn and disbtn arrays must already hold
        // at least five entries when this runs.
        for (int i = 0; i < 5; i++)
        {
            shop.btn[i] = Ui("Buy" + (i + 1), shop.gameObject, "buy" + (i + 1)).AddComponent<Button>();
            shop.disbtn[i] = Ui("Bought" + (i + 1), shop.gameObject, "bought" + (i + 1)).AddComponent<Button>();
        }

        forRate rate = Add<forRate>("Rate", null);
        // The cast holds because Ui always lists a RectTransform, which the GameObject constructor
        // then uses as the object's transform.
        rate.RatePanel = (RectTransform)Ui("RatePanel", null, "rate", false).transform;
        rate.baner = Add<RawImage>("FullBanner", null, typeof(RectTransform));
        rate.baner.gameObject.SetActive(false);
        rate.close = Ui("CloseBanner", null, "close", false);
        rate.close1 = Ui("CloseBanner2", null, "close", false);
        rate.go = window;

        About carousel = about.AddComponent<About>();
        (carousel.panel, carousel.panelicon, carousel.element, carousel.elementicon) = Carousel(about);
        carousel.Panelbaner = carousel.panel;
        carousel.Panelicon = carousel.panelicon;
        carousel.download = Ui("Download", about, "download").AddComponent<Button>();
        Ui("Up", null, "up").AddComponent<up>();
    }

    // The other-games screen, opened as from the menu.
    static void Games()
    {
        // The static is set while building, and Load wakes the scene only after this builder
        // returns, so Awake and later calls already see it.
        Aboutnew.scene = "m";
        Aboutnew a = Add<Aboutnew>("Games", null, typeof(RectTransform));
        (a.panel, a.panelicon, a.element, a.elementicon) = Carousel(a.gameObject);
        a.Panelbaner = a.panel;
        a.Panelicon = a.panelicon;
    }

    // A banner strip and an icon strip, each with the template its entries are copied from.
    static (RectTransform, RectTransform, RectTransform, RectTransform) Carousel(GameObject parent)
    {
        // Each template is an active child of its strip, so unlike the Prefabs templates it wakes,
        // and shows, along with the carousel.
        GameObject banners = Make("Banners", parent, typeof(RectTransform)), icons = Make("Icons", parent, typeof(RectTransform));
        return ((RectTransform)banners.transform, (RectTransform)icons.transform,
            (RectTransform)Make("Banner", banners, typeof(RectTransform), typeof(RawImage)).transform,
            (RectTransform)Make("Icon", icons, typeof(RectTransform), typeof(RawImage)).transform);
    }
}
