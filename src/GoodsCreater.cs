/*
 * On each timer check, fires one GoodsBulletID bullet from a random point near this object through
 * BulletManage, passing the tag "Hero".
 */
using UnityEngine;

public class GoodsCreater : EntityCreater
{
    public int GoodsBulletID;

    protected override void OnCreateCheck(float deltaTime)
    {
        base.OnCreateCheck(deltaTime);
        CreateGoods();
    }

    private void CreateGoods()
    {
        BulletManage.Instance(modelObj).Fire(GetOffsetVector3(), GoodsBulletID, 0, -1, "Hero");
    }
}
