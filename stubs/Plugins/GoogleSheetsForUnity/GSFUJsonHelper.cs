// Stand-in for Google Sheets For Unity's GSFUJsonHelper: turns a table's JSON array of row objects into an
// array of T, each row read by UnityEngine.JsonUtility (so T's fields follow its serialization rules).
using System.Text.Json;
using UnityEngine;

public static class GSFUJsonHelper
{
    public static T[] JsonArray<T>(string json)
    {
        using (var document = JsonDocument.Parse(json))
        {
            var rows = document.RootElement;
            var result = new T[rows.GetArrayLength()];
            int i = 0;
            foreach (var row in rows.EnumerateArray())
            {
                result[i++] = JsonUtility.FromJson<T>(row.GetRawText());
            }

            return result;
        }
    }
}
