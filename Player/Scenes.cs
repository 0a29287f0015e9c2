// Stand-in for the game's two Unity scenes: built in code, with blank placeholder art (plain
// materials, blank textures and sprites named for what they stand for, blank audio clips).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes in code so that the Player can register them by index. Obj, Mat,
/// Quad and the other helpers make objects with blank, named placeholder art. Engine.MakeAsset
/// turns templates such as effects, items and gifts into prefabs that stay out of the scene until
/// copied. Loading gives scene 0 a camera with the load screen. Game fills scene 1 and hands nearly
/// every part to the CALTETIA_manager on the camera. Some builders depend on earlier ones:
/// BuildSnapshot places its view on the tally panel made by BuildMenus, and the one guess counter
/// is shared by the three counting challenges.
/// </summary>
public static class Scenes
{
    static GameObject Obj(string name, Vector3 pos, Transform parent = null, float scale = 1f)
    {
        GameObject g = new GameObject(name);
        // The parent is set before the local position, so pos is read in the parent's space;
        // without a parent it is a world position.
        if (parent != null) g.transform.parent = parent;
        g.transform.localPosition = pos;
        g.transform.localScale = Vector3.one * scale;
        return g;
    }

    static Material Mat(string name, Color? color = null)
    {
        Material m = new Material(name);
        // Each material gets a blank texture with its own name, which Game.Describe leaves out of
        // look output.
        m.mainTexture = Tex(name);
        if (color.HasValue) m.color = color.Value;
        return m;
    }

