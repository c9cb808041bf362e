/*
 * Row data for a level: name, background model, music, guide and star strings.
 */
using UnityEngine;

public class LevelsCsvData:BaseCsvData
{
    public string Name { get; set; }

    public int BGModelID { get; set; }

    public int BGM { get; set; }

    public string NewerGuide { get; set; }

    /// <summary>
    /// 关卡5星价格
    /// </summary>
    public string Star { get; set; }

}
