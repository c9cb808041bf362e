/*
 * Maps tag strings to the world positions of tagged marker objects, which serve as screen edge
 * points and hero slots. GetScreenVector3 matches the tag to one of eleven static cache fields.
 * GetPosition fills that field from an object carrying the tag on first use and returns the cached
 * copy after that. The caches are static, so once a value is read it is kept for the rest of the
 * run, even if the marker moves or the scene changes.
 */
using UnityEngine;

public class Direction
{
    public const string SCREEN_RightTop = "ScreenRightTop";
    public const string SCREEN_RightCenterLeft = "ScreenRightCenterLeft";
    public const string SCREEN_RightCenterRight = "ScreenRightCenterRight";
    public const string SCREEN_RightCenter = "ScreenRightCenter";
    public const string SCREEN_RightBottom = "ScreenRightBottom";
    public const string SCREEN_LeftCenter = "ScreenLeftCenter";


    /// <summary>
    /// HeroPosition has no case in GetScreenVector3, so asking for it returns Vector3.zero.
    /// </summary>
    public const string HeroPosition = "HeroPosition";
    public const string HeroPosition1 = "HeroPosition1";
    public const string HeroPosition2 = "HeroPosition2";
    public const string HeroPosition3 = "HeroPosition3";
    public const string HeroPosition4 = "HeroPosition4";
    public const string HeroPosition5 = "HeroPosition5";
    #region 屏幕左右中心点坐标
    static Vector3 _ScreenRightTop = Vector3.zero;
    static Vector3 _ScreenRightCenterLeft = Vector3.zero;
    static Vector3 _ScreenRightCenterRight = Vector3.zero;
    static Vector3 _ScreenRightCenter = Vector3.zero;
    static Vector3 _ScreenRightBottom = Vector3.zero;
    static Vector3 _ScreenLeftCenter = Vector3.zero;
    #endregion
    #region 各个英雄的位置坐标
    static Vector3 _HeroPosition1 = Vector3.zero;
    static Vector3 _HeroPosition2 = Vector3.zero;
    static Vector3 _HeroPosition3 = Vector3.zero;
    static Vector3 _HeroPosition4 = Vector3.zero;
    static Vector3 _HeroPosition5 = Vector3.zero;
    #endregion
    public static Vector3 GetScreenVector3(string tag)
    {
        switch (tag)
        {
            case SCREEN_RightTop:
                return GetPosition(ref _ScreenRightTop, SCREEN_RightTop);
            case SCREEN_RightCenterLeft:
                return GetPosition(ref _ScreenRightCenterLeft, SCREEN_RightCenterLeft);
            case SCREEN_RightCenterRight:
                return GetPosition(ref _ScreenRightCenterRight, SCREEN_RightCenterRight);
            case SCREEN_RightCenter:
                return GetPosition(ref _ScreenRightCenter, SCREEN_RightCenter);
            case SCREEN_RightBottom:
                return GetPosition(ref _ScreenRightBottom, SCREEN_RightBottom);
            case SCREEN_LeftCenter:
                return GetPosition(ref _ScreenLeftCenter, SCREEN_LeftCenter);
            case HeroPosition1:
                return GetPosition(ref _HeroPosition1, HeroPosition1);
            case HeroPosition2:
                return GetPosition(ref _HeroPosition2, HeroPosition2);
            case HeroPosition3:
                return GetPosition(ref _HeroPosition3, HeroPosition3);
            case HeroPosition4:
                return GetPosition(ref _HeroPosition4, HeroPosition4);
            case HeroPosition5:
                return GetPosition(ref _HeroPosition5, HeroPosition5);
            default:
                break;

        }
        // Any tag not listed, including null, falls through to Vector3.zero.
        return Vector3.zero;

    }

    private static Vector3 GetPosition(ref Vector3 vector, string tag)
    {
        // Vector3.zero doubles as the not-yet-read mark, so a marker placed exactly at the origin
        // is searched for again on every call.
        if (vector == Vector3.zero)
        {
            // Needs an active object with this tag in the scene at the time of the first call.
            var obj = GameObject.FindGameObjectWithTag(tag);
            vector = obj.transform.position;
        }
        return vector;
    }

}
