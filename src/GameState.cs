/*
 * Static state shared by all fighters: FightEntity halts while IsPause is set, and Hero counts
 * live heroes in HeroNum.
 */
using UnityEngine;

public class GameState
{
    public static int Level = 1;

    public static SceneType nextScene;

    /// <summary>
    /// 当前游戏是否暂停
    /// </summary>
    public static bool IsPause = false;


    /// <summary>
    /// 难度系数
    /// </summary>
    public static int Hard = 1;

    public static int HeroNum = 0;
}
