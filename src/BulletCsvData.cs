using UnityEngine;

/// <summary>
/// Row of the bullet table. Yes/no columns such as IsGoods stay ints, and the Per columns are
/// whole-number percentages.
/// </summary>
public class BulletCsvData:EntityCsvData
{

    public string MoveType { get; set; }

    public int Num { get; set; }

    public int Speed { get; set; }

    public int EffectID { get; set; }

    /// <summary>
    /// 是否是货物子弹
    /// </summary>
    public int IsGoods { get; set; }

    /// <summary>
    /// 增加威力的数值
    /// </summary>
    public int PowerAdd { get; set; }

    /// <summary>
    /// 攻击力增加数值
    /// </summary>
    public int AtkAdd { get; set; }

    /// <summary>
    /// 生命值增加数值
    /// </summary>
    public int HPAdd { get; set; }

    /// <summary>
    /// 防御增加数值
    /// </summary>
    public int DefAdd { get; set; }

    /// <summary>
    /// 攻速冷却减少值
    /// </summary>
    public int AtkCDSub { get; set; }

    /// <summary>
    /// 攻击力增加百分比
    /// </summary>
    public int AtkAddPer { get; set; }

    /// <summary>
    /// 生命值增加百分比
    /// </summary>
    public int HPAddPer { get; set; }

    /// <summary>
    /// 防御增加百分比
    /// </summary>
    public int DefAddPer { get; set; }

    /// <summary>
    /// 攻速冷却增加百分比
    /// </summary>
    public int AtkCDSubPer { get; set; }

    /// <summary>
    /// 更改子弹外观ID 1为英雄，2为金币
    /// </summary>
    public int ChangeBulletID { get; set; }

    /// <summary>
    /// 持续几秒
    /// </summary>
    public int ContinueTime { get; set; }

    /// <summary>
    /// 临时英雄ID
    /// </summary>
    public int TempHeroID { get; set; }

    /// <summary>
    /// 缩放比例
    /// </summary>
    public float Scale { get; set; }

    /// <summary>
    /// 英雄类型改变，炸毁什么英雄
    /// </summary>
    public int HeroType { get; set; }
}
