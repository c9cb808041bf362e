using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The one bullet pool of the game: heroes, monsters and goods fire through it, and a bullet whose
/// flight has ended is used again.
/// </summary>
public class BulletManage
{
    private static BulletManage me = new BulletManage();

    private GameObject bulletModel;
    private List<Bullet> usingList = new List<Bullet>();
    private List<Bullet> freeList = new List<Bullet>();

    /// <summary>
    /// A model that is not null is what new bullets are cloned from.
    /// </summary>
    public static BulletManage Instance(GameObject bulletModel)
    {
        if (bulletModel != null)
        {
            me.bulletModel = bulletModel;
        }
        return me;
    }

    /// <summary>
    /// Flies toward the right edge of the screen on the position's line; Bullet.Fire mirrors it to
    /// the left edge for direction -1.
    /// </summary>
    public void Fire(Vector3 position, int bulletID, int atk, int direction, string aimTag)
    {
        Bullet bullet;
        if (freeList.Count > 0)
        {
            bullet = freeList[freeList.Count - 1];
            freeList.RemoveAt(freeList.Count - 1);
        }
        else
        {
            bullet = GameObject.Instantiate(bulletModel).GetComponent<Bullet>();
        }
        bullet.AimTag = aimTag;
        bullet.Init(bulletID, atk, direction);
        Vector3 rightEdge = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0));
        bullet.Fire(position, new Vector3(rightEdge.x, position.y, position.z));
        usingList.Add(bullet);
    }

    /// <summary>
    /// Bullets that hit or reached the end of their flight go back to the free part of the pool.
    /// </summary>
    public void Logic()
    {
        for (int i = usingList.Count - 1; i >= 0; i--)
        {
            if (!usingList[i].IsUsing)
            {
                freeList.Add(usingList[i]);
                usingList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Forgets every pooled bullet; they belong to the scene being left.
    /// </summary>
    public void Clear()
    {
        usingList.Clear();
        freeList.Clear();
    }
}
