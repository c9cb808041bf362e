/*
 * Holds the 子弹类型 enum; Hero passes its 直线 value to Fire.
 */
using UnityEngine;

public class Const
{

    public enum 子弹类型
    {
        直线 = 1,
        三方直线 = 2,
        三方分散 = 3,
        五方直线 = 4,
        五方分散 = 5
    }

}
