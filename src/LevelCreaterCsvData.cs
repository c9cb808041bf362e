/*
 * Base spawn rule: start time, cooldown, rate, cap and offsets, tied to one tollgate through
 * TollgateID.
 */
using UnityEngine;

public class LevelCreaterCsvData:BaseCsvData
{
    public float StartTime { get; set; }

    public float CreateCD { get; set; }

    public float CreateRate { get; set; }

    public int TollgateID { get; set; }

    public int MaxNum { get; set; }

    /// <summary>
    /// 生成对象横向偏移量
    /// </summary>
    public int xOffset { get; set; }

    /// <summary>
    /// 生成对象纵向偏移量
    /// </summary>
    public int yOffset { get; set; }

    /// <summary>
    /// 生成对象深度偏移量
    /// </summary>
    public int zOffset { get; set; }
}
