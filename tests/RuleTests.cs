/*
 * Checks the game's rules through the test host, with each test asserting exact numbers. Most
 * tests start a fresh player and stage through the Play helpers; the rest call a small type
 * directly. Calm, Goods and Prize are the shared setups: a quiet stage with its hero, an inactive
 * goods bullet built from an id, and a broadcast of the hero-prize event. Several tests change
 * static state (PlayerPrefs, GameState.IsPause, Application.streamingAssetsPath), so they rely on
 * the assembly-wide setting that turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
    /// <summary>Stage 1 under way with its spawners switched off: the hero alone.</summary>
    static Hero Calm()
    {
        Play.NewPlayer();
        Play.Stage("初入森林");
        // With both spawners off, no monster or goods can change the hero, so stat and HP
        // assertions see only what the test applies.
        Play.One<MonsterCreaterWithCsv>().enabled = false;
        Play.One<GoodsCreaterWithCsv>().enabled = false;
        Play.Do("click Confirm", "wait 0.02");
        return Play.One<Hero>();
    }

    static Bullet Goods(Hero hero, int id)
    {
        // The copy is deactivated so it never flies as a live bullet; the id passed to Init
        // decides its stat fields, as Goods(hero, 25) giving AtkCDSub 300 shows.
        Bullet goods = GameObject.Instantiate(hero.bulletModel).GetComponent<Bullet>();
        goods.gameObject.SetActive(false);
        goods.Init(id, 0, -1);
        return goods;
    }

    static void Prize(int heroID)
    {
        Notify.Instance.Broadcast(NotifyEvents.EVENT_PrizeHero, new NotifyData().Push("PrizeHeroID", heroID));
    }

    [Fact]
    public void Notify_data_reads_only_the_type_it_was_given_and_defaults_when_missing()
    {
        // NotifyData reads the dictionary it was given rather than a copy, so the "later" key,
        // added after construction, is still found.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        NotifyData data = new NotifyData(dic).Push("i", 3).Push("f", 1.5f);
        dic["later"] = 7;
        Assert.Equal(7, data.GetIntData("later"));
        Assert.Equal(1.5f, data.GetFloatData("f"));
        // An int comes back as text through GetStringData, but GetIntData on a float and
        // GetFloatData on an int throw, so the numeric getters never convert; missing keys give 0
        // or the empty string.
        Assert.Equal("3", data.GetStringData("i"));
        Assert.Equal(0, data.GetIntData("none"));
        Assert.Equal(string.Empty, data.GetStringData("none"));
        Assert.Throws<InvalidCastException>(() => data.GetIntData("f"));
        Assert.Throws<InvalidCastException>(() => data.GetFloatData("i"));
    }

    [Fact]
    public void Encry_int_keeps_its_value_and_player_data_takes_only_slots_1_to_5()
    {
        EncryInt value = new EncryInt(5);
        Assert.Equal(5, value.GetRealValue(value.EncryValue, value.RandomKey));
        value.Value = -8;
        Assert.Equal(-8, value.Value);
        // The key stays non-negative even after a negative value is stored.
        Assert.True(value.RandomKey >= 0);

        Play.NewPlayer();
        PlayerData data = PlayerData.Instance;
        // Arguments are (value, slot): slots 0 and 6 are ignored, and only slot 5 takes the id 6
        // and power 9; out-of-range reads return 0.
        data.SetHeroID(6, 0);
        data.SetHeroID(6, 6);
        data.SetHeroPower(9, 6);
        data.SetHeroID(6, 5);
        data.SetHeroPower(9, 5);
        Assert.Equal(new[] { 0, 0, 6, 9, 0 }, new[] { data.GetHeroIDByIndex(0), data.GetHeroIDByIndex(6), data.Hero5, data.Hero5_Power, data.GetHeroPowerByIndex(-1) });
        Assert.Equal(2, data.HeroNum());
    }

    [Fact]
    public void Time_counter_waits_for_start_keeps_its_time_for_zero_and_force_callback_calls_at_once()
    {
        int calls = 0;
        TimeCounter counter = new TimeCounter(2, () => calls++);
        // Logic before Start counts nothing, even with a large step.
        counter.Logic(5);
        Assert.Equal(0, calls);
        // Start(0) keeps the constructor's 2 s, so 1.5 s does not fire and the next 0.5 s does;
        // the later Logic(1) adds no second call.
        counter.Start(0);
        counter.Logic(1.5f);
        Assert.Equal(0, calls);
        counter.Logic(0.5f);
        counter.Logic(1);
        Assert.Equal(1, calls);
        counter.ForceCallback();
        Assert.Equal(2, calls);
    }

    [Fact]
    public void Creater_keeps_start_time_first_check_cooldown_max_and_rate()
    {
        GameState.IsPause = false;
        LevelMonsterCreaterCsvData row = new LevelMonsterCreaterCsvData { StartTime = 3, CreateCD = 2, CreateRate = 100, MaxNum = 2 };
        CreaterObj<LevelMonsterCreaterCsvData> waiting = new CreaterObj<LevelMonsterCreaterCsvData>(row);
        // Trace with 1 s steps: t=1 and t=2 are before StartTime 3; t=3 creates; t=4 is inside the
        // 2 s cooldown; t=5 creates; t=6 and t=7 are refused because MaxNum 2 is reached.
        Assert.Equal(new[] { false, false, true, false, true, false, false }, Enumerable.Range(0, 7).Select(i => waiting.CheckCreate(1, false)));
        CreaterObj<LevelMonsterCreaterCsvData> free = new CreaterObj<LevelMonsterCreaterCsvData>(row);
        // Passing true skips the start time, so the first call creates and the cooldown then gives
        // true, false, true.
        Assert.Equal(new[] { true, false, true }, Enumerable.Range(0, 3).Select(i => free.CheckCreate(1, true)));

        // MaxNum is large, so any refusal here comes from the 0 rate alone.
        CreaterObj<LevelMonsterCreaterCsvData> never = new CreaterObj<LevelMonsterCreaterCsvData>(new LevelMonsterCreaterCsvData { CreateRate = 0, MaxNum = 1000 });
        UnityEngine.Random.InitState(1);
        Assert.DoesNotContain(true, Enumerable.Range(0, 300).Select(i => never.CheckCreate(1, false)));
        // While paused nothing is created, even with the start time skipped and a 10 s step.
        GameState.IsPause = true;
        Assert.False(new CreaterObj<LevelMonsterCreaterCsvData>(row).CheckCreate(10, true));
    }

    public class FlagRow
    {
        public bool Flag { get; set; }
    }

    [Fact]
    public void Csv_loader_needs_three_lines_skips_the_second_keeps_the_last_repeat_and_throws_on_long_rows()
    {
        string saved = Application.streamingAssetsPath;
        // The loader reads from streamingAssetsPath, so it is pointed at a temp folder and
        // restored in finally.
        string dir = Application.streamingAssetsPath = Directory.CreateTempSubdirectory().FullName;
        try
        {
            File.WriteAllText(Path.Combine(dir, "short.csv"), "ID,Name\r\n说明");
            // A file with fewer than three lines yields no rows.
            Assert.Empty(CsvLoader.LoadCsvFile("short.csv"));
            // The second line is skipped even though it holds an ID of 3; the ID column gives the
            // keys, and the last row with ID 1 replaces the earlier one, so Flag reads "0".
            File.WriteAllText(Path.Combine(dir, "rows.csv"), "ID,Flag\r\n3,说明\r\n1,1\r\n2,0\r\n1,0");
            var rows = CsvLoader.LoadCsvFile("rows.csv");
            Assert.Equal(new[] { "1", "2" }, rows.Keys);
            Assert.Equal("0", rows["1"]["Flag"]);
            File.WriteAllText(Path.Combine(dir, "long.csv"), "ID,Flag\r\n说明\r\n1,0,9");
            // A row with more fields than the header throws instead of being trimmed.
            Assert.Throws<IndexOutOfRangeException>(() => CsvLoader.LoadCsvFile("long.csv"));
        }
        finally
        {
            Application.streamingAssetsPath = saved;
        }
        FlagRow flag = new FlagRow();
        // For a bool property, "1" sets true and "0" sets false.
        ReflectUtil.PiSetValue("1", typeof(FlagRow).GetProperty("Flag"), flag);
        Assert.True(flag.Flag);
        ReflectUtil.PiSetValue("0", typeof(FlagRow).GetProperty("Flag"), flag);
        Assert.False(flag.Flag);
    }

    [Fact]
    public void Hurt_takes_defence_off_damage_caps_heals_and_kills_at_exactly_zero()
    {
        Hero hero = Calm();
        // Defence 2 is taken off each hit: 10 costs 8 (100 to 92), and 1 costs nothing.
        hero.Hurt(10);
        Assert.Equal(92, hero.HP);
        hero.Hurt(1);
        Assert.Equal(92, hero.HP);
        // Negative damage heals, capped at the 100 maximum.
        hero.Hurt(-50);
        Assert.Equal(100, hero.HP);
        // 101 minus 2 leaves 1 HP, so the hero lives; 3 minus 2 then brings HP to exactly 0 and
        // Hurt returns true.
        Assert.False(hero.Hurt(101));
        Assert.True(hero.Hurt(3));
        Assert.True(hero.IsDead);
        Play.Do("wait 0.02");
        // Unity's overloaded == reports the destroyed hero as null.
        Assert.True(hero == null);
        Assert.True(Play.Sees("text GameFail/Msg: 失败！"));
    }

    [Fact]
    public void A_goods_buff_replaces_the_running_one_and_expires_and_percentages_truncate()
    {
        Hero hero = Calm();
        hero.GoodsEffect(Goods(hero, 22));
        // A second copy of goods 22 leaves Atk at 30, not 40, since base Atk is 20.
        hero.GoodsEffect(Goods(hero, 22));
        Assert.Equal(30, hero.Atk);
        Bullet defence = Goods(hero, 22);
        defence.AtkAdd = 0;
        defence.DefAddPer = 60;
        defence.ContinueTime = 10;
        // 60 percent of Def 2 is 1.2, truncated to 1, so Def becomes 3.
        hero.GoodsEffect(defence);
        Assert.Equal(3, hero.Def);
        Bullet quick = Goods(hero, 25);
        Assert.Equal(new[] { 300, 0 }, new[] { quick.AtkCDSub, quick.AtkCDSubPer });
        // After 5.1 s the attack bonus is gone while the 10 s defence bonus holds; after a further
        // 5 s Def is back to 2.
        Play.Do("wait 5.1");
        Assert.Equal(20, hero.Atk);
        Assert.Equal(3, hero.Def);
        Play.Do("wait 5");
        Assert.Equal(2, hero.Def);
        Bullet fire = Goods(hero, 22);
        fire.AtkAdd = 0;
        // ChangeBulletID makes the hero fire bullets of config 2 within 1.5 s.
        fire.ChangeBulletID = 2;
        hero.GoodsEffect(fire);
        Play.Do("wait 1.5");
        Assert.Contains(Play.All<Bullet>(), b => b.IsUsing && b.ConfigID == 2);
    }

    [Fact]
    public void Hero_power_follows_the_element_upgrades_to_the_next_row_and_saves_it_up_to_the_top()
    {
        Hero hero = Calm();
        Bullet essence = Goods(hero, 21);
        // Goods 21 adds 30 power to a matching hero; with HeroType 2 each use takes 15 away (30,
        // 15, 0), and the result is saved to Hero1_Power.
        hero.GoodsEffect(essence);
        Assert.Equal(30, hero.Power);
        essence.HeroType = 2;
        hero.GoodsEffect(essence);
        Assert.Equal(15, hero.Power);
        hero.GoodsEffect(essence);
        Assert.Equal(0, hero.Power);
        Assert.Equal(0, PlayerData.Instance.Hero1_Power);

        // Reaching 100 power moves the hero to row 1004 with Atk 30 and saves that id; at the top
        // row, 500 power changes no row and is kept as 500.
        Notify.Instance.Broadcast(NotifyEvents.EVENT_PrizeHeroPower, new NotifyData().Push("PrizePower", 100));
        Assert.Equal(1004, hero.ConfigID);
        Assert.Equal(30, hero.Atk);
        Assert.Equal(1004, PlayerData.Instance.Hero1);
        Notify.Instance.Broadcast(NotifyEvents.EVENT_PrizeHeroPower, new NotifyData().Push("PrizePower", 500));
        Assert.Equal(1004, hero.ConfigID);
        Assert.Equal(500, hero.Power);
    }

    [Fact]
    public void A_temporary_form_lasts_its_time_then_gives_the_hero_back()
    {
        Hero hero = Calm();
        hero.GoodsEffect(Goods(hero, 24));
        // The form change pauses the game for about half a second; during the form, power goods
        // give nothing.
        Assert.True(GameState.IsPause);
        Play.Do("wait 0.6");
        Assert.False(GameState.IsPause);
        Assert.Equal("狂战士", hero.Name);
        Assert.Equal(150, hero.HP);
        hero.GoodsEffect(Goods(hero, 21));
        Assert.Equal(0, hero.Power);
        // After the form's time the hero returns to config 4.
        Play.Do("wait 8.6");
        Assert.Equal("剑士", hero.Name);
        Assert.Equal(4, hero.ConfigID);
    }

    [Fact]
    public void Power_up_raises_a_monster_by_difficulty_with_a_100_ms_floor_on_its_cooldown()
    {
        Calm();
        GameObject model = Play.One<MonsterCreaterWithCsv>().monsterModel_Normal;
        Monster monster = GameObject.Instantiate(model, new Vector3(5, 4, 0), Quaternion.identity).GetComponent<Monster>();
        monster.Init(101);
        monster.PowerUp(10);
        // Difficulty 10 on monster 101 gives these exact stats and prizes.
        Assert.Equal(new[] { 15, 44, 7, 55, 22 }, new[] { monster.Atk, monster.HP, monster.Def, monster.Prize, monster.PrizePower });
        // A huge difficulty pushes the attack cooldown to its 100 ms floor, so about 7 to 9
        // bullets appear at the monster's height of 4 in one second.
        monster.PowerUp(1000);
        Play.Do("wait 1");
        Assert.InRange(Play.All<Bullet>().Count(b => b.IsUsing && b.transform.position.y == 4), 7, 9);
    }

    [Fact]
    public void A_prize_hero_fills_slot_4_then_slot_5_for_another_type_and_otherwise_shows_no_panel()
    {
        Play.NewPlayer();
        Play.Stage("初入森林");
        Prize(7);
        Assert.Equal(7, PlayerData.Instance.Hero4);
        Assert.True(Play.Sees("HeroName: 骑士"));
        Play.Do("click CloseNewHero");
        // A repeated hero, or one whose type is already held, changes no slot and opens no panel;
        // once slot 5 is filled, any further prize is ignored.
        Prize(7);
        Prize(5);
        Assert.Equal(-1, PlayerData.Instance.Hero5);
        Assert.False(Play.Sees("NewHeroPanel"));
        Prize(6);
        Assert.Equal(6, PlayerData.Instance.Hero5);
        Assert.True(Play.Sees("HeroName: 法师"));
        Play.Do("click CloseNewHero");
        Prize(9);
        Assert.Equal(6, PlayerData.Instance.Hero5);
        Assert.False(Play.Sees("NewHeroPanel"));
    }

    [Fact]
    public void The_shop_checks_the_price_before_the_dialog_and_again_on_confirm()
    {
        Play.NewPlayer();
        PlayerData.Instance.Gold = 7999;
        Play.Do("click HeroShop", "wait 0.1", "click BuyHero6");
        // 7999 is one short of the 8000 price, so the message appears before any confirm dialog.
        Assert.True(Play.Sees("SinglePanel/Msg: 金币不够！"));
        Play.Do("click Confirm");
        PlayerData.Instance.Gold = 8000;
        Play.Do("click BuyHero6");
        Assert.True(Play.Sees("ChoosePanel/Msg: 确认要购买该英雄吗?"));
        // Gold drops after the dialog opens, so the check on Confirm refuses: slot 3 stays -1 and
        // gold is unchanged.
        PlayerData.Instance.Gold = 100;
        Play.Do("click Confirm");
        Assert.Equal(-1, PlayerData.Instance.Hero3);
        Assert.Equal(100, PlayerData.Instance.Gold);
    }

    [Fact]
    public void Colours_read_3_6_or_8_hex_digits_and_throw_on_other_lengths()
    {
        Color color = "#F80".ToColor();
        // Three digits double each one, so "8" becomes 0x88; six digits give alpha 1, eight digits
        // take alpha from the last pair, and four digits throw.
        Assert.Equal(new[] { 1f, 0x88 / 255f, 0f, 1f }, new[] { color.r, color.g, color.b, color.a });
        color = "102030".ToColor();
        Assert.Equal(new[] { 0x10 / 255f, 0x20 / 255f, 0x30 / 255f, 1f }, new[] { color.r, color.g, color.b, color.a });
        Assert.Equal(0x40 / 255f, "#10203040".ToColor().a);
        Assert.Throws<Exception>(() => "1234".ToColor());
    }

    [Fact]
    public void A_skill_hero_that_has_left_gains_no_more_power()
    {
        Hero hero = Calm();
        // The -300G button summons the extra hero, which is gone after 8 s.
        Play.Do("click -300G", "wait 0.1");
        Hero summoned = Play.All<Hero>().Single(h => h.Name == "援军");
        Play.Do("wait 8");
        Assert.True(summoned == null);
        Notify.Instance.Broadcast(NotifyEvents.EVENT_PrizeHeroPower, new NotifyData().Push("PrizePower", 50));
        // The power broadcast reaches only the remaining hero; the destroyed one's Power can still
        // be read and stays 0.
        Assert.Equal(0, summoned.Power);
        Assert.Equal(50, hero.Power);
    }
}
