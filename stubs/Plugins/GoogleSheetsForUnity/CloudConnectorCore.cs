// Stand-in for Google Sheets For Unity's CloudConnectorCore: requests a sheet's table and announces the
// answer through processedResponseCallback. The remote sheet can't be had; the table is read from a local
// folder instead: <folder>/<table>.json holding a JSON array of row objects, where <folder> is the
// CLOUD_TABLES_DIR environment variable or, unset, CloudTables beside the program. As with the web request,
// the answer arrives on a later frame (run by a CloudConnectorRunner object): the callback gets
// (QueryType.getTable, [table name], [the table's JSON array]). A missing file is logged as an error and
// answers nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

public static class CloudConnectorCore
{
    public enum QueryType
    {
        getTable
    }

    public class ProcessedResponseEvent : UnityEvent<QueryType, List<string>, List<string>>
    {
    }

    public static UnityEvent<QueryType, List<string>, List<string>> processedResponseCallback = new ProcessedResponseEvent();

    private static CloudConnectorRunner _runner;

    public static void GetTable(string objTypeName, bool runtime = true)
    {
        if (_runner == null)
        {
            var go = new GameObject("CloudConnector");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _runner = go.AddComponent<CloudConnectorRunner>();
        }

        _runner.StartCoroutine(AnswerGetTable(objTypeName));
    }

    private static IEnumerator AnswerGetTable(string tableName)
    {
        yield return null;

        string path = Path.Combine(TablesFolder(), tableName + ".json");
        if (!File.Exists(path))
        {
            Debug.LogError("CloudConnectorCore: no table " + tableName + " at " + path);
            yield break;
        }

        var objTypeNames = new List<string> { tableName };
        var jsonData = new List<string> { File.ReadAllText(path) };
        processedResponseCallback.Invoke(QueryType.getTable, objTypeNames, jsonData);
    }

    private static string TablesFolder()
    {
        string folder = Environment.GetEnvironmentVariable("CLOUD_TABLES_DIR");
        if (string.IsNullOrEmpty(folder))
        {
            folder = Path.Combine(AppContext.BaseDirectory, "CloudTables");
        }

        return folder;
    }
}
