using UnityEngine;

/// <summary>
/// Hero row: adds type, upgrade experience and goods activation to the fighting columns.
/// </summary>
public class HeroCsvData:FightEntityCsvData
{
    /// <summary>
    /// 英雄类型，战士，射手。。。。。
    /// </summary>
    public int HeroType { get; set; }
    /// <summary>
    /// 升级经验
    /// </summary>
    public int UpgradeExp { get; set; }

    /// <summary>
    /// 货物激活方式：0 战斗倒计时结束激活，1 战斗开始激活。
    /// </summary>
    public int IsGoodsActive { get; set; }
    
}
