/*
 * Extension methods that convert objects and strings through Unity's JsonUtility.
 */
using UnityEngine;
public static class JsonUtil
{	
  public static string ToJson(this object  obj)
  {
    return JsonUtility.ToJson(obj);
  }

  public static T ToMsgObj<T>(this string  jsonData)
  {
    return JsonUtility.FromJson<T>(jsonData);
  }
}
