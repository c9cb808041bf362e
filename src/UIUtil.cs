/*
 * Helpers that size and place RectTransform-based UI and fit a BoxCollider2D to it.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UIUtil
{
    public static Rect GetUIRect(GameObject obj)
    {
        RectTransform rt = obj.GetComponent<RectTransform>();
        return rt.rect;
    }

    public static void SetUISize(GameObject obj, Vector2 newSize)
    {
        RectTransform rt = obj.GetComponent<RectTransform>();
        rt.sizeDelta = newSize;
    }

    /// <summary>
    /// Places the element in a grid cell, stepping right per column and down per row by its own
    /// size. A 100x50 element at row 2, column 3 from (0, 0) lands at (300, -100), and the position
    /// set is returned.
    /// </summary>
    public static Vector2 SetPosAtRowCol(GameObject obj, Vector2 firstPos, int row, int col)
    {
        RectTransform rt = obj.GetComponent<RectTransform>();
        Rect rect =rt.rect;
        return (rt.anchoredPosition = new Vector2(firstPos.x + col * rect.width, firstPos.y - row * rect.height));
    }

    /// <summary>
    /// The ratios scale each step, so 1.1 leaves a 10% gap between cells.
    /// </summary>
    public static Vector2 SetPosAtRowCol(GameObject obj, Vector2 firstPos, int row, int col,float offsetWidthRatio,float offsetHeightRatio)
    {
        RectTransform rt = obj.GetComponent<RectTransform>();
        Rect rect = rt.rect;
        return (rt.anchoredPosition = new Vector2(firstPos.x + col * rect.width * offsetWidthRatio, firstPos.y - row * rect.height *offsetHeightRatio));
    }

    public static void AdjustBoxColliderSize(this MonoBehaviour gameObject)
    {
        AdjustBoxColliderSize(gameObject, 1, 1);
    }
    public static void AdjustBoxColliderSize(this MonoBehaviour gameObject, float xRate, float yRate)
    {
        RectTransform rt = gameObject.GetComponent<RectTransform>();
        BoxCollider2D bc2 = gameObject.GetComponent<BoxCollider2D>();
        bc2.size = new Vector2(rt.rect.width * xRate, rt.rect.height * yRate);
        // The offset moves the collider's centre from the pivot to the rect's centre: a width of
        // 100 with pivot x 0 gives offset x 50.
        bc2.offset = new Vector2(bc2.size.x * (0.5f - rt.pivot.x), bc2.size.y * (0.5f - rt.pivot.y));
    }
    
}
