/*
 * Spawns the current level's monsters from CSV spawn rules. On start it maps model types to the
 * normal and boss prefabs, and wraps each LevelMonsterCreaterCsvData row whose TollgateID equals
 * GameState.Level in a CreaterObj. On each creation check it asks every wrapper whether to spawn;
 * when one does, it copies that row's offsets into the base fields and builds a monster.
 * CreateMonster initializes the Monster script, pins a boss near the right screen edge with a
 * size-based scale, then applies the row's power-up and color.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MonsterCreaterWithCsv : EntityCreater
{
    public GameObject monsterModel_Normal;
    public GameObject monsterModel_Boss;

    private List<CreaterObj<LevelMonsterCreaterCsvData>> createrList = new List<CreaterObj<LevelMonsterCreaterCsvData>>();
    private Dictionary<int,GameObject> monsterModelType = new Dictionary<int,GameObject>();

    protected override void OnStart()
    {
        //小怪物模型类型和模型库对应关系
        monsterModelType.Add(0, monsterModel_Normal);
        // Only types 0 and 1 are mapped, so any other ModelType throws KeyNotFoundException when
        // that row spawns.
        monsterModelType.Add(1, monsterModel_Boss);
        var dict = CsvDataCached.GetCsvFileDatas<LevelMonsterCreaterCsvData>();
        List<LevelMonsterCreaterCsvData> listData = dict.Values.Where(t => t.TollgateID == GameState.Level).ToList();
        foreach (var data in listData)
        {
            createrList.Add(new CreaterObj<LevelMonsterCreaterCsvData>(data));
        }
    }

    protected override void OnCreateCheck(float deltaTime)
    {
        base.OnCreateCheck(deltaTime);
        foreach (var item in createrList)
        {
            var csvData = item.GetCsvData;
            // Convert.ToBoolean turns any non-zero IsFirstIgnoreCD into true.
            if (item.CheckCreate(deltaTime, System.Convert.ToBoolean(csvData.IsFirstIgnoreCD)))
            {
                // The offset fields are shared, so they are overwritten with each spawning row's
                // values.
                xOffset = csvData.xOffset;
                yOffset = csvData.yOffset;
                zOffset = csvData.zOffset;
                CreateMonster(csvData, monsterModelType[csvData.ModelType]);
            }
        }
        
    }
    /// <summary>
    /// 生成怪物
    /// </summary>
    /// <param name="csvData"></param>
    private void CreateMonster(LevelMonsterCreaterCsvData csvData,GameObject modelObj)
    {
        GameObject obj = CreateModelObj(modelObj);
        obj.SetActive(true);
        obj.tag = "Monster";
        var monsterScript = obj.GetComponent<Monster>();
        monsterScript.Init(csvData.MonsterModelID);

        SpriteRenderer monsterSR = obj.GetComponent<SpriteRenderer>();

        //BOSS 屏幕右上角显示，
        if (monsterScript.IsBoss)
        {
            
            float width = monsterSR.sprite.rect.width;
            // The scale shrinks wide boss sprites and grows narrow ones; a 200-pixel-wide sprite
            // gets 400 / 200 = 2.
            float scale = 400f / width;
            Vector2 screenPos = new Vector2(Screen.width - 133, 0);
            Vector3 viewportPos = Camera.main.ScreenToViewportPoint(screenPos);
            Vector3 worldPos = Camera.main.ViewportToWorldPoint(viewportPos);
            Vector3 pos = obj.transform.position;
            // Only x is taken from the converted point, 133 pixels left of the right screen edge;
            // y and z stay as spawned.
            obj.transform.position = new Vector3(worldPos.x, pos.y, pos.z);
            obj.transform.localScale = new Vector3(scale, scale, scale);
        }

        InitModelProp(obj, monsterScript);

        monsterScript.PowerUp(csvData.PowerUp);
        //Color 16进制代码
        monsterSR.color = GlobalColor.ToColor(csvData.Color);
        
    }

}
