/*
 * Monster spawn rule; ModelType chooses the normal or boss prefab.
 */
using UnityEngine;

public class LevelMonsterCreaterCsvData:LevelCreaterCsvData
{
    public int MonsterModelID { get; set; }

    public int ModelType { get; set; }

    public int PowerUp { get; set; }

    public int IsFirstIgnoreCD { get; set; }

    public string Color { get; set; }
}