    /// <summary>
    /// A blank 4 x 4 texture, named so that look output can tell the placeholders apart.
    /// </summary>
    static Texture2D Tex(string name) { return new Texture2D(4, 4) { name = name }; }
    /// <summary>
    /// The sprite covers the whole 4 x 4 texture, with its pivot at the corner.
    /// </summary>
    static Sprite Spr(string name) { return Sprite.Create(Tex(name), new Rect(0, 0, 4, 4), Vector2.zero); }
    /// <summary>
    /// Mono at 44100 samples a second; Clip("music_tv", 40) holds 40 x 44100 = 1,764,000 samples.
    /// </summary>
    static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }

    // A quad with a plain material: what the camera sees of the object.
    static GameObject Quad(string name, Vector3 pos, Transform parent = null, float scale = 1f, Color? color = null)
    {
        GameObject g = Obj(name, pos, parent, scale);
        // The material takes the lower-cased object name, so Window1 gets the material window1.
        g.AddComponent<Renderer>().sharedMaterial = Mat(name.ToLower(), color);
        return g;
    }

    static BoxCollider Box(GameObject g, Vector3 size)
    {
        BoxCollider c = g.AddComponent<BoxCollider>();
        c.size = size;
        return c;
    }

    static GameObject Effect(string name, bool loop = false)
    {
        GameObject g = Obj(name, Vector3.zero);
        ParticleSystem ps = g.AddComponent<ParticleSystem>();
        // A looping effect does not play on awake, while a one-shot effect does; the two flags are
        // always opposite.
        ps.playOnAwake = !loop; ps.loop = loop;
        // Returned as a prefab, out of the scene, so the effect itself is never updated or found.
        return Engine.MakeAsset(g);
    }

    static GameObject Text(string name, Vector3 pos, Transform parent, string text = "")
    {
        GameObject g = Obj(name, pos, parent);
        g.AddComponent<TextMesh>().text = text;
        return g;
    }

    static Button Btn(string name, Transform parent, UnityEngine.Events.UnityAction click, string sprite = "button")
    {
        GameObject g = Obj(name, Vector3.zero, parent);
        // The button image's sprite defaults to a blank named "button".
        g.AddComponent<Image>().sprite = Spr(sprite);
        Button b = g.AddComponent<Button>();
        b.onClick.AddListener(click);
        return b;
    }

    static GameObject Panel(string name, Transform canvas)
    {
        GameObject g = Obj(name, Vector3.zero, canvas);
        // The Animator is what Game.OnScreen checks: everything on the panel counts as shown only
        // while this Animator is in state ON.
        g.AddComponent<Animator>();
        return g;
    }

    static CALTETIA_Element Item(string name, string type, string title, string id, Color color)
    {
        // The item quad is made at the origin, with no parent, at scale 0.8, with its colour set
        // on a fresh material.
        GameObject g = Quad(name, Vector3.zero, null, 0.8f, color);
        Box(g, Vector3.one);
        CALTETIA_Element e = g.AddComponent<CALTETIA_Element>();
        e.type = type; e.title = title; e.id = id;
        // The item becomes a prefab template, so only copies of it appear in the room.
        Engine.MakeAsset(g);
        return e;
    }

    static Vector3[] Row(float x0, float y, int n, float step = 1.5f)
    {
        Vector3[] v = new Vector3[n];
        // Row(17, 3, 5) gives x = 17, 18.5, 20, 21.5 and 23, all at y = 3 and z = 0.
        for (int i = 0; i < n; i++) v[i] = new Vector3(x0 + step * i, y, 0);
        return v;
    }

    static void Counting(Challenge1 c, CALTETIA_GuessCounter counter)
    {
        // Each call makes its own effect prefabs, so the two challenges do not share effect
        // objects.
        c.ph1 = Effect("Poof"); c.ph2 = Effect("Confetti"); c.ph_popup = Effect("Pop");
        c.guesscounter = counter;
        // Both counting challenges use this pointer scale and offset; BuildDescend sets a lower
        // offset of 0.3.
        c.GuessPtrScale = Vector3.one * 0.5f; c.GuessPtrOffset = new Vector3(0, 0.7f, -0.3f);
    }

    /// <summary>Scene 0: the loading screen.</summary>
    public static void Loading()
    {
        GameObject cam = Obj("Main Camera", new Vector3(0, 0, -10));
        // The tag is what Camera.main looks for.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        mLoadScreen ls = cam.AddComponent<mLoadScreen>();
        // One loading image for wide screens and one for 4:3.
        ls.scr_wide = Tex("loading_wide"); ls.scr_4x3 = Tex("loading_4x3");
    }

    /// <summary>Scene 1: the room with the tree, the menus, the four challenges and Santa.</summary>
    public static void Game()
    {
        Material sky = Mat("sky");
        // Game.Look reads _Exposure back from this material in its sky line.
        sky.SetFloat("_Exposure", 1f);

        // The camera starts away from home, so its first flight home starts the game.
        GameObject cam = Obj("_Cam", new Vector3(0, 6, -25));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<Skybox>().material = sky;
        // The manager, the transformer and FPS2 all sit on the same camera object.
        cam.AddComponent<mTransformer>();
        CALTETIA_manager mgr = cam.AddComponent<CALTETIA_manager>();
        cam.AddComponent<FPS2>();
        // Both menu names start as empty strings rather than null.
        mgr._curmenu = ""; mgr._lastmenu = "";
        mgr.home = Obj("home", new Vector3(0, 1, -10)).transform;
        mgr.skybox = sky;
        mgr.skylight = Obj("SkyLight", new Vector3(0, 10, -5)).AddComponent<Light>();
        mgr.skylight.intensity = 0.75f;
        mgr.playericons = new Sprite[7];
        // player0 to player6, one for each of the seven player buttons that BuildMenus makes.
        for (int i = 0; i < 7; i++) mgr.playericons[i] = Spr("player" + i);
        mgr.currentplayermat = Mat("current_player");

        // The room: windows, the tree, scenery.
        mgr.windo = Quad("Window1", new Vector3(-5, 2.5f, 1.5f), null, 2f).AddComponent<WindowScript>();
        // The Animation component is what Game.Look reports as a window line, with its last played
        // clip.
        mgr.windo.gameObject.AddComponent<Animation>();
        mgr.windo2 = Quad("Window2", new Vector3(5, 2.5f, 1.5f), null, 2f).AddComponent<WindowScript>();
        mgr.windo2.gameObject.AddComponent<Animation>();
        mgr.tree = BuildTree();
        // Four lights, at x = -6, -2, 2 and 6, all at height 4.8.
        for (int i = 0; i < 4; i++) Quad("XLight" + i, new Vector3(-6 + 4 * i, 4.8f, 1), null, 0.3f).AddComponent<CALTETIA_XLight>();
        Rotator fan = Quad("Fan", new Vector3(-6, 4, 1), null, 0.8f).AddComponent<Rotator>();
        // The fan turns about the view axis at 45; the bell swings on the same axis between -20
        // and 20.
        fan.axis = Vector3.forward; fan.speed = 45;
        CALTETIA_variator bell = Quad("Bell", new Vector3(6, 4, 1), null, 0.6f).AddComponent<CALTETIA_variator>();
        bell.axis = Vector3.forward; bell.lowbound = -20; bell.upbound = 20;
        Quad("RoomTV", new Vector3(-6, -1, 1), null, 2f).AddComponent<StaticFX>();

        // Music.
        GameObject music = Obj("Music", Vector3.zero);
        music.AddComponent<AudioSource>();
        CALTETIA_audio au = music.AddComponent<CALTETIA_audio>();
        // Four challenge clips of 40 s; the last one is named for the TV.
        au.challenge_clips = new[] { Clip("music_challenge0", 40), Clip("music_challenge1", 40), Clip("music_challenge2", 40), Clip("music_tv", 40) };
        // Each pair is a short one-shot followed by a 30 s loop.
        au.win_clips = new[] { Clip("music_win", 6), Clip("music_win_loop", 30) };
        au.intro_clips = new[] { Clip("music_intro", 8), Clip("music_intro_loop", 30) };

        // BuildMenus must come before BuildSnapshot, which parents SnapView to mgr._tallypanel;
        // called earlier, it would find that panel null.
        BuildMenus(mgr);
        BuildGuessers(mgr);
        BuildSnapshot(mgr);
        BuildDecoration(mgr);

        // Targets and their challenges; targets 0 and 1 show Challenges[1] and [0].
        mgr.targets = new Transform[4];
        mgr.Challenges = new GameObject[4];
        // Target i stands at x = 20 + 20i, z = -10, so it is ten units in front of the challenge
        // built at the same x and z = 0 (OneBag 20, ThreeBags 40, Descend 60, TV 80).
        for (int i = 0; i < 4; i++) mgr.targets[i] = Obj("Target" + i, new Vector3(20 + 20 * i, 1, -10)).transform;
        // A child at local z 1.5, so in world space it sits at (80, 1, -8.5), nearer the TV frame
        // at z 0.8.
        Obj("Target3_close", new Vector3(0, 0, 1.5f), mgr.targets[3]);
        CALTETIA_GuessCounter counter = Text("GuessCounter", Vector3.zero, null).AddComponent<CALTETIA_GuessCounter>();
        counter._text = counter.GetComponent<TextMesh>();
        // One counter prefab is handed to all three counting challenges.
        Engine.MakeAsset(counter.gameObject);
        mgr.Challenges[1] = BuildOneBag(counter);
        mgr.Challenges[0] = BuildThreeBags(counter);
        mgr.Challenges[2] = BuildDescend(counter);
        mgr.Challenges[3] = BuildTV();
    }

    static CALTETIA_Tree BuildTree()
    {
        GameObject g = Obj("Tree", new Vector3(0, 1, 0));
        // A thin 6 x 6 collider over the tree, 0.2 deep.
        Box(g, new Vector3(6, 6, 0.2f));
        g.AddComponent<AudioSource>();
        CALTETIA_Tree tree = g.AddComponent<CALTETIA_Tree>();
        GameObject light = Obj("Light", Vector3.zero);
        CALTETIA_Light l = light.AddComponent<CALTETIA_Light>();
        l._bulb = Quad("Bulb", Vector3.zero, light.transform, 0.25f);
        // The glow is larger than the bulb (0.45 against 0.25) and sits 0.05 further along z.
        l._glow = Quad("Glow", new Vector3(0, 0, 0.05f), light.transform, 0.45f);
        // MakeAsset recurses into children, so the bulb and glow leave the scene with their light.
        tree._lights = Engine.MakeAsset(light);
        tree.Player_Icon = Engine.MakeAsset(Quad("PlayerIcon", Vector3.zero, null, 0.8f));
        // Seven colours, as many as there are player icons.
        tree._colors = new[] { Color.red, Color.green, Color.blue, Color.yellow, Color.cyan, new Color(1, 0, 1), new Color(1, 0.5f, 0) };
        tree.ph1 = Effect("LightBurst"); tree.ph2 = Effect("LightOut");
        tree.star = Quad("Star", new Vector3(0, 3.6f, -0.5f), g.transform, 0.8f, Color.yellow);
        // The pulse is a child of the star, so it moves with it.
        tree.star_pulse = Obj("StarPulse", Vector3.zero, tree.star.transform).AddComponent<ParticleSystem>();
        // Two ordinary light-up sounds and a longer one for the star.
        tree.lightup_sounds = new[] { Clip("lightup0", 1), Clip("lightup1", 1), Clip("lightup_star", 2) };
        tree.lightout_sound = Clip("lightout", 1);
        return tree;
    }

    static void BuildMenus(CALTETIA_manager mgr)
    {
        GameObject canvas = Obj("Canvas", Vector3.zero);
        mgr._uimenu = canvas.AddComponent<UIMenuSystem>();
        // The event system hangs off the menu system but stands apart from the canvas hierarchy.
        mgr._uimenu.es = Obj("EventSystem", Vector3.zero).AddComponent<EventSystem>();
        Transform c = canvas.transform;

        mgr._mainmenu = Panel("MainMenu", c);
        for (int i = 0; i < 7; i++)
        {
            CALTETIA_playericon icon = null;
            // The lambda reads icon when the button is clicked, not when it is made, so the
            // assignment on the next line is in place by the time it runs.
            Button b = Btn("P" + i, mgr._mainmenu.transform, () => icon.Toggle(), "player" + i + "_off");
            icon = b.gameObject.AddComponent<CALTETIA_playericon>();
            // OFF reuses the button's own sprite playerN_off; ON is a separate playerN_on sprite.
            icon.id = i; icon.ON = Spr("player" + i + "_on"); icon.OFF = b.image.sprite;
        }
        string[] levels = { "PlayEasy", "PlayMedium", "PlayHard" };
        // d is copied each time round; capturing i instead would give every button the value 3
        // once the loop ends.
        for (int i = 0; i < 3; i++) { int d = i; Btn(levels[i], mgr._mainmenu.transform, () => mgr.MainMenu_Play(d)); }

        mgr._playerpanel = Panel("PlayerPanel", c);
        Obj("PlyrImage", Vector3.zero, mgr._playerpanel.transform).AddComponent<Image>();
        // The badge shares mgr.currentplayermat, so any change to that material shows on the
        // badge.
        Quad("PlayerBadge", Vector3.zero, mgr._playerpanel.transform).GetComponent<Renderer>().sharedMaterial = mgr.currentplayermat;
        // The button also sends the panel away, as its scene wiring does.
        Animator pp = mgr._playerpanel.GetComponent<Animator>();
        // The trigger is set before StartQuiz runs.
        Btn("StartQuiz", mgr._playerpanel.transform, () => { pp.SetTrigger("OFF"); mgr.StartQuiz(); });

        mgr._tallypanel = Panel("TallyPanel", c);
        Text("Title", Vector3.zero, mgr._tallypanel.transform);
        // Both texts start empty, so Game.Look skips them until the game fills them.
        Text("guesstitle", Vector3.zero, mgr._tallypanel.transform);
        Btn("EndTally", mgr._tallypanel.transform, mgr.EndTally);

        mgr._winpanel = Panel("WinnerPanel", c);
        Obj("WinnerImage", Vector3.zero, mgr._winpanel.transform).AddComponent<Image>();
        Btn("NewGame", mgr._winpanel.transform, mgr.NewGame);

        // The continue and restart panels are not stored on the manager; their buttons reach it
        // only through their listeners.
        GameObject cont = Panel("ContPanel", c);
        Btn("Continue", cont.transform, mgr.LoadPrevious);
        Btn("ContinueCancel", cont.transform, mgr.ContinueCancel);
        GameObject restart = Panel("RestartPanel", c);
        Btn("Restart", restart.transform, mgr.Restart);
        Btn("RestartCancel", restart.transform, mgr.RestartCancel);
        // The restart button sits directly on the canvas, under no panel Animator, so it counts as
        // shown whenever it is active.
        mgr._restartbtn = Btn("RestartButton", c, mgr.RestartButton).gameObject;
    }

    static void BuildGuessers(CALTETIA_manager mgr)
    {
        GameObject g = Obj("Guesser", Vector3.zero);
        mgr.camgui_guesser = g.AddComponent<CamGUI>();
        // Each CamGUI gets two positions and a rotation speed of 2; only the values are set here.
        mgr.camgui_guesser.selfposition = new Vector3(0.5f, -0.6f, 3); mgr.camgui_guesser.onposition = new Vector3(0.5f, 0.2f, 3);
        mgr.camgui_guesser.rot_speed = 2;
        mgr.camgui_guesser.topline = Text("GuessTop", new Vector3(0, 0.5f, 0), g.transform).GetComponent<TextMesh>();
        mgr.camgui_guesser.bottomline = Text("GuessBottom", new Vector3(0, -0.5f, 0), g.transform).GetComponent<TextMesh>();
        for (int i = 0; i < 10; i++)
        {
            // Ten digit keys at x = -2.25, -1.75 ... 2.25, on layer 8, the layer GuiButton also
            // uses.
            GameObject b = Quad("GB" + i, new Vector3(-2.25f + 0.5f * i, 0, 0), g.transform, 0.4f);
            b.layer = 8;
            Box(b, Vector3.one);
            // Each key shows its own digit, 0 to 9.
            b.AddComponent<TextMesh>().text = i.ToString();
        }
        GameObject t = Obj("Tabler", Vector3.zero);
        mgr.camgui_tabler = t.AddComponent<CamGUI>();
        mgr.camgui_tabler.selfposition = new Vector3(0.85f, 1.5f, 3); mgr.camgui_tabler.onposition = new Vector3(0.85f, 0.8f, 3);
        mgr.camgui_tabler.rot_speed = 2;
        mgr.camgui_tabler.topline = Text("TablerTop", new Vector3(0, 0.2f, 0), t.transform).GetComponent<TextMesh>();
        mgr.camgui_tabler.bottomline = Text("TablerBottom", new Vector3(0, -0.2f, 0), t.transform).GetComponent<TextMesh>();
    }

    static void BuildSnapshot(CALTETIA_manager mgr)
    {
        // Its own camera renders the copy of the guessed item into a texture, out of the room.
        GameObject g = Obj("Snapshot", new Vector3(0, -50, -5));
        // Its camera renders into a 256 x 256 texture with a 16-bit depth buffer.
        g.AddComponent<Camera>().targetTexture = new RenderTexture(256, 256, 16);
        mgr.snapshot = g.AddComponent<CALTETIA_ItemSnap>();
        GameObject b = Obj("SnapBounds", new Vector3(0, -50, 0));
        // A 2 x 2 x 2 box five units further along z from the snapshot camera, at the same height
        // of -50.
        mgr.snapshot.thebounds = Box(b, new Vector3(2, 2, 2));
        mgr.snapshot.guessmat = Mat("guess_snapshot");
        // SnapView shares guessmat, so whatever goes into that material shows on the tally panel.
        Quad("SnapView", Vector3.zero, mgr._tallypanel.transform).GetComponent<Renderer>().sharedMaterial = mgr.snapshot.guessmat;
    }

    static void BuildDecoration(CALTETIA_manager mgr)
    {
        GameObject snow = Obj("XMAS_Snow", new Vector3(0, 6, -2));
        ParticleSystem.MainModule snowMain = snow.AddComponent<ParticleSystem>().main;
        // The snowfall is capped at 50 particles.
        snowMain.maxParticles = 50;
        mgr.XList1 = new[] { Quad("Garland1", new Vector3(-2, 3, -0.3f)), Quad("Garland2", new Vector3(2, 3, -0.3f)) };
        mgr.XList2 = new[] { Quad("Wreath", new Vector3(0, 5, 1)), Quad("Candles", new Vector3(-4, -1.5f, -1)) };
        // Three decoration groups: two items each for XList1, XList2 and the end.
        mgr.XList_end = new[] { Quad("Fireworks", new Vector3(-3, 5, 1)), Quad("Banner", new Vector3(3, 5, 1)) };

        GameObject gifts = Obj("Gifterator", new Vector3(0, -1.5f, -2));
        // An 8 x 0.5 x 2 box at the foot of the room.
        Box(gifts, new Vector3(8, 0.5f, 2));
        mgr.Gifter = gifts.AddComponent<Gifterator>();
        mgr.Gifter._list = new GameObject[3];
        Color[] giftColors = { Color.red, Color.green, Color.blue };
        for (int i = 0; i < 3; i++)
        {
            GameObject gift = Quad("Gift" + i, Vector3.zero, null, 0.25f, giftColors[i]);
            Box(gift, Vector3.one);
            // Red, green and blue gift templates, each made a prefab.
            mgr.Gifter._list[i] = Engine.MakeAsset(gift);
        }
        mgr.Gifter.ph1 = Effect("GiftPoof");

        // Santa: the Animator's START clip opens the sack after a second and leaves after four.
        Obj("santa_loc", new Vector3(4.5f, -1, -1));
        mgr.End_santasmoke = Effect("SantaSmoke");
        // Santa's root is parked at (100, 0, -100).
        mgr.End_santa = Obj("End_santa", new Vector3(100, 0, -100));
        GameObject santa = Quad("Santa", Vector3.zero, mgr.End_santa.transform, 1.5f);
        SantaClausEvents ev = santa.AddComponent<SantaClausEvents>();
        ev.OpenSack = Quad("OpenSack", new Vector3(0.5f, -0.3f, -0.1f), santa.transform, 0.5f);
        // A 5 s clip; the event at 1 s calls OnSackOpen and the one at 4 s calls OnAniEnd, the two
        // SantaClausEvents methods.
        AnimationClip clip = new AnimationClip { name = "SantaDelivers", length = 5 };
        clip.AddEvent(new AnimationEvent { functionName = "OnSackOpen", time = 1 });
        clip.AddEvent(new AnimationEvent { functionName = "OnAniEnd", time = 4 });
        // The clip is stored under the key START in the Animator's clips.
        santa.AddComponent<Animator>().clips["START"] = clip;
    }

    static GameObject BuildOneBag(CALTETIA_GuessCounter counter)
    {
        Challenge1 c = Obj("Challenge_OneBag", new Vector3(20, 1, 0)).AddComponent<Challenge1>();
        Counting(c, counter);
        // This flag sets the one-bag challenge apart from the three-bag one, which uses the same
        // Challenge1 type.
        c.onebagsetup = true;
        c.bag1 = new[] { Item("Snowman", "1A", "SNOWMEN", "101", Color.white), Item("Bell", "2A", "BELLS", "102", Color.yellow),
            Item("Candy", "3C", "CANDY CANES", "103", Color.red), Item("Sock", "4A", "STOCKINGS", "104", Color.green) };
        List<Vector3> locs = new List<Vector3>();
        // Three rows at y = 3, 1 and -1, each with x from 17 to 23, give 15 places for the four
        // kinds of item.
        for (int r = 0; r < 3; r++) locs.AddRange(Row(17, 3 - 2 * r, 5));
        c.bag1_locs = locs.ToArray();
        c.bag2_locs = new Vector3[0]; c.bag3_locs = new Vector3[0];
        // Bags 2 and 3 are empty arrays rather than null.
        c.bag2 = new CALTETIA_Element[0]; c.bag3 = new CALTETIA_Element[0];
        return c.gameObject;
    }

    static GameObject BuildThreeBags(CALTETIA_GuessCounter counter)
    {
        Challenge1 c = Obj("Challenge_ThreeBags", new Vector3(40, 1, 0)).AddComponent<Challenge1>();
        Counting(c, counter);
        c.bag1 = new[] { Item("PaperStar", "5A", "STARS", "201", Color.yellow), Item("FirTree", "5B", "TREES", "202", Color.green),
            Item("Angel", "5C", "ANGELS", "203", Color.white) };
        c.bag2 = new[] { Item("Gingerbread", "6B", "GINGERBREAD MEN", "211", new Color(0.6f, 0.3f, 0.1f)),
            Item("Cookie", "6A", "COOKIES", "212", new Color(0.9f, 0.8f, 0.5f)), Item("Cupcake", "6C", "CUPCAKES", "213", Color.red) };
        c.bag3 = new[] { Item("Present", "7A", "PRESENTS", "221", Color.blue), Item("Reindeer", "7B", "REINDEER", "222", new Color(0.5f, 0.3f, 0.1f)) };
        // Rows of 6, 5 and 4 places, spanning 36.25 to 43.75, 37 to 43 and 37.75 to 42.25; each
        // row is centred on the challenge's x of 40.
        c.bag1_locs = Row(36.25f, 3, 6);
        c.bag2_locs = Row(37, 1, 5);
        c.bag3_locs = Row(37.75f, -1, 4);
        return c.gameObject;
    }

    static GameObject BuildDescend(CALTETIA_GuessCounter counter)
    {
        Challenge_descend c = Obj("Challenge_Descend", new Vector3(60, 1, 0)).AddComponent<Challenge_descend>();
        c.ph1 = Effect("Poof"); c.ph2 = Effect("Confetti");
        c.guesscounter = counter;
        c.GuessPtrScale = Vector3.one * 0.5f; c.GuessPtrOffset = new Vector3(0, 0.3f, -0.3f);
        // A reference point and size placed one unit left of the challenge's x of 60.
        c.ref_pt = new Vector3(59, 0.5f, 0); c.ref_sz = new Vector3(1.2f, 1.2f, 0);
        // Five kinds, all in a single bag.
        c.bag = new[] { Item("Ornament", "8A", "ORNAMENTS", "301", Color.red), Item("Elf", "8B", "ELVES", "302", Color.green),
            Item("Mitten", "8C", "MITTENS", "303", Color.blue), Item("Snowflake", "8D", "SNOWFLAKES", "304", Color.white),
            Item("Lantern", "8E", "LANTERNS", "305", Color.yellow) };
        return c.gameObject;
    }

    static GameObject BuildTV()
    {
        GameObject root = Obj("TVChallenge", new Vector3(80, 1, 0));
        Transform r = root.transform;
        CALTETIA_TVChallenge tv = root.AddComponent<CALTETIA_TVChallenge>();
        GameObject frame = Quad("TV", new Vector3(0, 0, 0.8f), r);
        // The frame is 11 x 6 and 0.2 deep; its unit box collider is sized by the same transform.
        frame.transform.localScale = new Vector3(11, 6, 0.2f);
        Box(frame, Vector3.one);
        tv.TV = frame.AddComponent<CALTETIA_Element>();
        // The TV frame is an element too, with type "TV".
        tv.TV.type = "TV"; tv.TV.title = "TV GAME"; tv.TV.id = "900";

        // The party: eight guests with faces from a sheet of 4 x 4, spread across the room.
        GameObject room = Quad("TV_room", new Vector3(0, 0, 0.6f), r);
        room.transform.localScale = new Vector3(10, 5, 1);
        CALTETIA_TV_people ppl = Obj("TV_ppl", new Vector3(0, -0.5f, 0.5f), r).AddComponent<CALTETIA_TV_people>();
        ppl.bounding = room;
        Material faces = Mat("faces");
        // A scale of 0.25 on each axis shows one cell of the 4 x 4 face sheet.
        faces.mainTextureScale = new Vector2(0.25f, 0.25f);
        tv.people = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            // Eight guests, at x = -3.5 to 3.5 one unit apart; all of them share the one faces
            // material.
            tv.people[i] = Quad("Guest" + i, new Vector3(i - 3.5f, 0, 0), ppl.transform, 0.9f);
            tv.people[i].GetComponent<Renderer>().sharedMaterial = faces;
        }
        // Kept 20 units below the room, out of view, with the same faces material.
        tv.persona_non = Quad("TV_persona_non_grata", new Vector3(0, -20, 0), r, 0.9f);
        tv.persona_non.GetComponent<Renderer>().sharedMaterial = faces;

        GameObject tree = Quad("TV_tree", new Vector3(3.5f, 0, 0.55f), r);
        tree.transform.localScale = new Vector3(1.5f, 3, 1);
        // The tree's own material shows a quarter of the texture across and all of it down.
        tree.GetComponent<Renderer>().sharedMaterial.mainTextureScale = new Vector2(0.25f, 1);
        tv.tree = tree;
        tree.AddComponent<CALTETIA_TV_Element>();
        GameObject outside = Quad("TV_outside", new Vector3(-3.5f, 1, 0.55f), r, 2f);
        Material om = outside.GetComponent<Renderer>().sharedMaterial;
        om.mainTextureScale = new Vector2(0.5f, 0.5f);
        // The _Mask texture is scaled by the same half as the main texture.
        om.SetTextureScale("_Mask", new Vector2(0.5f, 0.5f));
        outside.AddComponent<CALTETIA_TV_Element_Matte>();
        tv.outside = outside;
        for (int i = 0; i < 3; i++)
        {
            // Three baubles at x = -1, 0 and 1, each able to take one of two materials and three
            // colours.
            MixnMatch m = Quad("Bauble" + i, new Vector3(-1 + i, 1.8f, 0.5f), r, 0.3f).AddComponent<MixnMatch>();
            m.materials = new[] { Mat("bauble_glass"), Mat("bauble_matte") };
            m.colors = new[] { Color.red, Color.green, Color.blue };
        }

        string[] propNames = { "SantaHat", "RudolphHat", "RedNose" };
        tv.props = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The two hats sit at height 1.1 and the nose at 0.45; all three props are made
            // without a parent.
            tv.props[i] = Quad(propNames[i], new Vector3(0, i < 2 ? 1.1f : 0.45f, 0.4f), null, 0.4f, i == 0 ? Color.red : new Color(0.5f, 0.3f, 0.1f));
            // The type is the prop's index cast to TV_GUESS_TYPE, so the order of propNames
            // matters.
            tv.props[i].AddComponent<CALTETIA_TV_PROP>().myType = (TV_GUESS_TYPE)i;
            Engine.MakeAsset(tv.props[i]);
        }
        // Kept 25 units below the room.
        tv.tv_head = Quad("TV_head", new Vector3(0, -25, 0), r);
        tv.TV_static = Quad("TV_static", new Vector3(0, 0, -0.3f), r).AddComponent<StaticFX2>();
        tv.TV_static.transform.localScale = new Vector3(10, 5, 1);
        // The static's base colour has zero alpha.
        tv.TV_static.baseColor = new Color32(200, 200, 200, 0);
        // The shutter is the same 10 x 5 size as the room behind it; when its material is opaque,
        // Game.Hidden treats the room, the guests and the tree behind it as covered.
        tv.shutscr = Quad("TV_shutter", new Vector3(0, 0, -0.2f), r).AddComponent<Fader>();
        tv.shutscr.transform.localScale = new Vector3(10, 5, 1);

        // The guesser screen is placed far from the room, at (100, -7, 0).
        GUI_SCR scr = Obj("GuesserScreen", new Vector3(100, -7, 0)).AddComponent<GUI_SCR>();
        scr.QUAD = Engine.MakeAsset(Quad("GuiQuad", Vector3.zero, null, 1.5f));
        // The vector given is used as the button's scale.
        scr.GUIBTN = GuiButton("GuiButton", new Vector3(2.5f, 1.2f, 1));
        scr.GUIBTN2 = GuiButton("GuiButton2", new Vector3(0.5f, 0.5f, 1));
        scr.textPlate = Engine.MakeAsset(Text("GuiText", Vector3.zero, null));
        tv.guesserscr = scr;
        tv.guessptrA = Quad("GuessPtrA", new Vector3(125, 1, -0.5f), null, 0.5f);
        // A child at local x 75 under the root at 80 ends up at world x 155; GuessPtrA has no
        // parent and stands at 125.
        tv.guessptrB = Quad("GuessPtrB", new Vector3(75, 0, 0), r, 0.5f);
        tv.ph1 = Effect("Sparkle");
        return root;
    }

    static GameObject GuiButton(string name, Vector3 scale)
    {
        GameObject b = Quad(name, Vector3.zero);
        // The scale replaces the uniform 1 that Quad sets.
        b.transform.localScale = scale;
        b.layer = 8;
        Box(b, Vector3.one);
        b.AddComponent<GUI_BTN>();
        return Engine.MakeAsset(b);
    }
}
