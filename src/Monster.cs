/*
 * Enemy fighter built on FightEntity. It loads stats and rewards from the monster table, walks
 * left at MoveSpeed units per second, fires at targets tagged Hero and removes itself at the
 * left-center screen marker. On death it adds Prize to gold and broadcasts PrizePower and any
 * PrizeHeroID; a boss also hides its slider and broadcasts the win. A boss drives the HP slider
 * and label owned by the object named GameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class Monster : FightEntity
{
    #region 怪兽属性的封装

    EncryInt _Prize = new EncryInt(0);

    EncryInt _PrizePower = new EncryInt(0);

    EncryInt _PrizeHeroID = new EncryInt(0);

    EncryInt _MoveSpeed = new EncryInt(0);

    public int Prize
    {
        get { return _Prize.Value; }
        set { _Prize.Value = value; }
    }

    public int PrizePower
    {
        get { return _PrizePower.Value; }
        set { _PrizePower.Value = value; }
    }

    public int PrizeHeroID
    {
        get { return _PrizeHeroID.Value; }
        set { _PrizeHeroID.Value = value; }
    }

    public int MoveSpeed
    {
        get { return _MoveSpeed.Value; }
        set { _MoveSpeed.Value = value; }
    }
    bool _IsBoss;
    public bool IsBoss
    {
        get { return _IsBoss; }

    }

    /// <summary>
    /// boss ui对象
    /// </summary>
    Slider BossSliderHP;
    GameContoller gameController;
    #endregion

    /// <summary>
    /// A missing row leaves the monster without stats and inert. Boss setup runs after Init so that
    /// the slider gets the loaded MaxHP.
    /// </summary>
    public void Init(int ConfigID)
    {
        var c= CsvDataCached.GetCsvLineData<MonsterCsvData>(ConfigID);
        if (c == null) return;
        Prize = c.Prize;
        PrizePower = c.PrizePower;
        PrizeHeroID = c.PrizeHeroID;
        MoveSpeed = c.MoveSpeed;
        _IsBoss = System.Convert.ToBoolean(c.IsBoss);

        Init(c);
        if (_IsBoss)
        {
            gameController = GameObject.Find("GameController").GetComponent<GameContoller>();
            gameController.bossSliderHPObj.SetActive(true);
            BossSliderHP = gameController.bossSliderHPObj.GetComponent<Slider>();
            BossSliderHP.maxValue = MaxHP;
            BossSliderHP.minValue = 0;
            BossSliderHP.value = MaxHP;
            gameController.txtBossSliderHP.text = HP.ToString();
            Notify.Instance.Broadcast(NotifyEvents.EVENT_PlayMonsterBossComingAudio);
        }
    }


    protected override void OnLogic()
    {
        if (IsDead)
        {
            return;
        }
        if (bulletMgr != null)
        {
            bulletMgr.Logic();
        }
        // E.g. MoveSpeed 120 at 60 fps moves the monster 2 units left per frame.
        gameObject.transform.position = new Vector3(gameObject.transform.position.x - (MoveSpeed * Time.deltaTime), gameObject.transform.position.y, gameObject.transform.position.z);
        if (gameObject.transform.position.x <= Direction.GetScreenVector3(Direction.SCREEN_LeftCenter).x)
        {
            // KillMe runs OnDead, so a monster leaving the screen also pays its rewards, and a
            // boss that does so broadcasts the win.
            KillMe();
        }

    }
    protected override void OnAtk(int bulletIndex)
    {
        base.OnAtk(bulletIndex);
        if (IsDead||bulletMgr==null)
        {
            return;
        }
        // Fires at targets tagged Hero, passing -1 where Hero passes its 直线 value.
        bulletMgr.Fire(this.gameObject.transform.position, _BulletID[bulletIndex].Value, Atk, -1, "Hero");

    }

    protected override void OnHurt()
    {
        base.OnHurt();
        // Runs on every Hurt call, heals and the killing hit included.
        Notify.Instance.Broadcast(NotifyEvents.EVENT_PlayMonsterHurt);
        RefreshSliderUI();

    }
    protected override void OnDead()
    {
        base.OnDead();
        PlayerData.Instance.Gold += Prize;
        Notify.Instance.Broadcast(NotifyEvents.EVENT_PrizeHeroPower, new NotifyData().Push("PrizePower", PrizePower));
        Notify.Instance.Broadcast(NotifyEvents.EVENT_PlayMonsterDeadAudio);
        if (PrizeHeroID > 0)
        {
            Notify.Instance.Broadcast(NotifyEvents.EVENT_PrizeHero, new NotifyData().Push("PrizeHeroID", PrizeHeroID));
        }
        if (_IsBoss)
        {
            gameController.bossSliderHPObj.SetActive(false);
            Notify.Instance.Broadcast(NotifyEvents.EVENT_GameWin);

        }


    }
    private void AddChallenge()
    {

        PowerUp(GameState.Hard);
    }

    private void RefreshSliderUI()
    {
        if (_IsBoss)
        {
            BossSliderHP.maxValue = MaxHP;
            BossSliderHP.value = HP;
            gameController.txtBossSliderHP.text = HP.ToString();
        }
    }
    /// <summary>
    /// The value counts both as a flat amount and as a percent. E.g. 10 adds 10 to BaseAtk, 7 to
    /// BaseDef, and 10% to BaseMaxHP (200 to 220), Prize and PrizePower. Init must run first to
    /// build the cooldown arrays.
    /// </summary>
    public void PowerUp(int value)
    {
        float percent = value / 100f;
        BaseAtk += (value);
        BaseMaxHP = BaseMaxHP + (int)(BaseMaxHP * percent);
        BaseDef += (int)(value * 0.7f);
        Prize = Prize + (int)(percent * Prize);
        PrizePower = PrizePower + (int)(percent * PrizePower);
        for (int i = 0; i < _BaseAtkCD.Length; i++)
        {
            _BaseAtkCD[i].Value -= value*2;
            // Each base cooldown drops by 2 × value ms, floored at 100, e.g. 300 − 20 = 280.
            if (_BaseAtkCD[i].Value <= 100)
            {
                _BaseAtkCD[i].Value = 100;
            }
            _AtkCD[i].Value = _BaseAtkCD[i].Value;
        }

        // Current stats reset to the new bases, so HP refills and running buffs are dropped.
        Atk = BaseAtk;
        HP = BaseMaxHP;
        MaxHP = BaseMaxHP;
        Def = BaseDef;
        RefreshSliderUI();
        RefreshUI();
    }
    
}
