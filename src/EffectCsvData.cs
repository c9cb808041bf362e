/*
 * Row data for an effect: name, model and music IDs, duration, two integer lock flags.
 */
using UnityEngine;

public class EffectCsvData:BaseCsvData
{
    public string Name { get; set; }

    public int ModelID { get; set; }

    public int MusicID { get; set; }

    public int ContinueTime { get; set; }

    public int IsLockHero { get; set; }

    public int IsLockMonster { get; set; }

}
