/*
 * Builds, in code, the objects each scene's scripts expect, and hands the builders to the engine
 * by scene name. A builder runs only when a load completes at a frame's end, printing a marker
 * line first. Obj, Label and Btn create every object, so names and labels here are what look lists
 * and click matches. Prefabs are built like scene objects and then taken out of the scene with
 * Engine.Asset, so only their clones act. The Game builder also reads the levels table to size its
 * music list.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the Unity editor holds for each scene that the scripts load: the objects that their fields
/// name, wired as the editor would wire them, and no more.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Keys are SceneType names, so a LoadScene call must use the same ToString text, as Boot
        // does with Menu.
        Add(SceneType.Menu, Menu);
        Add(SceneType.Loading, Loading);
        Add(SceneType.Tollgate, Tollgate);
        Add(SceneType.HeroShop, HeroShop);
        Add(SceneType.Game, Game);
    }

    static void Add(SceneType scene, Action build)
    {
        // The wrapper prints "-- scene NAME" before building, marking each load in the output.
        Engine.Scenes[scene.ToString()] = () =>
        {
            Console.WriteLine("-- scene " + scene);
            build();
        };
    }

    /// <summary>The dialogs that live across scenes; each keeps itself on its Start.</summary>
    public static void Dialogs()
    {
        ConfirmWinController confirm = Obj("ConfirmWin").AddComponent<ConfirmWinController>();
        confirm.SinglePanel = Obj("SinglePanel", confirm.gameObject);
        confirm.txtSingleMsg = Label(confirm.SinglePanel, "Msg");
        // The single and choose panels both get a "Confirm" button calling Confirm; neither panel
        // is hidden here, so click Confirm reaches the single panel's, made first.
        Btn(confirm.SinglePanel, "Confirm", "确定", confirm.Confirm);
        confirm.ChoosePanel = Obj("ChoosePanel", confirm.gameObject);
        confirm.txtChooseMsg = Label(confirm.ChoosePanel, "Msg");
        Btn(confirm.ChoosePanel, "Confirm", "确定", confirm.Confirm);
        Btn(confirm.ChoosePanel, "Cancel", "取消", confirm.Cancel);

        LoadingTipController tip = Obj("LoadingTip").AddComponent<LoadingTipController>();
        tip.msg = Label(tip.gameObject, "Msg");

        InputController input = Obj("InputWin").AddComponent<InputController>();
        input.Placeholder = Label(input.gameObject, "Placeholder");
        input.content = Label(input.gameObject, "Content");
        Btn(input.gameObject, "InputConfirm", "确定", input.Confirm);
        Btn(input.gameObject, "InputCancel", "取消", input.Cancel);

        Obj("TimeCounter").AddComponent<TimeCounterController>();
    }

    static void Menu()
    {
        MenuUICommand menu = Obj("Menu").AddComponent<MenuUICommand>();
        // Menu buttons sit at the root with no parent, each reachable by its object name or its
        // label.
        Btn(null, "Play", "开始游戏", menu.Play);
        Btn(null, "HeroShop", "英雄商店", menu.HeroShop);
        Btn(null, "Author", "关于作者", menu.Author);
        Btn(null, "Quit", "退出游戏", menu.Quit);
    }

    static void Loading()
    {
        Obj("Loading").AddComponent<LoadingController>();
    }

    static void Tollgate()
    {
        TollgateUICommand tollgate = Obj("Tollgate").AddComponent<TollgateUICommand>();
        tollgate.txtGold = Label(null, "Gold");
        tollgate.txtTest = Label(null, "Test");
        GameObject[] panels = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The panel is declared inside the loop, so each close lambda captures its own panel;
            // only the first panel starts active.
            GameObject panel = panels[i] = Obj("TollgateListPanel" + (i + 1));
            panel.SetActive(i == 0);
            Btn(panel, "ClosePanel" + (i + 1), "关闭", () => tollgate.CloseMe(panel));
        }
        tollgate.TollgateListPanel1 = panels[0];
        tollgate.TollgateListPanel2 = panels[1];
        tollgate.TollgateListPanel3 = panels[2];
        Btn(null, "Chapter1", "第一章", tollgate.ShowTollgateListPanel1);
        Btn(null, "Chapter2", "第二章", tollgate.ShowTollgateListPanel2);
        Btn(null, "Chapter3", "第三章", tollgate.ShowTollgateListPanel3);
        // Stage buttons are parented under Stages, inside the first chapter panel.
        tollgate.stageButtonParent = Obj("Stages", panels[0]);

        // The stage button template carries Button from construction and a hidden Lock image;
        // Asset takes it out of the scene, so only clones made from it show up in look.
        GameObject stageButton = Obj("StageButton", null, typeof(Button));
        StageButton stage = stageButton.AddComponent<StageButton>();
        stage.txtName = Label(stageButton, "Name");
        stage.txtStar = Label(stageButton, "Star");
        stage.lockObj = Obj("Lock", stageButton, typeof(Image));
        stage.lockObj.SetActive(false);
        tollgate.stageButtonModal = Engine.Asset(stageButton);
        Btn(null, "Close", "返回", tollgate.Close);
    }

    static void HeroShop()
    {
        HeroShopUICommand shop = Obj("HeroShop").AddComponent<HeroShopUICommand>();
        shop.textGold = Label(null, "Gold");
        // BuyHero gets the hero number, 4 to 6, while the fields are numbered 1 to 3.
        shop.buyButton1 = Btn(null, "BuyHero4", "购买", () => shop.BuyHero(4));
        shop.buyButton2 = Btn(null, "BuyHero5", "购买 2500", () => shop.BuyHero(5));
        shop.buyButton3 = Btn(null, "BuyHero6", "购买 8000", () => shop.BuyHero(6));
        // The out arguments write straight into the shop's fields, so the panel's name text and
        // model image are wired in one call.
        shop.panelNewHero = NewHeroPanel(out shop.txtHeroName, out shop.imgHeroModel);
        Btn(null, "Close", "返回", shop.Close);
    }

    static void Game()
    {
        GameContoller game = Obj("GameController", null, typeof(AudioSource)).AddComponent<GameContoller>();
        game.Audio_Sklill = Clip("Audio_Sklill");
        game.Audio_MonsterDead = Clip("Audio_MonsterDead");
        game.Audio_MonsterHurt = Clip("Audio_MonsterHurt");
        game.Audio_MonsterBossComing = Clip("Audio_MonsterBossComing");
        game.Audio_UpgradeAudio = Clip("Audio_UpgradeAudio");
        game.Audio_ChangeHeroAudio = Clip("Audio_ChangeHeroAudio");
        // The music count is the highest BGM value in the levels table, read and cached on first
        // use; the clips become "BGM1" up to "BGMn".
        int bgmCount = CsvDataCached.GetCsvFileDatas<LevelsCsvData>().Values.Max(t => t.BGM);
        game.AudioBMG = Enumerable.Range(1, bgmCount).Select(i => Clip("BGM" + i)).ToArray();
        game.backgroundAudioSource = Obj("BGM", null, typeof(AudioSource)).GetComponent<AudioSource>();

        BGMoveController bg = Obj("BG").AddComponent<BGMoveController>();
        // bg2 starts one width, 1280, right of bg1, so the two images tile side by side;
        // anchoredPosition sets only local x and y.
        bg.speed = 50;
        bg.width = 1280;
        bg.bg1 = Obj("bg1", bg.gameObject, typeof(RectTransform), typeof(Image));
        bg.bg2 = Obj("bg2", bg.gameObject, typeof(RectTransform), typeof(Image));
        bg.bg2.GetComponent<RectTransform>().anchoredPosition = new Vector2(bg.width, 0);
        game.bg1 = bg.bg1.GetComponent<Image>();
        game.bg2 = bg.bg2.GetComponent<Image>();

        game.txtTollgateName = Label(null, "TollgateName");
        game.txtGold = Label(null, "Gold");
        game.bossSliderHPObj = Obj("BossHP", null, typeof(Slider));
        game.txtBossSliderHP = Label(game.bossSliderHPObj, "HP");
        // The boss HP bar exists from the start but stays hidden.
        game.bossSliderHPObj.SetActive(false);
        game.skillButtonModelParent = Obj("Skills");
        GameObject skillButton = Obj("SkillButton", null, typeof(Image), typeof(Button));
        // The skill button template gets a Cost text whose reference is not kept; it lives in the
        // template and its clones.
        Label(skillButton, "Cost");
        game.skillButtonModel = Engine.Asset(skillButton);
        game.panelNewHero = NewHeroPanel(out game.txtHeroName, out game.imgHeroModel);

        GameUICommand gameUI = Obj("GameUI").AddComponent<GameUICommand>();
        gameUI.panelLoading = Obj("PanelLoading");
        Label(gameUI.panelLoading, "Msg", "正在加载");
        gameUI.panelLoading.SetActive(false);
        // Both end panels start hidden; their buttons go to PlayAgain and Back on the same
        // GameUICommand.
        game.GameWinUI = EndPanel("GameWin", "胜利！", gameUI);
        game.GameFailUI = EndPanel("GameFail", "失败！", gameUI);
        Btn(null, "Menu", "菜单", gameUI.ShowBackToMenuUI);

        // Five hero lanes at x = -6: lane 1 at y 0, then 1, -1, 2, -2, alternating above and below
        // the middle.
        float[] laneY = { 0, 1, -1, 2, -2 };
        for (int i = 0; i < laneY.Length; i++)
        {
            // Tags are Direction.HeroPosition followed by 1 to 5; each anchor's name equals its
            // tag.
            Anchor(Direction.HeroPosition + (i + 1), -6, laneY[i]);
        }
        Anchor(Direction.SCREEN_LeftCenter, -8, 0);

        // The bullet template is tagged "Bullet" with a 0.5 by 0.5 collider; heroes, monsters and
        // the goods creator all get this one object as their bullet model.
        GameObject bullet = Obj("Bullet", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Bullet));
        bullet.tag = "Bullet";
        bullet.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        // Asset's return value is dropped; the call only removes the bullet from the scene, and
        // the local variable still holds it.
        Engine.Asset(bullet);
        GameObject dead = Particle("DeadParticle");
        // Both hero templates share the same bullet and death particle templates.
        game.heroModel = HeroModel("Hero", bullet, dead);
        game.skillHeroModel = HeroModel("SkillHero", bullet, dead);

        MonsterCreaterWithCsv monsters = Obj("MonsterCreater").AddComponent<MonsterCreaterWithCsv>();
        // Monster and goods creators stand at x = 8, opposite the heroes' lanes at -6.
        monsters.transform.position = new Vector3(8, 0, 0);
        monsters.monsterModel_Normal = Engine.Asset(Fighter<Monster>("Monster", "Monster", bullet, dead));
        GameObject boss = Fighter<Monster>("Boss", "Monster", bullet, dead);
        // The boss differs from a normal monster only by its 2 by 2 collider, set before it
        // becomes a template.
        boss.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
        monsters.monsterModel_Boss = Engine.Asset(boss);
        GoodsCreaterWithCsv goods = Obj("GoodsCreater").AddComponent<GoodsCreaterWithCsv>();
        goods.transform.position = new Vector3(8, 0, 0);
        goods.bulletModel = bullet;
    }

    static GameObject HeroModel(string name, GameObject bullet, GameObject dead)
    {
        GameObject go = Fighter<Hero>(name, "Hero", bullet, dead);
        // DragMove gives the hero a mouse handler; the drag command presses on a hero's position
        // so OnMouseDown reaches a collider there.
        go.AddComponent<DragMove>();
        Hero hero = go.GetComponent<Hero>();
        hero.sliderPower = Obj("PowerBar", go, typeof(Slider)).GetComponent<Slider>();
        // The power text hangs under the power bar, not under the hero root, so look prints its
        // path through PowerBar.
        hero.txtPower = Label(hero.sliderPower.gameObject, "Power");
        hero.txtAtk = Label(go, "Atk");
        hero.txtDef = Label(go, "Def");
        hero.txtLevel = Label(go, "Level");
        hero.heroChangeParticle = Particle("HeroChangeParticle");
        hero.heroUpgradeParticle = Particle("HeroUpgradeParticle");
        return Engine.Asset(go);
    }

    /// <summary>
    /// Returns a scene object, not a template, so a caller can adjust it, as the boss's collider
    /// is, before calling Asset.
    /// </summary>
    static GameObject Fighter<T>(string name, string tag, GameObject bullet, GameObject dead) where T : FightEntity
    {
        GameObject go = Obj(name, null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(T));
        // Look prints a fighter by this tag followed by its Name.
        go.tag = tag;
        T fighter = go.GetComponent<T>();
        fighter.bulletModel = bullet;
        fighter.deadParticle = dead;
        fighter.sliderHP = Obj("HPBar", go, typeof(Slider)).GetComponent<Slider>();
        fighter.txtHP = Label(go, "HP");
        return go;
    }

    static GameObject Particle(string name)
    {
        // Particle objects are templates from the start; fighters and heroes hold them to clone
        // later.
        return Engine.Asset(Obj(name, null, typeof(ParticleSystem), typeof(DestoryPartical)));
    }

    static GameObject EndPanel(string name, string msg, GameUICommand gameUI)
    {
        GameObject panel = Obj(name);
        Label(panel, "Msg", msg);
        Btn(panel, "PlayAgain", "再玩一次", gameUI.PlayAgain);
        Btn(panel, "Back", "返回", gameUI.Back);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// The panel closes itself through its CommonUIController; the name text and model image return
    /// through out so each caller stores them in its own fields.
    /// </summary>
    static GameObject NewHeroPanel(out Text txtHeroName, out Image imgHeroModel)
    {
        GameObject panel = Obj("NewHeroPanel");
        CommonUIController common = panel.AddComponent<CommonUIController>();
        Label(panel, "Title", "获得新英雄！");
        txtHeroName = Label(panel, "HeroName");
        imgHeroModel = Obj("HeroModel", panel, typeof(Image)).GetComponent<Image>();
        Btn(panel, "CloseNewHero", "确定", () => common.HideGameObject(panel));
        panel.SetActive(false);
        return panel;
    }

    static void Anchor(string tag, float x, float y)
    {
        GameObject anchor = Obj(tag);
        // Name and tag are both set, so a tag lookup finds the anchor while it is active.
        anchor.tag = tag;
        anchor.transform.position = new Vector3(x, y, 0);
    }

    static GameObject Obj(string name, GameObject parent = null, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // worldPositionStays is false, so a new child keeps a zero local position and sits exactly
        // on its parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    static Text Label(GameObject parent, string name, string text = "")
    {
        Text label = Obj(name, parent, typeof(Text)).GetComponent<Text>();
        // Texts start empty by default, and look skips empty texts, so a label filled later by a
        // script appears only once set.
        label.text = text;
        return label;
    }

    static Button Btn(GameObject parent, string name, string label, UnityAction onClick)
    {
        Button button = Obj(name, parent, typeof(Button)).GetComponent<Button>();
        // The child Text named "Label" becomes the button's label, which click matches as well as
        // the object name.
        Label(button.gameObject, "Label", label);
        button.onClick.AddListener(onClick);
        return button;
    }

    static AudioClip Clip(string name)
    {
        // The clip carries only a name; nothing is loaded into it.
        return new AudioClip { name = name };
    }
}
