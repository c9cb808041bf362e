/*
 * Extension that parses a hex string of 3, 6 or 8 digits, with every '#' removed, into a Unity
 * Color, using full alpha unless eight digits are given.
 */
using UnityEngine;


/// <summary>
/// RGB扩展
/// </summary>
public static class GlobalColor
{
    /// <summary>
    /// 颜色字符串转换为Color
    /// </summary>
    /// <remarks>允许的格式：#FFF FFF #FFFFFF FFFFFF #FFFFFFFF FFFFFFFF</remarks>
    public static Color ToColor(this string rgb)
    {
        rgb = rgb.Replace("#", string.Empty);
        string r = "FF";
        string g = "FF";
        string b = "FF";
        string a = "FF";
        if (rgb.Length == 8)
        {
            r = rgb.Substring(0, 2);
            g = rgb.Substring(2, 2);
            b = rgb.Substring(4, 2);
            a = rgb.Substring(6, 2);
        }
        else if (rgb.Length == 6)
        {
            r = rgb.Substring(0, 2);
            g = rgb.Substring(2, 2);
            b = rgb.Substring(4, 2);

        }
        else if (rgb.Length == 3)
        {
            // Shorthand doubles each digit, e.g. "F0A" becomes FF, 00, AA.
            r = new string(rgb[0], 2);
            g = new string(rgb[1], 2);
            b = new string(rgb[2], 2);

        }
        else
        {
            throw new System.Exception("该字符串不是RBG格式");
        }
        // Each pair is read as base 16 and divided by 255, e.g. "80" is 128/255 ≈ 0.502; non-hex
        // digits make Convert throw.
        return new Color(System.Convert.ToInt16(r, 16) / 255f, System.Convert.ToInt16(g, 16) / 255f, System.Convert.ToInt16(b, 16) / 255f, System.Convert.ToInt16(a, 16) / 255f);
    }

}
