/*
 * Spawn rule that also names the goods bullet to create.
 */
using UnityEngine;

public class LevelBulletCreaterCsvData:LevelCreaterCsvData
{
    public int GoodsBulletID { get; set; }
}
