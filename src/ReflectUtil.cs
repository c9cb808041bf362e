/*
 * Sets a property from a string, converting to its type or to the underlying type when it is
 * nullable; booleans are parsed as integers first, so "1" gives true.
 */
using System;
using System.Reflection;
public class ReflectUtil
{
    public static void PiSetValue<T>(string value, PropertyInfo pi, T obj)
    {
        if (pi.PropertyType.FullName.IndexOf("Boolean") > 0)
        {
            pi.SetValue(obj, Convert.ChangeType(Convert.ToInt16(value), Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType), null);
        }
        else
        {
            pi.SetValue(obj, Convert.ChangeType(value, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType), null);
        }
    }
}
