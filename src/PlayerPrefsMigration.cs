/*
 * Logs, on Awake, every key found in the platform's preferences file in reverse order, and every
 * value that is a string, int or float. On Android it looks for the shared-preferences XML named
 * after the application identifier, logs its top-level nodes, and then parses the same file with
 * PlistCS. On iPhone it parses the preferences plist if the file is present. Other platforms and
 * missing files give no keys.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PlistCS;
using UnityEngine;

public class PlayerPrefsMigration : MonoBehaviour
{
    void Awake()
    {
        Debug.Log("[PlayerPrefsMigration] Awake");

        var keys = GetAllKeys();
        for (var i = keys.Length - 1; i >= 0; i--)
        {
            Debug.Log(keys[i]);
        }
    }

    private string[] GetAllKeys()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("[PlayerPrefsMigration]: android " + Application.identifier);
            // The application identifier serves as both the folder name and the file name.
            string filePath = String.Format("/data/data/{0}/shared_prefs/{1}.xml", Application.identifier, Application.identifier);
            string[] keys = new string[0];
            var fileInfo = new System.IO.FileInfo(filePath);
            Debug.Log("[PlayerPrefsMigration]: fileInfo " + fileInfo.ToString());
            if (!fileInfo.Exists)
            {
                return keys;
            }
            
            var xmlDocument = new XmlDocument();
            // A null resolver keeps XmlDocument from fetching external resources such as DTDs
            // while loading.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(filePath);
           
            foreach (var node in xmlDocument.ChildNodes)
            {
                Debug.Log("[PlayerPrefsMigration] node: " + node.ToString());
            }
            Debug.Log("*****************************************");
            // The cast throws if the parsed root is not a string-keyed dictionary.
            var dict = (Dictionary<string, object>)PlistCS.Plist.readPlist(fileInfo.FullName);
            keys = new string[dict.Count];
            dict.Keys.CopyTo(keys, 0);
            ShowAllPlayerPrefs(dict);
            return keys;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            var prefsPath = String.Format("/Apps/{0}/Library/Preferences/{1}.plist", Application.identifier, Application.identifier);

            Debug.Log("[PlayerPrefsMigration] prefsPath: " + prefsPath);
            string[] keys = new string[0];
            if (System.IO.File.Exists(prefsPath))
            {
                var fileInfo = new System.IO.FileInfo(prefsPath);
                var dict = (Dictionary<string, object>)PlistCS.Plist.readPlist(fileInfo.FullName);
                keys = new string[dict.Count];
                dict.Keys.CopyTo(keys, 0);
                ShowAllPlayerPrefs(dict);
            }
            
            return keys;
        }
        else
        {
            return new string[0];
        }
    }

    void ShowAllPlayerPrefs(Dictionary<string, object> prefs)
    {
        foreach (var keyVal in prefs)
        {
            var key = keyVal.Key;
            var val = keyVal.Value;
            // Values of any other type are not logged.
            if (val is string)
            {
                Debug.LogFormat("[PLayerPrefsMigration]: {0} : {1}", key, (string) val);
            }
            else if (val is int)
            {
                Debug.LogFormat("[PLayerPrefsMigration]: {0} : {1}", key, (int)val);
            }
            else if (val is float)
            {
                Debug.LogFormat("[PLayerPrefsMigration]: {0} : {1}", key, (float)val);
            }
        }
    }
}
