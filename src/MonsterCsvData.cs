using UnityEngine;

public class MonsterCsvData:FightEntityCsvData
{

    /// <summary>
    /// Int flag from the table rather than a bool, like the other yes/no columns.
    /// </summary>
    public int IsBoss { get; set; }

    /// <summary>
    /// 怪物在一个周期的攻击数量
    /// </summary>
    public int AtkNum { get; set; }

    /// <summary>
    /// 怪物赠送金币范围
    /// </summary>
    public int Prize { get; set; }

    /// <summary>
    /// 怪物赠送英雄威力范围
    /// </summary>
    public int PrizePower { get; set; }

    /// <summary>
    /// 怪物赠送英雄ID
    /// </summary>
    public int PrizeHeroID { get; set; }

    /// <summary>
    /// 怪物移动时的速度
    /// </summary>
    public int MoveSpeed { get; set; }
}
