/*
 * Save-folder path, a key=value reader for the text resources of GameOps and LanguageManager, and
 * setters of objects' active state.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Utility
{
    public static string SavePath
    {
        get { return Application.persistentDataPath + Path.DirectorySeparatorChar; }
    }

    /// <summary>
    /// The "key=value" lines of a text in Resources, or null when there is no such text.
    /// </summary>
    public static Dictionary<string, string> ReadValues(string resource)
    {
        var file = Resources.Load(resource) as TextAsset;
        if (file == null) return null;
        var values = new Dictionary<string, string>();
        foreach (string line in file.text.Split('\n'))
        {
            int sep = line.IndexOf('=');
            // A line with no '=', or with '=' first, is skipped; trimming drops spaces and the
            // '\r' of Windows line ends, and a repeated key keeps its last value, so "a = 5" gives
            // key "a" and value "5".
            if (sep > 0) values[line.Substring(0, sep).Trim()] = line.Substring(sep + 1).Trim();
        }
        return values;
    }

    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        foreach (Transform child in go.transform)
            child.gameObject.SetActive(state);
    }
}
