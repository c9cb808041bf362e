/*
 * Persists the player's gold, highest cleared level, five hero slots and their upgrade values in
 * PlayerPrefs. Each value is saved as an XOR-masked number, with its mask stored under a second
 * key. A lazily created singleton loads every value into EncryInt fields on first access, after
 * writing defaults for keys that don't exist yet. Setters update the in-memory value and save it
 * at once; the gold setter also broadcasts a change event.
 */
using UnityEngine;

public class PlayerData
{
    private static PlayerData _player;

    /// <summary>
    /// Suffix added to a data key to form the key under which that value's random mask is saved.
    /// </summary>
    static string KEY_Encry = "_Encry";
    private string KEY_OwnGold = "1";
    private string KEY_TollgateLevel = "h63f";//保存玩家最大过关等级
    /// <summary>
    /// 记录英雄工作队列
    /// </summary>
    private string[] KEY_Hero = { string.Empty, "hqw", "h33", "h123", "h54", "h666" };//保存玩家队列数据
    private string[] KEY_Hero_Power = { string.Empty, "hppoqww", "hppo3w3", "hppo1w23", "hppo5w4", "hppo6w66" };//保存玩家英雄的升级经验数据

    /// <summary>
    /// The -1 starting values are replaced from PlayerPrefs in the constructor.
    /// </summary>
    private EncryInt _Gold = new EncryInt(-1);
    private EncryInt _TollgateLevel = new EncryInt(-1);
    /// <summary>
    /// Entry 0 is null and is never read, because index 0 is rejected.
    /// </summary>
    private EncryInt[] _Hero = { null, new EncryInt(1), new EncryInt(-1), new EncryInt(-1), new EncryInt(-1), new EncryInt(-1) };
    private EncryInt[] _Hero_Power = { null, new EncryInt(1), new EncryInt(-1), new EncryInt(-1), new EncryInt(-1), new EncryInt(-1) };

    private PlayerData()
    {
        // A fresh install gets 1900 gold, level 0, hero 4 in slot 1 and -1 in slots 2 to 5. Keys
        // that already exist keep their saved values.
        InitData(KEY_OwnGold, 1900);
        InitData(KEY_TollgateLevel, 0);
        InitData(KEY_Hero[1], 4);
        InitData(KEY_Hero[2], -1);
        InitData(KEY_Hero[3], -1);
        InitData(KEY_Hero[4], -1);
        InitData(KEY_Hero[5], -1);
        _Gold.Value = GetData(KEY_OwnGold);
        _TollgateLevel.Value = GetData(KEY_TollgateLevel);

        for (int i = 1; i <= 5; i++)
        {
            _Hero[i].Value = GetData(KEY_Hero[i]);
        }

        for (int i = 1; i <= 5; i++)
        {
            // Upgrade values default to 0 for every slot.
            InitData(KEY_Hero_Power[i], 0);
            _Hero_Power[i].Value = GetData(KEY_Hero_Power[i]);
        }

    }

    public string url { get; set; }


    /// <summary>
    /// 玩家拥有的金币
    /// </summary>
    public int Gold
    {
        get { return _Gold.Value; }
        set
        {
            _Gold.Value = value;
            // The value is saved before EVENT_PlayChangeGold is broadcast, so listeners that read
            // Gold see the new amount.
            SetData(KEY_OwnGold, _Gold.Value);
            Notify.Instance.Broadcast(NotifyEvents.EVENT_PlayChangeGold, null);
        }
    }

    public int Hero1
    {
        get { return _Hero[1].Value; }
        set { SetHeroID(value, 1); }
    }

    public int Hero2
    {
        get { return _Hero[2].Value; }
        set { SetHeroID(value, 2); }
    }

    public int Hero3
    {
        get { return _Hero[3].Value; }
        set { SetHeroID(value, 3); }
    }

    public int Hero4
    {
        get { return _Hero[4].Value; }
        set { SetHeroID(value, 4); }
    }

    public int Hero5
    {
        get { return _Hero[5].Value; }
        set { SetHeroID(value, 5); }
    }

