// The scenes, built in code as Unity would load them from the scene files: the objects with the
// names the scripts check, each script's fields, and each button's and toggle's click.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Scenes
{
    public static void Register()
    {
        SceneManager.scenes["scIntro"] = Intro;
        SceneManager.scenes["scMoneyKit"] = MoneyKit;
        SceneManager.scenes["scGame"] = Game;
        SceneManager.scenes["scEndingTrue"] = EndingTrue;
        SceneManager.scenes["scEndingBad"] = EndingBad;
        SceneManager.scenes["scExtra"] = Extra;
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        return go;
    }

    static T Add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

    static Text MakeText(string name, GameObject parent, string text = "")
    {
        var t = Add<Text>(Make(name, parent));
        t.text = text;
        return t;
    }

    static Image MakeImage(string name, GameObject parent, float alpha = 1)
    {
        var image = Add<Image>(Make(name, parent));
        image.color = new Color(1, 1, 1, alpha);
        return image;
    }

    static Button MakeButton(string name, GameObject parent, Action click, string label = null)
    {
        var go = Make(name, parent);
        Add<Image>(go);
        Add<AudioSource>(go);
        var b = Add<Button>(go);
        if (click != null)
            b.onClick.AddListener(click);
        if (label != null)
            MakeText("Text", go, label);
        return b;
    }

    static Toggle MakeToggle(string name, GameObject parent, bool on, Action<Toggle> changed)
    {
        var t = Add<Toggle>(Make(name, parent));
        t.isOn = on;
        t.onValueChanged.AddListener(value => changed(t));
        return t;
    }

    static ParticleSystem Particles(string name, GameObject parent)
    {
        var go = Make(name, parent);
        Add<AudioSource>(go);
        return Add<ParticleSystem>(go);
    }

    static GameObject Sprite(string name, GameObject parent = null)
    {
        var go = Make(name, parent);
        Add<SpriteRenderer>(go);
        return go;
    }

    static void Intro()
    {
        var im = Add<IntroManager>(Make("IntroManager"));
        im.B_Start = MakeButton("B_Start", null, () => im.sceneMove("scMoneyKit"));
        MakeButton("B_Extra", null, () => im.sceneMove("scExtra"));
        im.B_Sound = MakeButton("B_Sound", null, im.Toggle_Sound);
        MakeButton("B_Leaderboard", null, im.ShowLeaderboard);
        MakeButton("B_Achievement", null, im.ShowAchievement);
        MakeButton("B_MoreGames", null, im.moreGames);
        im.B_CoinX3 = MakeButton("B_CoinX3", null, null);
        im.B_CoinX6 = MakeButton("B_CoinX6", null, null);
        Add<SocialControl>(Make("SocialControl"));

        var loop = Make("Loop_Sprite");
        var ls = Add<Loop_Sprite>(loop);
        ls.Sprites = new[] { Engine.Prefab(Sprite("Tile0")), Engine.Prefab(Sprite("Tile1")) };
        ls.L_Sprite = Sprite("Tile0");
        ls.R_Sprite = Sprite("Tile1");
        ls.R_Sprite.transform.position = new Vector3(20, 0, 0);
        ls.L_SpriteTr = ls.L_Sprite.transform;
        ls.R_SpriteTr = ls.R_Sprite.transform;
        var blink = Add<Send>(Make("Blink"));
        blink.Target = loop;
        blink.MethodName = "BlinkFX";
        var title = Make("Title");
        Add<AudioSource>(title);
        Add<btn_StartControl>(title).SceneName = "scMoneyKit";
    }

    static void MoneyKit()
    {
        var pd = Add<PlayerData>(Make("PlayerData"));
        var mk = Add<MKManager>(Make("MKManager"));
        mk.PD = pd;
        var ps = Add<PSControl>(Make("PSControl"));
        mk.PS_Magnet = ps.PS_Magnet = Particles("PS_Magnet", ps.gameObject);
        mk.PS_Repulsion = ps.PS_Repulsion = Particles("PS_Repulsion", ps.gameObject);
        mk.PS_Burst = ps.PS_Burst = Particles("PS_Burst", ps.gameObject);
        mk.B_Magnet = MakeButton("B_Magnet", null, () => mk.ButtonUpgrade(mk.B_Magnet), "");
        mk.B_Repulsion = MakeButton("B_Repulsion", null, () => mk.ButtonUpgrade(mk.B_Repulsion), "");
        mk.B_Burst = MakeButton("B_Burst", null, () => mk.ButtonUpgrade(mk.B_Burst), "");
        mk.B_MovieAD = MakeButton("B_MovieAD", null, mk.ShowAd, "");
        mk.TB_Magnet = MakeToggle("TB_Magnet", null, false, mk.ToggleButtonValueChanged);
        mk.TB_Repulsion = MakeToggle("TB_Repulsion", null, false, mk.ToggleButtonValueChanged);
        mk.TB_Burst = MakeToggle("TB_Burst", null, false, mk.ToggleButtonValueChanged);
        mk.T_Coin = MakeText("T_Coin", null);
        MakeButton("B_Reset", null, mk.Reset);

        var loading = Make("Loading");
        var fade = Add<Fade_Message>(loading);
        fade.Image_Target = Add<Image>(loading);
        fade.Image_Target.color = new Color(1, 1, 1, 0);
        var play = Make("B_Play");
        Add<AudioSource>(play);
        var ls = Add<LoadingScene>(play);
        ls.SceneName = "scGame";
        ls.fade_Message = fade;
        var back = MakeButton("B_Back", null, null);
        var move = Add<SceneMoveWithName>(back.gameObject);
        back.onClick.AddListener(() => move.MoveToScene("scIntro"));

        var tc = Add<ToggleControl>(Make("ToggleControl"));
        Add<AudioSource>(tc.gameObject);
        var cell = Add<CellControl>(Make("CellControl"));
        Add<AudioSource>(cell.gameObject);
        tc.cellControl = cell;
        tc.Panel0 = Make("Panel0");
        tc.Panel1 = Make("Panel1");
        tc.Panel2 = Make("Panel2");
        tc.TB0 = Items(tc.Panel0, 0, 8, cell);
        tc.TB1 = Items(tc.Panel1, 1, 5, cell);
        tc.TB2 = Items(tc.Panel2, 2, 0, cell);
        tc.Panel2.SetActive(false);
        for (int i = 0; i < 3; i++)
            MakeToggle("TB_" + i, null, i == 0, tc.togglePanel);
        var detail = Make("PanelDetail");
        Add<AudioSource>(detail);
        var pdc = Add<PanelDetailControl>(detail);
        tc.PanelDetail = detail;
        cell.panelDetail = pdc;
        cell.Panel_image_Detail = MakeImage("Image_Detail", detail);
        cell.Panel_T_Title = MakeText("T_Title", detail);
        cell.Panel_T_Detail = MakeText("T_Detail", detail);
        cell.Panel_B_Purchase = pdc.B_Purchase = MakeButton("B_Purchase", detail, pdc.PurchaseButtonAction, "Purchase");
        var scroll = Make("ScrollView");
        Add<ScrollViewControl>(scroll).scrollBar = Add<Scrollbar>(Make("Scrollbar", scroll));

        var util = Add<OpenIABUtil>(Make("OpenIABUtil"));
        util.skuArray = Enumerable.Range(0, 25).Select(i => "coin_item_" + i).ToArray();
        util.playerData = pd;
        util.PD = pdc;
        pdc.openIABUtil = util;
        Add<OpenIABManager>(Make("OpenIABManager")).openIAB = util;
    }

    static Toggle[] Items(GameObject panel, int tab, int count, CellControl cell)
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            var t = MakeToggle("TB_" + tab + "_" + i, panel, false, cell.OnSelectedToggleButton);
            MakeImage("Image_Thumb", t.gameObject);
            MakeText("T_Title", t.gameObject, "Item " + tab + "_" + i);
            MakeText("T_Detail", t.gameObject, "Product " + (tab * 20 + i));
            return t;
        }).ToArray();
    }

    static void Game()
    {
        var canvasObj = Make("MainCanvas");
        var canvas = Add<Canvas>(canvasObj);
        Add<AudioSource>(canvasObj);
        var gmObj = Make("GameManager");
        gmObj.tag = "GameManager";
        var gm = Add<GameManager>(gmObj);
        Add<AudioSource>(gmObj);
        gm.PD = Add<PlayerData>(Make("PlayerData"));
        gm.MainCanvas = canvas;
        gm.AC = Enumerable.Range(0, 7).Select(i => new AudioClip { name = "BGM" + i }).ToArray();
        // Slots 7 and 8 of a class spawn only in the next class, below its level 0.
        float[] size = { 0.3f, 0.5f, 0.7f, 1f, 1.3f, 1.6f, 2.1f, 0.1f, 0.2f };
        gm.man_OthersType = Enumerable.Range(0, 63).Select(i => Creature("Man_Other" + i, size[i % 9])).ToArray();
        gm.Text_Score = MakeText("Text_Score", canvasObj);
        gm.Text_Location = MakeText("Text_Location", canvasObj);
        gm.Image_Skill = MakeImage("Image_Skill", canvasObj);
        gm.Image_SkillPoint = MakeImage("Image_SkillPoint", canvasObj);

        var man = Make("Man");
        man.tag = "Man";
        var mc = Add<ManControl>(man);
        Add<SpriteRenderer>(man);
        Add<AudioSource>(man);
        Add<Rigidbody2D>(man);
        mc.tr = gm.tr_Man = man.transform;
        mc.GM = gm;
        gm.manContol = mc;
        mc.Col_Man3 = Add<PolygonCollider2D>(man);
        mc.Col_Man4 = Add<BoxCollider2D>(man);
        mc.Col_Man5 = Add<PolygonCollider2D>(man);
        mc.Col_Man6 = Add<PolygonCollider2D>(man);
        mc.Col_Man7 = Add<PolygonCollider2D>(man);
        mc.Col_Man8 = Add<PolygonCollider2D>(man);
        mc.Col_Man9 = Add<CircleCollider2D>(man);
        foreach (Collider2D c in new Collider2D[] { mc.Col_Man4, mc.Col_Man5, mc.Col_Man6, mc.Col_Man7, mc.Col_Man8, mc.Col_Man9 })
            c.enabled = false;
        mc.Col_Range = Add<CircleCollider2D>(man);
        mc.Col_Range.isTrigger = true;
        mc.PS = Particles("PS", man);
        mc.PS_Magnet = Particles("PS_Magnet", man);
        mc.PS_Repulsion = Particles("PS_Repulsion", man);
        mc.PS_Burst = Particles("PS_Burst", man);
        mc.PS_Revive = Particles("PS_Revive", man);
        mc.mAnimator = Add<Animator>(Sprite("Man_Animator", man));
        mc.mSkillAnimator = Add<Animator>(Make("Skill_Animator", man));
        mc.Man_Frame = Sprite("Man_Frame", man).GetComponent<SpriteRenderer>();
        mc.AS_Evolve = Add<AudioSource>(Make("AS_Evolve", man));

        var camObj = Make("MainCamera");
        camObj.transform.position = new Vector3(0, 0, -10);
        mc.CM = Add<CameraMove>(camObj);
        mc.CM.target = man.transform;
        var zoom = mc.cameraZoom_Animation = Add<CameraZoom_Animation>(camObj);
        zoom.mainCamera = Add<Camera>(camObj);
        zoom.manControl = mc;
        Add<AudioSource>(camObj);
        Add<AudioSource>(camObj);
        var cz = Add<CameraZoom>(Make("Zoom Camera"));
        cz.mainCamera = Add<Camera>(cz.gameObject);
        cz.tr = man.transform;
        var ev = mc.evolve_Animation = Add<Evolve_Animation>(Make("Evolve_Animation"));
        ev.tr = man.transform;
        ev.manControl = mc;
        var consume = mc.skillConsume_Animation = Add<SkillConsume_Animation>(Make("SkillConsume"));
        consume.tr = gm.Image_SkillPoint.transform;
        consume.manControl = mc;
        var regen = mc.skillRegen_Animation = Add<SkillRegen_Animation>(Make("SkillRegen"));
        regen.tr = gm.Image_SkillPoint.transform;
        regen.manControl = mc;

        var bm = Add<BackgroundManager>(Make("BackgroundManager"));
        bm.tr_Man = man.transform;
        for (int i = 0; i < 9; i++)
        {
            var tile = Sprite("Background" + i);
            tile.transform.position = new Vector3(i % 3 * 20 - 20, 20 - i / 3 * 20, 1);
            Add<Background>(tile).BM = bm;
            var col = Add<CircleCollider2D>(tile);
            col.isTrigger = true;
            col.radius = 10;
            col.enabled = i == 4;
            bm.Loop_Background[i] = tile;
        }
        bm.cCollider = bm.Loop_Background[4].GetComponent<CircleCollider2D>();

        var chapter = gm.Chapter_GUI = Make("Chapter_GUI", canvasObj);
        Add<ChapterControl>(chapter).GM = gm;
        Add<ChapterFXControl>(chapter).AS = Add<AudioSource>(chapter);
        gm.Chapter_Background = MakeImage("Chapter_Background", chapter);
        gm.Chapter_Image = MakeImage("Chapter_Image", chapter, 0);
        gm.Chapter_Image_Man = MakeImage("Chapter_Image_Man", chapter);
        Add<Animator>(gm.Chapter_Image_Man.gameObject);
        gm.Chapter_Image_Text = MakeImage("Chapter_Image_Text", chapter);
        Add<Animator>(gm.Chapter_Image_Text.gameObject);
        chapter.SetActive(false);

        var ad = Add<ADControl>(Make("ADControl"));
        ad.GM = gm;
        var final = gm.Final_GUI = Make("Final_GUI", canvasObj);
        gm.Final_Score = MakeText("Final_Score", final);
        gm.Final_Message = MakeText("Final_Message", final);
        gm.Final_AD = MakeButton("Final_AD", final, ad.ShowAd);
        MakeButton("B_Replay", final, gm.Replay);
        MakeButton("B_MainMenu", final, gm.MainMenu);
        MakeButton("B_Rank", final, gm.ShowRank);
        final.SetActive(false);
        var pause = gm.Pause_GUI = Make("Pause_GUI", canvasObj);
        MakeButton("B_Resume", pause, gm.Resume);
        gm.Pause_Sound = MakeButton("Pause_Sound", pause, gm.Toggle_Sound);
        pause.SetActive(false);
        MakeButton("B_Pause", canvasObj, gm.Pause);

        var touch = Make("TouchPanel", canvasObj);
        var st = Add<ScreenTouch>(touch);
        st.rect_Canvas = (RectTransform)canvasObj.transform;
        st.rect_Panel = (RectTransform)touch.transform;
        st.rect_Panel.rect = new Rect(0, 0, 200, 200);
        st.joystickObject = Make("Joystick", touch);
        st.joystick = mc.joystick = Add<Joystick>(st.joystickObject);
        var skill = Add<Send2>(Make("B_Skill", canvasObj));
        skill.Target = man;
        skill.DownMethodName = "currentSkillAction";
        skill.UpMethodName = "currentSkillBreak";
        var action = Add<B_Action>(Make("B_Action", canvasObj));
        mc.gameObject_ActionButton = action.gameObject;
        foreach (string name in new[] { "B_Magnet", "B_Resulsion", "B_Burst" })
        {
            Button b = null;
            b = MakeButton(name, action.gameObject, () => action.ButtonAction(b));
        }
        var sound = Make("Sound");
        Add<AudioSource>(sound);
        Add<Sound>(sound);
    }

    /// <summary>A creature prefab: a body collider and, last, the trigger range that Man_Other takes as cCollider.</summary>
    static GameObject Creature(string name, float scale)
    {
        var go = Sprite(name);
        go.tag = "Man_Other";
        var mo = Add<Man_Other>(go);
        mo.tr = go.transform;
        mo.mAnimator = Add<Animator>(go);
        mo.Scale = scale;
        Add<Rigidbody2D>(go);
        Add<CircleCollider2D>(go);
        Add<CircleCollider2D>(go).isTrigger = true;
        return Engine.Prefab(go);
    }

    static void EndingTrue()
    {
        var man = Sprite("Man");
        var met = Add<ManEndTrue>(man);
        met.tr = man.transform;
        met.animator = Add<Animator>(man);
        met.AS_0 = Add<AudioSource>(man);
        met.AS_1 = Add<AudioSource>(man);
        met.AS_2 = Add<AudioSource>(man);
        met.AS_3 = Add<AudioSource>(man);
        met.AS_Eat = Add<AudioSource>(man);
        met.PS = Particles("PS", man);
        met.PS_Blast = Particles("PS_Blast", man);
        met.PS_BigBang = Particles("PS_BigBang", man);
        met.effectAnimator = Add<Animator>(Sprite("Effect", man));
        met.ManSprite = Sprite("ManSprite", man).GetComponent<SpriteRenderer>();
        met.ManSprite.color = new Color(1, 1, 1, 0);
        met.ManFrameSprite = Sprite("ManFrameSprite", man).GetComponent<SpriteRenderer>();
        met.ManSpriteSource = Resources.Load<Sprite>("Sprite/Man4");
        met.ManSpriteFrameSource = Resources.Load<Sprite>("Sprite/Man4_Frame");
        var canvas = Make("Canvas");
        met.Image_Background0 = MakeImage("Image_Background0", canvas, 0);
        met.Image_Background1 = MakeImage("Image_Background1", canvas, 0);
        met.Image_Background2 = MakeImage("Image_Background2", canvas, 0);
        met.Image_Cosmos = MakeImage("Image_Cosmos", canvas, 0);
        met.Image_Molecules = MakeImage("Image_Molecules", canvas, 0);
        met.Image_DNA = MakeImage("Image_DNA", canvas, 0);
        var cam = Make("MainCamera");
        cam.transform.position = new Vector3(0, 0, -200);
        var zoom = met.CZOAT = Add<CameraZoomOutAnimationTrue>(cam);
        zoom.mainCamera = Add<Camera>(cam);
        zoom.mainCamera.orthographicSize = 10;
        zoom.MET = met;
        zoom.tr = cam.transform;
        zoom.target = man.transform;
        met.MOET = Add<ManOtherEndTrue>(Make("ManOther"));
        var final = met.Final_GUI = Make("Final_GUI", canvas);
        MakeButton("B_Rank", final, met.ShowRank);
        MakeButton("B_Replay", final, met.Replay);
        MakeButton("B_MainMenu", final, met.MainMenu);
        final.SetActive(false);
    }

    static void EndingBad()
    {
        var man = Sprite("Man");
        var meb = Add<ManEndBad>(man);
        var other = Sprite("ManOther");
        var moeb = meb.MOEB = Add<ManOtherEndBad>(other);
        moeb.animator = Add<Animator>(other);
        moeb.effectAnimator = Add<Animator>(Sprite("Effect", other));
        moeb.AS = Add<AudioSource>(other);
        var zoom = meb.CZOA = Add<CameraZoomOutAnimation>(Make("MainCamera"));
        zoom.mainCamera = Add<Camera>(zoom.gameObject);
        zoom.MEB = meb;
        var final = moeb.Final_GUI = Make("Final_GUI");
        var em = Add<EndManager>(final);
        MakeButton("B_Rank", final, em.ShowRank);
        MakeButton("B_Replay", final, em.Replay);
        MakeButton("B_MainMenu", final, em.MainMenu);
        final.SetActive(false);
    }

    static void Extra()
    {
        var ec = Add<ExtraControl>(Make("ExtraControl"));
        ec.B_CoinX3 = MakeButton("B_CoinX3", null, ec.ShowBad);
        ec.B_CoinX6 = MakeButton("B_CoinX6", null, ec.ShowTrue);
        var back = Make("B_Back");
        Add<AudioSource>(back);
        Add<SceneMove>(back).SceneName = "scIntro";
    }
}
