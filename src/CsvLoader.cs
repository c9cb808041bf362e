/*
 * Turns a comma-split text file into a table. Rows are keyed by their first cell, and each row
 * maps the header names from the first line to its cell strings.
 */
using UnityEngine;
using System.Collections.Generic;


public class CsvLoader {



    public static Dictionary<string, Dictionary<string, string>> LoadCsvFile(string filePath)
    {
        Dictionary<string, Dictionary<string, string>> result = new Dictionary<string, Dictionary<string, string>>();
        string[] lines = FileLoader.LoadFileLines(filePath);
        // Fewer than three lines leaves no data rows, so the table comes back empty.
        if (lines.Length < 3)
            return result;

        string[] titles = lines[0].Split(',');
        // Data begins on the third line and the second is skipped. A repeated first cell replaces
        // the earlier row, and a row with more cells than headers throws IndexOutOfRangeException.
        for (int i = 2; i < lines.Length; i++)
        {
            string[] values = lines[i].Split(',');
            string modelName = values[0];
            result[modelName] = new Dictionary<string, string>();
            for (int j = 0; j < values.Length; j++)
            {
                result[modelName][titles[j]] = values[j];
            }
        }

        return result;
    }
}