    public int TollgateLevel
    {
        get { return _TollgateLevel.Value; }
        set
        {
            _TollgateLevel.Value = value;
            SetData(KEY_TollgateLevel, _TollgateLevel.Value);
        }
    }

    public int Hero1_Power
    {
        get { return _Hero_Power[1].Value; }
        set { SetHeroPower(value, 1); }
    }

    public int Hero2_Power
    {
        get { return _Hero_Power[2].Value; }
        set { SetHeroPower(value, 2); }
    }

    public int Hero3_Power
    {
        get { return _Hero_Power[3].Value; }
        set { SetHeroPower(value, 3); }
    }

    public int Hero4_Power
    {
        get { return _Hero_Power[4].Value; }
        set { SetHeroPower(value, 4); }
    }

    public int Hero5_Power
    {
        get { return _Hero_Power[5].Value; }
        set { SetHeroPower(value, 5); }
    }

    public static PlayerData Instance
    {
        get
        {
            // Created on first access, with no locking.
            if (_player == null)
            {
                _player = new PlayerData();
            }
            return _player;
        }
    }

    /// <summary>
    /// 玩家拥有的英雄的数量
    /// </summary>
    /// <returns></returns>
    public int HeroNum()
    {
        // Counts slots whose ID is above zero, so the default -1 is not counted.
        int num = 0;
        if (Hero1 > 0)
        {
            num++;
        }
        if (Hero2 > 0)
        {
            num++;
        }
        if (Hero3 > 0)
        {
            num++;
        }
        if (Hero4 > 0)
        {
            num++;
        }
        if (Hero5 > 0)
        {
            num++;
        }
        return num;
    }

    /// <summary>
    /// 获取玩家英雄ID通过索引。
    /// </summary>
    /// <param name="index">英雄索引</param>
    /// <returns></returns>
    public int GetHeroIDByIndex(int index)
    {
        // Index 0 and indices past slot 5 return 0 instead of throwing.
        if (index >= _Hero.Length || index <= 0)
        {
            return 0;
        }
        return _Hero[index].Value;
    }

    /// <summary>
    /// 获取玩家英雄的升级点数通过索引。
    /// </summary>
    /// <param name="index">英雄索引</param>
    /// <returns></returns>
    public int GetHeroPowerByIndex(int index)
    {
        if (index >= _Hero_Power.Length || index <= 0)
        {
            return 0;
        }
        return _Hero_Power[index].Value;
    }

    public void SetHeroID(int heroID, int heroIndex)
    {
        // Index 0 and indices past slot 5 are ignored, and nothing is saved.
        if (heroIndex >= _Hero.Length || heroIndex == 0)
        {
            return;
        }
        _Hero[heroIndex].Value = heroID;
        SetData(KEY_Hero[heroIndex], heroID);
    }

    public void SetHeroPower(int power, int heroIndex)
    {
        if (heroIndex >= _Hero_Power.Length || heroIndex == 0)
        {
            return;
        }
        _Hero_Power[heroIndex].Value = power;
        SetData(KEY_Hero_Power[heroIndex], power);
    }

    /// <summary>
    /// Writes the default only when the key has never been saved, so existing progress is kept.
    /// </summary>
    private void InitData(string key, int defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            SetData(key, defaultValue);
        }
    }

    private int GetData(string key)
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a pair that was never saved decodes
        // to 0 ^ 0 = 0.
        int getValue = PlayerPrefs.GetInt(key);
        int randomKey = PlayerPrefs.GetInt(key + KEY_Encry);
        // Only GetRealValue is used here; the new instance's own value plays no part.
        return new EncryInt(0).GetRealValue(getValue, randomKey);
    }

    private void SetData(string key, int value)
    {
        // Each save draws a new mask, so saving the same number twice stores different pairs. For
        // example, 1900 with mask 7 stores 1900 ^ 7 = 1899 and 7.
        EncryInt encryInt = new EncryInt(value);
        PlayerPrefs.SetInt(key, encryInt.EncryValue);
        PlayerPrefs.SetInt(key + KEY_Encry, encryInt.RandomKey);
    }
}
