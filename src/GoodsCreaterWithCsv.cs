/*
 * Spawns goods bullets from CSV rows. OnStart creates one CreaterObj for each LevelBulletCreater
 * row whose TollgateID matches GameState.Level. On each timer check, every creator is asked
 * whether to fire, with the first-time ignore turned on, so each row can fire on its first check
 * before its StartTime or CD. A row that fires shoots its own GoodsBulletID from a random nearby
 * point.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GoodsCreaterWithCsv : EntityCreater
{
    public GameObject bulletModel;
    List<CreaterObj<LevelBulletCreaterCsvData>> createrList = new List<CreaterObj<LevelBulletCreaterCsvData>>();

    protected override void OnStart()
    {

        var dic = CsvDataCached.GetCsvFileDatas<LevelBulletCreaterCsvData>();
        var levelBC = dic.Values.Where(t => t.TollgateID == GameState.Level).ToList();
        foreach (var item in levelBC)
        {
            createrList.Add(new CreaterObj<LevelBulletCreaterCsvData>(item));
        }
    }


    protected override void OnCreateCheck(float deltaTime)
    {
        base.OnCreateCheck(deltaTime);
        foreach (var creater in createrList)
        {
            if (creater.CheckCreate(deltaTime, true))
            {
                LevelBulletCreaterCsvData csvData = creater.GetCsvData;
                BulletManage.Instance(bulletModel).Fire(GetOffsetVector3(), csvData.GoodsBulletID, 0, -1, "Hero");
            }
        }
    }
}
