/*
 * Base combat component shared by Hero and Monster. It loads stats from a CSV row, fires on
 * per-slot cooldowns, applies damage and item buffs, and keeps UI widgets in step. Most stats are
 * EncryInt pairs: a current value and a Base value that the buff timers restore. Update does
 * nothing until Init has run; after that, each frame runs the cooldowns and the OnLogic hook, then
 * ticks every buff timer. Subclasses react through the virtual On* hooks.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FightEntity : Entity {
    protected EncryInt _HP = new EncryInt(0);
    protected EncryInt _MaxHP = new EncryInt(0);
    protected EncryInt _BaseMaxHP = new EncryInt(0);
    protected EncryInt _BaseDef = new EncryInt(0);
    protected EncryInt _Def = new EncryInt(0);
    protected EncryInt _Atk = new EncryInt(0);
    protected EncryInt _BaseAtk = new EncryInt(0);
    protected EncryInt _BaseConfigID = new EncryInt(0);
    /// <summary>
    /// One entry per attack slot: cooldowns in milliseconds and bullet IDs. The _Base copies hold
    /// the configured values that the buff timers copy back, and ReSetHeroConfig creates all four
    /// arrays.
    /// </summary>
    protected EncryInt[] _AtkCD;
    protected EncryInt[] _BulletID;
    protected EncryInt[] _BaseAtkCD;
    protected EncryInt[] _BaseBulletID;
    protected EncryInt _Power = new EncryInt(0);
    protected EncryInt _MaxPower = new EncryInt(0);
    /// <summary>
    /// Starts at 1; GoodsEffect ignores every item while it is 0 or less.
    /// </summary>
    protected EncryInt _IsGoodsActive = new EncryInt(1);

    /// <summary>
    /// True while Hero has a temporary config in place; the TempHeroID timer's callback clears it.
    /// </summary>
    protected bool IsChangingConfig;

    private Vector3 BaseScaleVector3;
    #region 时间计数器相关
    private TimeCounter TimeCounter_AtkAdd;
    private TimeCounter TimeCounter_DefAdd;
    private TimeCounter TimeCounter_AtkCDSub;
    private TimeCounter TimeCounter_ChangeBulletID;
    protected TimeCounter TimeCounter_TempHeroID;
    protected TimeCounter TimeCounter_Scale;
    private List<TimeCounter> TimeCounterList = new List<TimeCounter>();

    #endregion

    /// <summary>
    /// Each callback restores one stat from its Base copy. GoodsEffect forces the callback, applies
    /// the buff and restarts the timer, so a new buff of one kind replaces the running one rather
    /// than stacking. The 1f is only a default that a positive Start argument replaces.
    /// </summary>
    public FightEntity()
    {
        TimeCounter_AtkAdd = new TimeCounter(1f, () =>
        {
            Atk = BaseAtk;
        });
        TimeCounter_DefAdd = new TimeCounter(1f, () =>
        {
            Def = BaseDef;
        });
        TimeCounter_AtkCDSub = new TimeCounter(1f, () =>
        {
            for (int i = 0; i < _AtkCD.Length; i++)
            {
                _AtkCD[i].Value = _BaseAtkCD[i].Value;
            }
        });
        TimeCounter_ChangeBulletID = new TimeCounter(1f, () =>
        {
            for (int i = 0; i < _BulletID.Length; i++)
            {
                _BulletID[i].Value = _BaseBulletID[i].Value;
            }
        });
        // Reverts a temporary config: with a non-zero BaseConfigID it reloads that row from the
        // hero table, or else the monster table. Init then resets Atk, Def, HP and the slot
        // arrays.
        TimeCounter_TempHeroID = new TimeCounter(1f, () =>
        {
            if (BaseConfigID != 0)
            {
                ConfigID = BaseConfigID;
                FightEntityCsvData csvData = CsvDataCached.GetCsvLineData<HeroCsvData>(ConfigID);
                if (csvData == null)
                {
                    csvData = CsvDataCached.GetCsvLineData<MonsterCsvData>(ConfigID);
                }
                Init(csvData);
                IsChangingConfig = false;
            }
        });
        TimeCounter_Scale = new TimeCounter(1f, () =>
        {
            this.transform.localScale = BaseScaleVector3;
        });
        TimeCounterList.Add(TimeCounter_AtkAdd);
        TimeCounterList.Add(TimeCounter_DefAdd);
        TimeCounterList.Add(TimeCounter_AtkCDSub);
        TimeCounterList.Add(TimeCounter_ChangeBulletID);
        TimeCounterList.Add(TimeCounter_TempHeroID);
        TimeCounterList.Add(TimeCounter_Scale);
    }

    #region 通用 

    /// <summary>
    /// Set only by Hurt on death; Update stops once it is true.
    /// </summary>
    protected bool _IsDead = false;
    public int HP
    {
        get
        {
            return _HP.Value;
        }
        set
        {
            _HP.Value = value;

        }
    }
    public int MaxHP
    {
        get
        {
            return _MaxHP.Value;
        }
        set
        {
            _MaxHP.Value = value;

        }
    }
    public int BaseMaxHP
    {
        get { return _BaseMaxHP.Value; }
        set { _BaseMaxHP.Value = value; }
    }

    public int Atk
    {
        get
        {
            return _Atk.Value;
        }
        set
        {
            _Atk.Value = value;
            if (txtAtk != null)
            {
                txtAtk.text = "攻：" + value.ToString();

            }
        }
    }
    public int BaseAtk
    {
        get { return _BaseAtk.Value; }
        set { _BaseAtk.Value = value; }
    }
    public int Def
    {
        get
        {
            return _Def.Value;
        }
        set
        {
            _Def.Value = value;
            if (txtDef != null)
            {
                txtDef.text = "防：" + value;

            }
        }
    }
    public int BaseDef
    {
        get { return _BaseDef.Value; }
        set { _BaseDef.Value = value; }
    }
    public int BaseConfigID
    {
        get { return _BaseConfigID.Value; }
        set { _BaseConfigID.Value = value; }
    }

    public int Power
    {
        get
        {
            return _Power.Value;
        }
        set
        {
            _Power.Value = value;

        }
    }

    public int MaxPower
    {
        get
        {
            return _MaxPower.Value;
        }
        set
        {
            _MaxPower.Value = value;

        }
    }

    public int IsGoodsActive
    {
        get { return _IsGoodsActive.Value; }
        set { _IsGoodsActive.Value = value; }
    }

    public bool IsDead
    {
        get { return _IsDead; }
       
    }

    #endregion

    #region UI 引用
    public Slider sliderHP;
    public Text txtHP;

    public Text txtPower;
    public Slider sliderPower;

    public Text txtAtk;
    public Text txtDef;
    public Text txtLevel;
    #endregion

    #region 子弹相关
    protected BulletManage bulletMgr
    {
        get
        {
            return BulletManage.Instance(bulletModel);
        }
    }

    public GameObject bulletModel;

    public GameObject deadParticle;
    #endregion



    void Update()
    {
        // A pause also freezes the buff timers.
        if (IsDead || GameState.IsPause || AtkTimeCounter == null) {

            return;
        }
        Logic(Time.deltaTime);
        foreach (var item in TimeCounterList)
        {
            item.Logic(Time.deltaTime);
        }

    }
    FightEntityCsvData mCsvData;
    /// <summary>
    /// Takes the current localScale as the base the Scale timer returns to, so a call while a Scale
    /// buff is active keeps the enlarged scale as the base.
    /// </summary>
    public void Init(FightEntityCsvData mCsvData)
    {
        BaseScaleVector3 = transform.localScale;
        this.mCsvData = mCsvData;
        ReSetHeroConfig(mCsvData);
    }

    /// <summary>
    /// Loads current and Base stats from the row, so HP is refilled to the row's HP and any buff
    /// values are dropped.
    /// </summary>
    private void ReSetHeroConfig(FightEntityCsvData mCsvData)
    {
            
        ConfigID = mCsvData.ID;
        Name = mCsvData.Name;
        HP = mCsvData.HP;
        MaxHP = mCsvData.HP;
        Atk = mCsvData.Atk;
        Def = mCsvData.Def;
        ModelID = mCsvData.ModelID;

        BaseMaxHP = MaxHP;
        BaseDef = Def;
        BaseAtk = Atk;
        // The two lists are '|'-separated and paired by index: "500|1000" with "3|7" fires bullet
        // 3 every 0.5 s and bullet 7 every 1 s. The loop counts AtkCD entries, so BulletID needs
        // at least as many.
        var cdStrArray = mCsvData.AtkCD.Split('|');
        var bulletStrArray = mCsvData.BulletID.Split('|');
        _AtkCD = new EncryInt[cdStrArray.Length];
        _BulletID = new EncryInt[bulletStrArray.Length];
        _BaseAtkCD = new EncryInt[cdStrArray.Length];
        _BaseBulletID = new EncryInt[bulletStrArray.Length];
        for (int i = 0; i < cdStrArray.Length; i++)
        {
            int cd = System.Convert.ToInt32(cdStrArray[i]);
            int bulletId = System.Convert.ToInt32(bulletStrArray[i]);
            _AtkCD[i] = new EncryInt(cd);
            _BaseAtkCD[i] = new EncryInt(cd);

            _BulletID[i] = new EncryInt(bulletId);
            _BaseBulletID[i] = new EncryInt(bulletId);
        }
        // A fresh zeroed array restarts every slot's cooldown and lets Update run; the model, the
        // subclass hook and the UI refresh then see the new stats.
        AtkTimeCounter = new float[cdStrArray.Length];
        InitModel();
        OnResetConfig(ConfigID);
        RefreshUI();

    }

    /// <summary>
    /// 攻击计时时间数组
    /// </summary>
    private float[] AtkTimeCounter;

    /// <summary>
    /// 
    /// 计时器  用来记录没一段逻辑计时
    /// </summary>
    private float logicTimeCounter = 0;
    

    private void Logic(float deltaTime)
    {
        //攻击逻辑
        for (int i = 0; i < AtkTimeCounter.Length; i++)
        {
            // The frame that reaches the cooldown only adds time, and the next frame fires, so 500
            // ms at 60 fps fires about every 31 frames; a cooldown of 0 or less fires every frame.
            if (AtkTimeCounter[i] >= _AtkCD[i].Value / 1000f)
            {
                AtkTimeCounter[i] = 0;//置零重新计时
                OnAtk(i);
            }
            else
            {
                AtkTimeCounter[i] += deltaTime;
            }
        }

        // OnLogic runs after the slots fire, on each frame that Update lets through.
        OnLogic();
    }

    //受伤扣血逻辑
    public bool Hurt(int value)
    {
        // Positive values are damage reduced by Def and floored at 0, e.g. 30 against Def 10 deals
        // 20 and against Def 40 deals 0; negative values heal and skip Def.
        if (value > 0)
        {
            value -= Def;
            if (value <= 0) {
                value = 0;
            }
        }
       
        HP -= value;
        // Death comes when HP reaches 0 or goes below it.
        if (HP <= 0)
        {
            HP = 0;
            // OnHurt still runs on the killing hit, then KillMe; the true return tells the caller
            // that this hit killed.
            _IsDead = true;
            OnHurt();
            if (deadParticle != null)
            {
                Instantiate(deadParticle, transform.position, transform.rotation);
                KillMe();
            }
            else {
                KillMe();

            }

            return true;
        }
        if (HP > MaxHP)
        {
            HP = MaxHP;
        }
        OnHurt();

        return false;
    }

    /// <summary>
    /// 特效逻辑
    /// </summary>
    /// <param name="goodsBullet"></param>
    public void GoodsEffect(Bullet goodsBullet)
    {
        if (IsGoodsActive <= 0)
        {
            return;
        }
        // The subclass hook runs before any buff, so a config that Hero reloads there gets these
        // buffs on top.
        OnGoodsEffect(goodsBullet);

        //攻击增益
        if (goodsBullet.AtkAdd != 0)
        {
            TimeCounter_AtkAdd.ForceCallback();//强行回调一遍
            // Since the forced restore runs first, BaseAtk 50 and two +10 pickups give 60, not 70.
            // An item with both AtkAdd and AtkAddPer ends with only the percent applied to the
            // base, because that branch forces the restore again.
            Atk += goodsBullet.AtkAdd;
            // Start keeps the timer's previous duration when ContinueTime is 0 or less.
            TimeCounter_AtkAdd.Start(goodsBullet.ContinueTime);
        }

        //防御增益
        if (goodsBullet.DefAdd != 0)
        {
            TimeCounter_DefAdd.ForceCallback();//强行回调一遍
            Def += goodsBullet.DefAdd;
            TimeCounter_DefAdd.Start(goodsBullet.ContinueTime);
        }
        //回血
        if (goodsBullet.HPAdd != 0)
        {
            // The negative value heals through Hurt, skipping Def and capped at MaxHP.
            Hurt(-goodsBullet.HPAdd);
        }
        //攻击速度增益
        if (goodsBullet.AtkCDSub != 0)
        {
            TimeCounter_AtkCDSub.ForceCallback();//强行回调一遍
            for (int i = 0; i < _AtkCD.Length; i++)
            {
                // Flat cut in milliseconds, e.g. 500 − 100 = 400, with no floor here.
                _AtkCD[i].Value -= goodsBullet.AtkCDSub;
            }
            TimeCounter_AtkCDSub.Start(goodsBullet.ContinueTime);
        }
        //攻击加成百分比
        if (goodsBullet.AtkAddPer != 0)
        {
            TimeCounter_AtkAdd.ForceCallback();//强行回调一遍
            // The cast truncates, e.g. Atk 80 at 25% becomes 100, while Atk 7 at 10% stays 7.
            Atk = Atk + (int)(Atk * (goodsBullet.AtkAddPer / 100f));
            TimeCounter_AtkAdd.Start(goodsBullet.ContinueTime);
        }
        //防御加成百分比
        if (goodsBullet.DefAddPer != 0)
        {
            TimeCounter_DefAdd.ForceCallback();//强行回调一遍
            Def = Def + (int)(Def * (goodsBullet.DefAddPer / 100f));
            TimeCounter_DefAdd.Start(goodsBullet.ContinueTime);
        }
        //回多少百分比的血 这里是减
        if (goodsBullet.HPAddPer != 0)
        {
            int addHp = -(int)((BaseMaxHP) * (goodsBullet.HPAddPer / 100f));
            // A positive HPAddPer heals, e.g. BaseMaxHP 200 at 10% gives -20. A negative one
            // damages, capped at HP - 1 before Def, so at least 1 HP is left.
            if (addHp >= HP) {
                addHp = HP - 1;
            }
            Hurt( addHp);
        }
        //攻击速度加成百分比
        if (goodsBullet.AtkCDSubPer != 0)
        {
            TimeCounter_AtkCDSub.ForceCallback();//强行回调一遍
            for (int i = 0; i < _AtkCD.Length; i++)
            {
                // Proportional cut, e.g. 1000 ms at 20% becomes 800.
                _AtkCD[i].Value -= (int)(_AtkCD[i].Value * (goodsBullet.AtkCDSubPer / 100f));
            }
            TimeCounter_AtkCDSub.Start(goodsBullet.ContinueTime);
        }
        //子弹替换 比如更换英雄子弹 或者怪物  
        if (goodsBullet.ChangeBulletID != 0)
        {
            TimeCounter_ChangeBulletID.ForceCallback();//强行回调一遍
            for (int i = 0; i < _BulletID.Length; i++)
            {
                // Every slot fires the item's bullet until the timer puts the base IDs back.
                _BulletID[i].Value = goodsBullet.ChangeBulletID;

            }
            TimeCounter_ChangeBulletID.Start(goodsBullet.ContinueTime);

        }
        //放大缩小
        if (goodsBullet.Scale != 0)
        {
            TimeCounter_Scale.ForceCallback();
            // Scale is absolute rather than a multiple of the base, e.g. 2 sets (2, 2, 2) whatever
            // the base scale is.
            this.transform.localScale = new Vector3(goodsBullet.Scale, goodsBullet.Scale, goodsBullet.Scale);
            TimeCounter_Scale.Start(goodsBullet.ContinueTime);

        }
        RefreshUI();
    }


    protected void RefreshUI()
    {
        if (sliderHP != null) {
            sliderHP.maxValue = MaxHP;
            sliderHP.value = HP;
        }
        if (sliderPower != null) {
            sliderPower.maxValue = MaxPower;
            sliderPower.value = Power;
            if (txtPower != null) {
                txtPower.text = Power + string.Empty;
            }
            // A MaxPower above 999999 hides the power bar.
            if (MaxPower > 999999)
                sliderPower.gameObject.SetActive(false);
            else
                sliderPower.gameObject.SetActive(true);

        }
        if (txtHP != null)
        {
            txtHP.text = HP + string.Empty;
        }
        if (txtLevel != null)
        {
            // Integer division, e.g. ConfigID 3005 shows Lv.3, matching Hero's upgrade step of
            // 1000.
            txtLevel.text = "Lv." + ConfigID / 1000;
        }        
    }


    /// <summary>
    /// OnDead runs before Entity's KillMe; when this is called without Hurt, IsDead stays false.
    /// </summary>
    protected override void KillMe()
    {
        OnDead();
        base.KillMe();
    }

    #region 子类回调集合，子类初始化 update结束调用
    /// <summary>
    /// 逻辑重置
    /// </summary>
    /// <param name="config"></param>
    protected virtual void OnResetConfig(int config)
    {

    }
    protected virtual void OnLogic()
    {
    }

    protected virtual void OnAtk(int bulletIndex)
    {
    }

    protected virtual void OnHurt()
    {
        RefreshUI();
    }

    protected virtual void OnDead()
    {
    }

    protected virtual void OnGoodsEffect(Bullet goodsBullet)
    {
    }
    #endregion


    private void TimeCounter_AtkAddComplete()
    {
 
    }
}
