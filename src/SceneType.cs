/*
 * Scenes the game can be in, with fixed integer values 0–4.
 */
using UnityEngine;

public enum SceneType
{
    Menu=0,
    Tollgate = 1,
    Game = 2,
    Loading = 3,
    HeroShop = 4,
}
