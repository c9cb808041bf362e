/*
 * Player fighter built on FightEntity. It loads stats from the hero table for a PlayerData slot
 * and gains Power from monster-kill broadcasts and item pickups. When Power reaches UpgradeExp it
 * moves to row ConfigID + 1000 and saves that ID for slots 1 to 5. Items can also swap in a
 * temporary config, pausing the game for half a second while it loads and reverting through the
 * TempHeroID timer. On death it lowers GameState.HeroNum and broadcasts game failure at zero.
 */
using UnityEngine;

public class Hero : FightEntity
{
    EncryInt _UpgradeExp = new EncryInt(0);

    EncryInt _HeroType = new EncryInt(0);

    public int UpgradeExp
    {
        get
        {
            return _UpgradeExp.Value;
        }
        set
        {
            _UpgradeExp.Value = value;

        }
    }

    public int HeroType
    {
        get
        {
            return _HeroType.Value;
        }
        set
        {
            _HeroType.Value = value;

        }
    }

    public GameObject heroChangeParticle;
    public GameObject heroUpgradeParticle;




    /// <summary>
    /// Stays -1 until Init; it picks the PlayerData slot that is read and written, and HeroUpgrade
    /// stores IDs only for slots 1 to 5.
    /// </summary>
    public int heroIndex = -1;
    bool isUpgrading = false;

    /// <summary>
    /// 初始化配置表
    /// </summary>
    /// <param name="ConfigID"></param>
    private void InitConfig(int ConfigID)
    {
        var c = CsvDataCached.GetCsvLineData<HeroCsvData>(ConfigID);
        if (c == null) return;
        HeroType = c.HeroType;
        UpgradeExp = c.UpgradeExp;
        MaxPower = UpgradeExp;
        IsGoodsActive = c.IsGoodsActive;
        Init(c);

    }


    /// <summary>
    /// Monsters broadcast PrizeHeroPower on death. Every living hero adds the full amount, saves it
    /// to PlayerData and checks for an upgrade.
    /// </summary>
    protected override void OnStart()
    {
        Notify.Instance.AddObserver(GetInstanceID(), NotifyEvents.EVENT_PrizeHeroPower, (data) =>
         {
             if (IsDead) return;
             int PrizePower = data.GetIntData("PrizePower");
             Power += PrizePower;
             PlayerData.Instance.SetHeroPower(Power, heroIndex);

             RefreshUI();
             CheckHeroUpgrade();
         }, 0);

    }
   

