/*
 * On each timer check, spawns one copy of modelObj at a random offset set by the inspector fields,
 * activates it, tags it "Monster" and initialises it with MonsterID.
 */
using UnityEngine;

public class MonsterCreater : EntityCreater
{
    public int MonsterID;

    protected override void OnCreateCheck(float deltaTime)
    {
        base.OnCreateCheck(deltaTime);
        CreateMonster();
    }


    private void CreateMonster()
    {
        var itemModelObj = CreateModelObj();
        itemModelObj.SetActive(true);
        itemModelObj.tag = "Monster";
        Monster monster = itemModelObj.GetComponent<Monster>();
        monster.Init(MonsterID);
        InitModelProp(itemModelObj, monster);
    }
}
