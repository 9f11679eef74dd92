using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key from Resources/Languages/&lt;language&gt;: one "key=value" a line.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public string language = "en";

    private Dictionary<string, string> _texts = new Dictionary<string, string>();

    void Awake()
    {
        // Only Russian has its own texts; every other system language reads the English ones.
        language = Application.systemLanguage == SystemLanguage.Russian ? "ru" : "en";
        var file = Resources.Load("Languages/" + language) as TextAsset;
        foreach (string line in file.text.Split('\n'))
        {
            int sep = line.IndexOf('=');
            if (sep > 0) _texts[line.Substring(0, sep).Trim()] = line.Substring(sep + 1).Trim();
        }
    }

    /// <summary>
    /// A key with no text gives the key back.
    /// </summary>
    public string GetTextValue(string key)
    {
        string text;
        return _texts.TryGetValue(key, out text) ? text : key;
    }
}