    public void Init(int _heroIndex)
    {
        this.heroIndex = _heroIndex;
        var cID = PlayerData.Instance.GetHeroIDByIndex(heroIndex);
        if (cID > 0)
        {
            //进化之后卡牌会丢失 导致重复进化
            Power = PlayerData.Instance.GetHeroPowerByIndex(heroIndex);
            InitConfig(cID);
        }
        else Power = 0;

    }
    public void InitWithHeroID(int heroID)
    {
        this.heroIndex = 0;
        if (heroID > 0)
        {
            Power = 0;
            InitConfig(heroID);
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
    }

    protected override void OnAtk(int bulletIndex)
    {
        base.OnAtk(bulletIndex);
        // Fires the slot's current bullet ID at targets tagged Monster.
        bulletMgr.Fire(this.gameObject.transform.position, _BulletID[bulletIndex].Value, Atk, (int)Const.子弹类型.直线, "Monster");

    }



    protected override void OnHurt()
    {
        base.OnHurt();
    }

    protected override void OnDead()
    {
        base.OnDead();
        // Skips the HeroNum and observer bookkeeping for a slot with no stored hero ID.
        if (PlayerData.Instance.GetHeroIDByIndex(heroIndex) <= 0) { 
            return;
        }
        Notify.Instance.RemoveObserver(GetInstanceID(),null);
        GameState.HeroNum--;
        if (GameState.HeroNum <= 0)
            Notify.Instance.Broadcast(NotifyEvents.EVENT_GameFail);
    }

    protected override void OnGoodsEffect(Bullet goodsBullet)
    {
        if (isUpgrading || IsChangingConfig || IsGoodsActive <= 0)
        {
            return;
        }
        #region 英雄经验变化
        // E.g. PowerAdd 10 adds 10 for a matching HeroType and removes 5 otherwise, floored at 0.
        if (!IsChangingConfig && goodsBullet.IsGoods > 0 && MaxPower < 9999999)
        {
            if (goodsBullet.HeroType != HeroType)
            {
                Power -= goodsBullet.PowerAdd / 2;
                Power = (Power < 0) ? 0 : Power;
            }
            else
            {
                Power += goodsBullet.PowerAdd;
                CheckHeroUpgrade();
            }
            PlayerData.Instance.SetHeroPower(Power, heroIndex);

        }
        #endregion

        #region 英雄配置临时替换
        if (goodsBullet.TempHeroID != 0 && !isUpgrading)
        {
            TimeCounter_TempHeroID.ForceCallback();//强行回调一遍
            //记录当前英雄ID
            BaseConfigID = this.ConfigID;
            ConfigID = goodsBullet.TempHeroID;
            IsChangingConfig = true;
            Instantiate(heroUpgradeParticle, transform.position, transform.rotation);
            GameState.IsPause = true;
            Notify.Instance.Broadcast(NotifyEvents.EVENT_PlayChangeHeroAudio);
            // Update skips timers while IsPause is set, so the pause does not count and the
            // temporary config lasts ContinueTime + 0.5 s after ChangeHero loads it. Meanwhile
            // IsChangingConfig blocks this hook until the revert.
            TimeCounter_TempHeroID.Start(goodsBullet.ContinueTime + .5f);
            Invoke("ChangeHero", .5f);


        }
        #endregion
    }

    /// <summary>
    /// 影响英雄配置 停用计数时间
    /// </summary>
    private void ChangeHero()
    {
        // Loads the temporary ID only if the hero table has that row, then unpauses.
        InitConfig(ConfigID);
        Instantiate(heroChangeParticle, transform.position, transform.rotation);
        GameState.IsPause = false;
    }
    private void CheckHeroUpgrade()
    {

        // E.g. with UpgradeExp 100 and Power 120, ConfigID 1002 moves to row 2002 and Power resets
        // to 0, so the extra 20 is lost; with no next row, Power keeps growing.
        if (Power >= UpgradeExp && !IsChangingConfig)
        {//升级条件成功
            var heroNext = CsvDataCached.GetCsvLineData<HeroCsvData>(ConfigID + 1000);
            if (heroNext == null) return;
            Power = 0;
            ConfigID = ConfigID + 1000;
            // BaseConfigID follows the upgrade, so a later temporary-config revert returns to the
            // new row.
            BaseConfigID = ConfigID;
            isUpgrading = true;
            Notify.Instance.Broadcast(NotifyEvents.EVENT_PlayHeroUpgradeAudio);
            Instantiate(heroUpgradeParticle, transform.position, transform.rotation);
            HeroUpgrade();


        }

    }
    private void HeroUpgrade()
    {
        InitConfig(ConfigID);
        if (heroIndex == 1)
            PlayerData.Instance.Hero1 = ConfigID;
        else if (heroIndex == 2)
            PlayerData.Instance.Hero2 = ConfigID;
        else if (heroIndex == 3)
            PlayerData.Instance.Hero3 = ConfigID;
        else if (heroIndex == 4)
            PlayerData.Instance.Hero4 = ConfigID;
        else if (heroIndex == 5)
            PlayerData.Instance.Hero5 = ConfigID;
        isUpgrading = false;
    }

    /// <summary>
    /// Runs from ReSetHeroConfig on every load, the revert included, so HeroType and MaxPower track
    /// the loaded row; config equals ConfigID there.
    /// </summary>
    protected override void OnResetConfig(int config)
    {
        base.OnResetConfig(config);
        var c = CsvDataCached.GetCsvLineData<HeroCsvData>(ConfigID);
        if (c == null) return;
        HeroType = c.HeroType;
        UpgradeExp = c.UpgradeExp;
        MaxPower = UpgradeExp;
        IsGoodsActive = c.IsGoodsActive;
    }
}
