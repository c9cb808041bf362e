/*
 * Row data for a skill: name, owning hero, music, duration, icon, gold cost and the tollgate ID
 * that unlocks it.
 */
using UnityEngine;

public class SkillCsvData:BaseCsvData
{
    public string Name { get; set; }

    public int HeroID { get; set; }

    public int MusicID { get; set; }

    public int ContinueTime { get; set; }

    public int IconID { get; set; }

    /// <summary>
    /// 购买技能消耗金币
    /// </summary>
    public int CostGold { get; set; }

    public int UnlockTollgateID { get; set; }
}
