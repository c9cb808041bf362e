/*
 * Row base for fighters; AtkCD and BulletID stay strings, unlike the integer stats.
 */
using UnityEngine;

public class FightEntityCsvData:BaseCsvData
{
    public string Name { get; set; }

    public int ModelID { get; set; }

    public int HP { get; set; }

    public int Atk { get; set; }

    public int Def { get; set; }

    public string AtkCD { get; set; }

    public string BulletID { get; set; }

}
