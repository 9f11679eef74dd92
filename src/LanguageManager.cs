using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key from Resources/Languages/&lt;language&gt;: one "key=value" a line.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public string language = "en";

    private Dictionary<string, string> _texts;

    void Awake()
    {
        // Only Russian has its own texts; every other system language reads the English ones.
        language = Application.systemLanguage == SystemLanguage.Russian ? "ru" : "en";
        _texts = Utility.ReadValues("Languages/" + language);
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
