/*
 * Drives the game end to end the way a player would, then checks the outcome. Each test sends
 * command strings such as "click Name", "wait seconds" and "drag name x y" through Play.Do. It
 * then checks the scene name, the text dump from Host.Look or Play.Sees, PlayerData.Instance
 * fields, or engine objects. All but two tests begin with Play.NewPlayer. The tests share static
 * state (PlayerData.Instance, Notify.Instance, Engine, GUI.boxes, Input.mousePosition), and xUnit
 * runs the tests of one class one after another.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One short test for each job of the game, run through its scenes as a player runs it.
/// </summary>
public class JobTests
{
    [Fact]
    public void Menu_opens_stage_select_and_shop_through_loading_shows_credits_and_quits()
    {
        Play.NewPlayer();
        Play.Do("click Author");
        Assert.True(Play.Sees("Msg: 本游戏由独立开发者开发。"));
        Play.Do("click Confirm", "click Play", "wait 0.1");
        // Each scene change shows up in the log as a "-- scene" line. Removing \r lets the
        // two-line expectation match whichever line ending the log carries, and it proves that
        // Play reaches Tollgate through Loading.
        Assert.Contains("-- scene Loading\n-- scene Tollgate", Play.Log.ToString().Replace("\r", ""));
        Play.Do("click Close", "wait 0.1", "click HeroShop", "wait 0.1");
        Assert.Equal("HeroShop", Engine.SceneName);
        Play.Do("click Close", "wait 0.1", "click Quit");
        // The Application.Quit stub only sets Engine.QuitRequested, so this flag is the whole
        // effect of Quit here.
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Stage_select_lists_the_levels_locks_those_past_progress_and_starts_one()
    {
        Play.NewPlayer();
        Play.Do("click Play", "wait 0.1");
        // Host.Look lists buttons as "button Name [label]" and adds "(can't click)" when a button
        // is not interactable. A trailing \n in an expectation therefore asserts that the button
        // is clickable.
        string look = Host.Look();
        Assert.Contains("button StageButton(Clone) [初入森林]\n", look);
        Assert.Contains("Star: ★☆☆", look);
        // A new player has TollgateLevel 0, so only level 1 is open.
        Assert.Contains("[哥布林营地] (can't click)", look);
        Play.Do("click Chapter2");
        Assert.True(Play.Sees("ClosePanel2"));
        Play.Do("click ClosePanel2");
        Assert.False(Play.Sees("ClosePanel2"));

        // TollgateLevel 1 opens levels 1 and 2 and keeps 3 locked, so levels up to TollgateLevel +
        // 1 are playable. The scene is left and reopened so the buttons are rebuilt from the new
        // value.
        PlayerData.Instance.TollgateLevel = 1;
        Play.Do("click Close", "wait 0.1", "click Play", "wait 0.1");
        look = Host.Look();
        Assert.Contains("[哥布林营地]\n", look);
        Assert.Contains("[石像鬼巢穴] (can't click)", look);
        Play.Do("click 哥布林营地", "wait 0.1");
        Assert.Equal("Game", Engine.SceneName);
        // The second stage button starts level 2, so GameState.Level counts from 1.
        Assert.Equal(2, GameState.Level);
    }

    [Fact]
    public void Shop_sells_hero_5_after_the_gold_check_and_the_confirm()
    {
        Play.NewPlayer();
        Play.Do("click HeroShop", "wait 0.1");
        // A new player starts with hero 4 in Hero1, so its shop button already reads as bought and
        // is disabled.
        Assert.True(Play.Sees("button BuyHero4 [已购买] (can't click)"));
        Play.Do("click BuyHero5");
        // The starting 1900 gold is below hero 5's price, so only the warning dialog appears.
        Assert.True(Play.Sees("Msg: 金币不够！"));
        Play.Do("click Confirm");
        // Writing Gold directly must refresh the shop text. The full-width colon is part of the
        // label.
        PlayerData.Instance.Gold = 3000;
        Assert.True(Play.Sees("text Gold: ：3000"));
        Play.Do("click BuyHero5", "click Confirm");
        // The price works out as 3000 - 500 = 2500.
        Assert.Equal(500, PlayerData.Instance.Gold);
        // The bought hero's id 5 is stored in the Hero2 slot.
        Assert.Equal(5, PlayerData.Instance.Hero2);
        Assert.True(Play.Sees("text NewHeroPanel/HeroName: 弓手"));
        Play.Do("click CloseNewHero");
        Assert.False(Play.Sees("NewHeroPanel"));
        Assert.True(Play.Sees("button BuyHero5 [已购买] (can't click)"));
    }

    [Fact]
    public void Battle_sets_up_heroes_skills_background_music_title_and_the_guide()
    {
        Play.NewPlayer();
        // Play.Stage enters a level by the name on its stage button.
        Play.Stage("初入森林");
        string look = Host.Look();
        // The guide dialog opens on entering the battle and keeps GameState.IsPause true until
        // Confirm is clicked.
        Assert.Contains("SinglePanel/Msg: 拖动英雄可以躲开子弹", look);
        Assert.Contains("text TollgateName: 第1关 初入森林", look);
        Assert.Contains("text Gold: 1900", look);
        Assert.Contains("text Hero[剑士]/HP: 100", look);
        // The first skill button is labelled with its 300 gold cost; the second is locked.
        Assert.Contains("button SkillButton(Clone) [-300G]\n", look);
        Assert.Contains("button SkillButton(Clone) [Lock] (can't click)", look);
        GameContoller game = Play.One<GameContoller>();
        // Single() fails unless exactly one clip was played on the background source, so the music
        // must start once.
        Assert.Equal("BGM1", game.backgroundAudioSource.played.Single().name);
        Assert.Equal("bg1", game.bg1.sprite.name);
        // Exact equality holds because the Vector3 stub compares components exactly.
        Assert.Equal(new Vector3(-6, 0, 0), Play.One<Hero>().transform.position);
        Assert.True(GameState.IsPause);
        Play.Do("click Confirm");
        Assert.False(GameState.IsPause);
    }

    [Fact]
    public void Heroes_and_monsters_fire_through_the_pool_and_hits_kill()
    {
        Play.NewPlayer();
        Play.Stage("初入森林");
        // Two seconds after Confirm, one monster is on the right and hero bullets aimed at the
        // "Monster" tag have passed the hero's x of -6.
        Play.Do("click Confirm", "wait 2");
        Monster monster = Play.One<Monster>();
        Assert.InRange(monster.transform.position.x, 6, 7.5f);
        Assert.Contains(Play.All<Bullet>(), b => b.AimTag == "Monster" && b.transform.position.x > -6);
        Play.Do("wait 2");
        // The component reference is kept from before, and comparing it with null detects that its
        // object was destroyed.
        Assert.True(monster == null);
        // The kill pays 50: 1900 + 50 = 1950.
        Assert.Equal(1950, PlayerData.Instance.Gold);
        Assert.NotEmpty(Play.All<DestoryPartical>());
        Play.Do("wait 2");
        // A monster shot takes the hero from 100 to 97 HP.
        Assert.Equal(97, Play.One<Hero>().HP);
        GameObject model = Play.One<MonsterCreaterWithCsv>().monsterModel_Normal;
        // A monster of config 101 is placed by hand at x = -7.9, y = 4. It must be gone within 0.2
        // seconds.
        Monster walker = GameObject.Instantiate(model, new Vector3(-7.9f, 4, 0), Quaternion.identity).GetComponent<Monster>();
        walker.Init(101);
        Play.Do("wait 0.2");
        Assert.True(walker == null);
        Play.Do("wait 20");
        // Over 20 more seconds of firing, only 1 to 12 "Bullet(Clone)" objects may exist, so shots
        // reuse pooled bullets rather than each making an object.
        Assert.InRange(Engine.Objects.Count(o => o.name == "Bullet(Clone)"), 1, 12);
    }

    [Fact]
    public void Level_rows_spawn_monsters_and_the_boss_and_a_monster_creater_spawns_its_own()
    {
        Play.NewPlayer();
        Play.Stage("初入森林");
        Play.Do("click Confirm", "wait 1.1");
        Monster first = Play.One<Monster>();
        Assert.Equal("史莱姆", first.Name);
        // Only the blue channel is checked: 1 means no tint removed blue.
        Assert.Equal(1f, first.GetComponent<SpriteRenderer>().color.b);
        Play.Do("wait 7.5");
        Monster goblin = Play.All<Monster>().Single(m => m.Name == "哥布林");
        // 0x88 / 255 is the green of a three-digit colour such as "#F80", read as "#FF8800", the
        // colour the table test below finds in a level creator row. The 3 is the number of decimal
        // places compared.
        Assert.Equal(0x88 / 255f, goblin.GetComponent<SpriteRenderer>().color.g, 3);
        Play.Do("wait 7");
        Monster boss = Play.All<Monster>().Single(m => m.IsBoss);
        Assert.Equal(2, boss.transform.localScale.x);
        // With the 1280 x 720 screen and size-5 camera of the stubs, the point 133 pixels left of
        // the right edge maps to x = (1147 / 1280 * 2 - 1) * 8.889 ≈ 7.04.
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - 133, 0, 0)).x, boss.transform.position.x);
        // The boss HP slider's maxValue is 200.
        Assert.Equal(200, Play.One<GameContoller>().bossSliderHPObj.GetComponent<Slider>().maxValue);
        Assert.True(Play.Played("Audio_MonsterBossComing"));

        // A MonsterCreater built outside the level tables spawns its own MonsterID 103, tagged
        // "Monster", once given a model.
        MonsterCreater creater = new GameObject("Creater").AddComponent<MonsterCreater>();
        creater.modelObj = Play.One<MonsterCreaterWithCsv>().monsterModel_Normal;
        creater.MonsterID = 103;
        Play.Do("wait 1.1");
        Assert.Contains(Play.All<Monster>(), m => m.Name == "石像鬼" && m.tag == "Monster");
    }

    [Fact]
    public void Goods_fly_from_the_level_rows_and_a_goods_creater_and_change_the_hero()
    {
        Play.NewPlayer();
        Play.Stage("初入森林");
        Play.Do("click Confirm", "wait 1.1");
        // Level rows also launch goods: a bullet in use with IsGoods > 0 and config 21.
        Assert.Contains(Play.All<Bullet>(), b => b.IsGoods > 0 && b.ConfigID == 21 && b.IsUsing);
        GoodsCreater creater = new GameObject("GoodsCreater").AddComponent<GoodsCreater>();
        creater.transform.position = new Vector3(8, 0, 0);
        creater.modelObj = Play.One<Hero>().bulletModel;
        creater.GoodsBulletID = 24;
        Hero hero = Play.One<Hero>();
        // The loop waits up to 300 × 0.1 = 30 seconds for the goods to change the hero. A hero
        // that never changes ends the loop and fails the assertion instead of hanging.
        for (int i = 0; i < 300 && hero.Name != "狂战士"; i++)
        {
            Play.Do("wait 0.1");
        }
        Assert.Equal(10, hero.ConfigID);
    }

    [Fact]
    public void Kills_pay_gold_and_power_upgrade_and_prize_heroes_the_boss_wins_and_losing_every_hero_fails()
    {
        Play.NewPlayer();
        Play.Stage("初入森林");
        Play.Do("click Confirm", "wait 4");
        // Four seconds in, one kill has paid 50 gold and raised Hero1_Power from 0 to 20.
        Assert.Equal(1950, PlayerData.Instance.Gold);
        Assert.Equal(20, PlayerData.Instance.Hero1_Power);
        Play.Do("wait 26");
        // After 30 seconds the boss is beaten. Prize hero 7 fills Hero4, hero 4 in Hero1 becomes
        // 1004 (a key of the hero table), and gold reaches 3180.
        Assert.Equal(7, PlayerData.Instance.Hero4);
        Assert.Equal(1004, PlayerData.Instance.Hero1);
        Assert.Equal(3180, PlayerData.Instance.Gold);
        // Winning level 1 raises TollgateLevel from 0 to 1.
        Assert.Equal(1, PlayerData.Instance.TollgateLevel);
        string look = Host.Look();
        Assert.Contains("text NewHeroPanel/HeroName: 骑士", look);
        Assert.Contains("text GameWin/Msg: 胜利！", look);

        // Level 3 is opened by hand. Thirty seconds there end in defeat, and a defeat leaves
        // TollgateLevel at 2.
        PlayerData.Instance.TollgateLevel = 2;
        Play.Do("click Back", "wait 0.1", "click 石像鬼巢穴", "wait 0.1", "click Confirm", "wait 30");
        Assert.True(Play.Sees("text GameFail/Msg: 失败！"));
        Assert.Equal(2, PlayerData.Instance.TollgateLevel);
    }

    [Fact]
    public void A_skill_spends_gold_on_a_hero_that_leaves_and_short_of_gold_says_so()
    {
        Play.NewPlayer();
        Play.Stage("初入森林");
        // The skill is clicked by its label "-300G": 1900 - 300 = 1600.
        Play.Do("click Confirm", "click -300G", "wait 0.1");
        Assert.Equal(1600, PlayerData.Instance.Gold);
        Hero summoned = Play.All<Hero>().Single(h => h.Name == "援军");
        // Screen x 100 maps to (100 / 1280 * 2 - 1) * 8.889 = -7.5 in the world.
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(100, 360, 0)).x, summoned.transform.position.x);
        Assert.True(Play.Played("Audio_Sklill"));
        // Host.Run returns the host's reply. A disabled button answers with a message instead of
        // being clicked.
        Assert.Equal("Lock can't be clicked\n", Host.Run("click Lock"));
        // The summoned hero leaves by itself within 8 seconds.
        Play.Do("wait 8");
        Assert.True(summoned == null);
        // With 100 gold, the 300 gold skill only shows the shortage dialog.
        PlayerData.Instance.Gold = 100;
        Play.Do("click -300G");
        Assert.True(Play.Sees("Msg: 金币不够啦！"));
    }

    [Fact]
    public void Battle_menu_pauses_resumes_leaves_and_plays_again()
    {
        Play.NewPlayer();
        Play.Stage("初入森林");
        // After 1.5 seconds bullets are in flight, so the frozen position below tests the pause.
        Play.Do("click Confirm", "wait 1.5", "click Menu");
        Assert.True(GameState.IsPause);
        Assert.True(Play.Sees("确定要返回游戏主界面吗？"));
        Bullet flying = Play.All<Bullet>().First(b => b.IsUsing);
        Vector3 at = flying.transform.position;
        Play.Do("wait 0.5");
        // This exact comparison needs the bullet not to move at all during the 0.5 seconds of
        // pause.
        Assert.Equal(at, flying.transform.position);
        Play.Do("click Cancel", "wait 0.1");
        Assert.False(GameState.IsPause);
        Assert.NotEqual(at, flying.transform.position);
        Play.Do("click Menu", "click Confirm", "wait 0.1");
        Assert.Equal("Tollgate", Engine.SceneName);

        // GameFail is broadcast directly instead of being played out. PlayAgain must reload the
        // same level without the fail panel.
        Play.Do("click 初入森林", "wait 0.1", "click Confirm");
        Notify.Instance.Broadcast(NotifyEvents.EVENT_GameFail);
        Play.Do("click PlayAgain", "wait 0.1");
        Assert.Equal("Game", Engine.SceneName);
        Assert.True(Play.Sees("第1关 初入森林"));
        Assert.False(Play.Sees("GameFail"));
    }

    [Fact]
    public void Dialogs_run_their_callbacks_take_typed_text_and_time_out_loading()
    {
        Play.NewPlayer();
        bool confirmed = false, cancelled = false;
        // The confirm callback returns false, so the dialog stays open, as the check right after
        // it shows.
        ConfirmWinController.ShowChooseWin("继续吗?", () => { confirmed = true; return false; }, () => cancelled = true);
        Play.Do("click Confirm");
        Assert.True(confirmed);
        Assert.True(Play.Sees("ChoosePanel/Msg: 继续吗?"));
        Play.Do("click Cancel");
        Assert.True(cancelled);
        Assert.False(Play.Sees("继续吗?"));
        cancelled = false;
        // A confirm callback returning true closes the dialog. The next dialog, shown without
        // callbacks, must not call the earlier cancel callback.
        ConfirmWinController.ShowChooseWin("继续吗?", () => true, () => cancelled = true);
        Play.Do("click Confirm");
        ConfirmWinController.ShowChooseWin("再来?");
        Play.Do("click Cancel");
        Assert.False(cancelled);

        string typed = null;
        InputController.Show("你的名字", (win, text) => typed = text);
        Assert.True(Play.Sees("InputWin/Placeholder: 你的名字"));
        // Setting the Content Text stands for the player typing. InputConfirm passes that text to
        // the callback.
        Engine.Objects.Single(o => o.name == "Content").GetComponent<Text>().text = "小明";
        Play.Do("click InputConfirm");
        Assert.Equal("小明", typed);

        LoadingTipController.Show();
        Play.Do("wait 0.5");
        // The trailing \n asserts the message ends after the dots.
        Assert.True(Play.Sees("LoadingTip/Msg: 正在加载....\n"));
        // The tip times out within 10 seconds, closes and leaves the timeout message.
        Play.Do("wait 10");
        Assert.False(Play.Sees("LoadingTip"));
        Assert.True(Play.Sees("Msg: 操作超时！"));
    }

    [Fact]
    public void Player_data_starts_with_defaults_and_is_kept_through_player_prefs()
    {
        Play.NewPlayer();
        PlayerData data = PlayerData.Instance;
        // These are a new player's values: 1900 gold, no level cleared, hero 4 in Hero1, -1 in the
        // empty Hero5 and 0 power.
        Assert.Equal(new[] { 1900, 0, 4, -1, 0 }, new[] { data.Gold, data.TollgateLevel, data.Hero1, data.Hero5, data.Hero1_Power });
        data.Gold = 1234;
        data.TollgateLevel = 2;
        data.Hero3 = 6;
        data.Hero3_Power = 55;
        // Play.Restart rebuilds PlayerData. The values come back through PlayerPrefs, which the
        // stub keeps in memory only while the process runs.
        Play.Restart();
        data = PlayerData.Instance;
        // HeroNum gives 2 here: the default Hero1 and the Hero3 just set.
        Assert.Equal(new[] { 1234, 2, 6, 55, 2 }, new[] { data.Gold, data.TollgateLevel, data.Hero3, data.Hero3_Power, data.HeroNum() });
    }

    [Fact]
    public void Tables_load_every_row_in_file_order_and_the_preload_caches_files()
    {
        Play.NewPlayer();
        // Keys come back in the order of the file's rows. The 100x ids follow the base heroes.
        Assert.Equal(new[] { 4, 5, 6, 7, 9, 10, 1004, 1005, 1006 }, CsvDataCached.GetCsvFileDatas<HeroCsvData>().Keys);
        // The bullet list stays one raw string, with "|" between ids.
        Assert.Equal("1|2", CsvDataCached.GetCsvLineData<HeroCsvData>(6).BulletID);
        Assert.Equal(new[] { 6, 8, 3, 8, 6, 2 }, new[] {
            CsvDataCached.GetCsvFileDatas<MonsterCsvData>().Count, CsvDataCached.GetCsvFileDatas<BulletCsvData>().Count,
            CsvDataCached.GetCsvFileDatas<LevelsCsvData>().Count, CsvDataCached.GetCsvFileDatas<LevelMonsterCreaterCsvData>().Count,
            CsvDataCached.GetCsvFileDatas<LevelBulletCreaterCsvData>().Count, CsvDataCached.GetCsvFileDatas<SkillCsvData>().Count });
        Assert.Equal("#F80", CsvDataCached.GetCsvLineData<LevelMonsterCreaterCsvData>(2).Color);
        // An id missing from the table gives null instead of throwing.
        Assert.Null(CsvDataCached.GetCsvLineData<HeroCsvData>(2004));

        // Any MonoBehaviour can host the loading. CommonUIController is simply one at hand.
        MonoBehaviour behaviour = new GameObject("Loader").AddComponent<CommonUIController>();
        int done = 0;
        FileLoader.CachedFiles(behaviour, new List<string> { "CSV/Skill.csv", "CSV/Levels.csv" }, () => done++);
        // The callback does not run inside the call; it runs after the next frame.
        Assert.Equal(0, done);
        Play.Do("wait 0.1");
        Assert.Equal(1, done);
        // The cache is keyed by streamingAssetsPath + "/" + relative path and holds the file's
        // lines.
        Assert.Equal("1,援军,9,1,8,1,300,0", FileLoader.cachedFiles[Application.streamingAssetsPath + "/CSV/Skill.csv"][2]);
        // An empty list calls back at once, without a frame passing.
        FileLoader.CachedFiles(behaviour, new List<string>(), () => done++);
        Assert.Equal(2, done);
        // A file that fails to load never calls back, and the failure only reaches the log.
        FileLoader.CachedFiles(behaviour, new List<string> { "CSV/Missing.csv" }, () => done++);
        Play.Do("wait 0.1");
        Assert.Equal(2, done);
        Assert.Contains("加载资源(", Play.Log.ToString());
    }

    [Fact]
    public void Notify_calls_observers_by_priority_keeps_one_per_uid_and_removes_them()
    {
        // Without NewPlayer, this test uses uids 1 and 2 and removes them before it ends.
        List<string> calls = new List<string>();
        Notify.Instance.AddObserver(1, "test_event", d => calls.Add("1:" + d.GetIntData("n")), Notify.PRIORITY_Low);
        Notify.Instance.AddObserver(2, "test_event", d => calls.Add("2"), Notify.PRIORITY_Highest);
        // A second observer for uid 2 on the same event is ignored: the first is kept, so "2
        // again" never runs. PRIORITY_Highest runs before PRIORITY_Low.
        Notify.Instance.AddObserver(2, "test_event", d => calls.Add("2 again"));
        Notify.Instance.AddObserver(2, "other_event", d => calls.Add("other"));
        Notify.Instance.Broadcast("test_event", new NotifyData().Push("n", 5));
        Assert.Equal(new[] { "2", "1:5" }, calls);
        Notify.Instance.RemoveObserver(1, "test_event");
        // Removing by uid alone drops uid 2 from every event, other_event included, so neither
        // broadcast adds a call.
        Notify.Instance.RemoveObserver(2);
        Notify.Instance.Broadcast("test_event");
        Notify.Instance.Broadcast("other_event");
        Assert.Equal(2, calls.Count);
    }

    [Fact]
    public void Timers_call_back_once_when_their_time_is_up()
    {
        Play.NewPlayer();
        int calls = 0;
        TimeCounter counter = new TimeCounter(1, () => calls++);
        // true starts the counter at once. It fires once between 0.9 and 1.1 seconds and not again
        // over the next 2 seconds.
        TimeCounterController.AddTimeCounter(counter, true);
        Play.Do("wait 0.9");
        Assert.Equal(0, calls);
        Play.Do("wait 0.2", "wait 2");
        Assert.Equal(1, calls);
        Assert.True(counter.IsComplete);

        TimeCounter chained = new TimeCounter(1, () => calls++);
        TimeCounter later = new TimeCounter(1, () => calls++);
        // A callback adds a counter while counters are being updated. The log must not contain the
        // "collection was modified" InvalidOperationException.
        TimeCounterController.AddTimeCounter(new TimeCounter(1, () => TimeCounterController.AddTimeCounter(chained, true)), true);
        // false adds without starting. Started at 1.1 seconds, it fires near 2.1, as does the
        // chained one (added at 1.0), so by 3.3 seconds calls reaches 1 + 2 = 3.
        TimeCounterController.AddTimeCounter(later, false);
        Play.Do("wait 1.1");
        later.Start();
        Play.Do("wait 2.2");
        Assert.Equal(3, calls);
        Assert.DoesNotContain("InvalidOperationException", Play.Log.ToString());
    }

    [Fact]
    public void Backgrounds_scroll_left_and_wrap()
    {
        Play.NewPlayer();
        Play.Stage("初入森林");
        RectTransform bg1 = Play.One<BGMoveController>().bg1.GetComponent<RectTransform>();
        RectTransform bg2 = Play.One<BGMoveController>().bg2.GetComponent<RectTransform>();
        Play.Do("wait 20");
        Assert.InRange(bg1.anchoredPosition.x, -1010, -1000);
        Play.Do("wait 6");
        // After the wrap, bg1 sits one screen width (1280) ahead of bg2.
        Assert.Equal(1280, bg1.anchoredPosition.x - bg2.anchoredPosition.x, 3);
        Assert.InRange(bg1.anchoredPosition.x, 1200, 1280);

        BGController bg = new GameObject("bg").AddComponent<BGController>();
        bg.speed = 10;
        bg.minPositionX = -1;
        bg.terPositionX = 5;
        // At 10 units a second from x = 0, the background passes minPositionX -1 within 0.12
        // seconds and is set to terPositionX 5.
        Play.Do("wait 0.12");
        Assert.Equal(5, bg.transform.localPosition.x);
    }

    [Fact]
    public void A_hero_follows_the_mouse_while_the_button_is_held()
    {
        Play.NewPlayer();
        Play.Stage("初入森林");
        Play.Do("click Confirm", "drag 剑士 -6 1");
        Assert.True(Play.Sees("Hero[剑士] at -6, 1\n"));
        // The mouse is moved away and the game is paused by Menu, so the next drag must leave the
        // hero at -6, 1.
        Input.mousePosition = Vector3.zero;
        Play.Do("wait 0.1", "click Menu", "drag 剑士 -6 2");
        Assert.True(Play.Sees("Hero[剑士] at -6, 1\n"));
        Assert.Equal("no fighter 无名\n", Host.Run("drag 无名 0 0"));
    }

    [Fact]
    public void A_ui_element_is_dragged_by_its_grab_point_under_the_canvas()
    {
        Play.NewPlayer();
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.tag = "Canvas";
        GameObject panel = new GameObject("Panel", typeof(RectTransform));
        UIDragMove drag = new GameObject("Card", typeof(RectTransform)).AddComponent<UIDragMove>();
        drag.transform.SetParent(panel.transform);
        drag.canvasTag = "Canvas";
        drag.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 50);
        // One frame lets UIDragMove find the canvas by canvasTag before the pointer events.
        Play.Do("wait 0.02");
        int drags = 0;
        drag.OnDragCallback = e => drags++;
        // The press at (90, 40) on an element at (100, 50) keeps a grab offset of (10, 10) and
        // moves the element under the canvas.
        drag.OnPointerDown(new PointerEventData { position = new Vector2(90, 40) });
        Assert.Same(canvas.transform, drag.transform.parent);
        drag.OnDrag(new PointerEventData { position = new Vector2(200, 100) });
        // The drag to (200, 100) plus the offset (10, 10) gives (210, 110).
        Assert.Equal(new Vector2(210, 110), drag.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(DragMoveState.drag, drag.DragState);
        drag.OnPointerUp(new PointerEventData());
        drag.DragAble = false;
        // With DragAble false, this drag neither calls OnDragCallback nor changes DragState.
        drag.OnDrag(new PointerEventData { position = new Vector2(0, 0) });
        Assert.Equal(1, drags);
        Assert.Equal(DragMoveState.pointerUp, drag.DragState);
    }

    [Fact]
    public void A_tip_shows_after_the_pointer_rests_and_hides_when_it_leaves()
    {
        Play.NewPlayer();
        MouseOnTip tip = new GameObject("Tip").AddComponent<MouseOnTip>();
        tip.tipMsg = "攻击力";
        Play.Do("wait 0.02");
        tip.OnPointerEnter(new PointerEventData());
        // 0.2 seconds of rest is not enough; 0.4 seconds shows the box.
        Play.Do("wait 0.2");
        Assert.Empty(GUI.boxes);
        Play.Do("wait 0.2");
        Assert.Equal("攻击力", GUI.boxes.Single().Value);
        // The width matches 3 characters × 16 × 1.2 = 57.6.
        Assert.Equal(3 * 16 * 1.2f, GUI.boxes.Single().Key.width, 3);
        tip.OnPointerExit(new PointerEventData());
        Play.Do("wait 0.02");
        Assert.Empty(GUI.boxes);
    }

    [Fact]
    public void Gradient_colours_a_mesh_by_height_and_ui_util_lays_out_rects_and_colliders()
    {
        Play.NewPlayer();
        Gradient gradient = new GameObject("Title").AddComponent<Gradient>();
        VertexHelper vh = new VertexHelper();
        vh.AddUIVertexTriangleStream(new[] { -10f, 10f, 30f }.Select(y => new UIVertex { position = new Vector3(0, y, 0) }).ToList());
        gradient.ModifyMesh(vh);
        List<UIVertex> vertices = new List<UIVertex>();
        vh.GetUIVertexStream(vertices);
        // Red rises with height: y = -10 gets 0, the middle y = 10 gets 127 (half of 255, rounded
        // down), and y = 30 gets 255.
        Assert.Equal(new byte[] { 0, 127, 255 }, vertices.Select(v => v.color.r));

        GameObject cell = new GameObject("Cell", typeof(RectTransform), typeof(BoxCollider2D));
        RectTransform rect = cell.GetComponent<RectTransform>();
        UIUtil.SetUISize(cell, new Vector2(100, 40));
        // A 100 × 40 cell at row 2, column 3 lands at x = 3 × 100 = 300 and y = -2 × 40 = -80.
        Assert.Equal(new Vector2(300, -80), UIUtil.SetPosAtRowCol(cell, Vector2.zero, 2, 3));
        // A spacing factor of 1.1 gives x = 3 × 100 × 1.1 = 330.
        Assert.Equal(330, UIUtil.SetPosAtRowCol(cell, Vector2.zero, 2, 3, 1.1f, 1).x, 3);
        rect.pivot = Vector2.zero;
        // With the pivot at the corner, the collider's offset is half the size: (50, 20).
        cell.AddComponent<CommonUIController>().AdjustBoxColliderSize();
        Assert.Equal(new Vector2(50, 20), cell.GetComponent<BoxCollider2D>().offset);
        Assert.Equal(100, UIUtil.GetUIRect(cell).width);
    }

    [Fact]
    public void Effects_remove_particles_pop_out_and_play_audio_on_start()
    {
        Play.NewPlayer();
        GameObject particle = new GameObject("Particle", typeof(ParticleSystem), typeof(DestoryPartical));
        GameObject looping = new GameObject("Looping", typeof(ParticleSystem), typeof(DestoryPartical));
        looping.GetComponent<ParticleSystem>().loop = true;
        PopOutDisappear pop = new GameObject("Pop").AddComponent<PopOutDisappear>();
        PlayAudioOnStart audio = new GameObject("Audio", typeof(AudioSource)).AddComponent<PlayAudioOnStart>();
        audio.audioSource = audio.GetComponent<AudioSource>();
        audio.audioClip = new AudioClip { name = "pop" };
        // Within 0.82 seconds the pop reaches scale 2 and the clip has played once.
        Play.Do("wait 0.82");
        Assert.Equal(2, pop.transform.localScale.x, 3);
        Assert.Equal("pop", audio.audioSource.played.Single().name);
        Play.Do("wait 3");
        Assert.True(particle == null);
        // A looping ParticleSystem never reports stopped in the stub, so its object stays.
        Assert.True(looping != null);
        Assert.True(pop == null);
    }

    /// <summary>
    /// The members are public fields because the JsonUtility stub serializes with IncludeFields.
    /// </summary>
    public class Save
    {
        public int gold;
        public string name;
    }

    [Fact]
    public void Json_util_writes_and_reads_fields()
    {
        string json = new Save { gold = 5, name = "剑士" }.ToJson();
        Save save = json.ToMsgObj<Save>();
        Assert.Equal(5, save.gold);
        Assert.Equal("剑士", save.name);
    }

    [Fact]
    public void Testcommand_asks_for_a_scene_the_host_does_not_have()
    {
        Play.NewPlayer();
        // The host has no "test2" scene, so the game stays in Menu and only logs the failure.
        new GameObject("Test").AddComponent<testcommand>().Play();
        Play.Do("wait 0.1");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.Contains("'test2' couldn't be loaded", Play.Log.ToString());
    }
}
