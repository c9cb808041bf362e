using System;
using System.Collections.Generic;

/// <summary>
/// Reads each table once, on first use, from CSV/&lt;class name less "CsvData"&gt;.csv and keeps its
/// rows by ID in the file's order.
/// </summary>
public class CsvDataCached
{
    private static Dictionary<Type, object> cachedDatas = new Dictionary<Type, object>();

    public static Dictionary<int, T> GetCsvFileDatas<T>() where T : BaseCsvData, new()
    {
        object datas;
        if (!cachedDatas.TryGetValue(typeof(T), out datas))
        {
            Dictionary<int, T> result = new Dictionary<int, T>();
            string fileName = "CSV/" + typeof(T).Name.Replace("CsvData", string.Empty) + ".csv";
            foreach (var line in CsvLoader.LoadCsvFile(fileName).Values)
            {
                T data = new T();
                foreach (var item in line)
                {
                    ReflectUtil.PiSetValue(item.Value, typeof(T).GetProperty(item.Key), data);
                }
                result[data.ID] = data;
            }
            datas = cachedDatas[typeof(T)] = result;
        }
        return (Dictionary<int, T>)datas;
    }

    /// <summary>
    /// The row with that ID, or null when the table has none.
    /// </summary>
    public static T GetCsvLineData<T>(int id) where T : BaseCsvData, new()
    {
        T data;
        GetCsvFileDatas<T>().TryGetValue(id, out data);
        return data;
    }
}
