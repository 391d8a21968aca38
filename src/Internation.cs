using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts in the chosen language: one key=value file per language under
/// Resources/Language, read on first use and again when the language changes.
/// </summary>
public static class Internation
{
    /// <summary>
    /// The languages shipped; the rows of the settings' language list are named after them.
    /// </summary>
    public enum Language
    {
        Chinese,
        English
    }

    /// <summary>
    /// Raised after the language changed, so every panel rewrites its texts.
    /// </summary>
    public static InitLanguageEvent InitEvent;

    static Dictionary<string, string> texts;
    static Language loaded;

    /// <summary>
    /// The chosen language, kept in the save's settings.
    /// </summary>
    public static Language LocalLanguage
    {
        get { return Data.DataCenter.Setting.Language; }
        set { Data.DataCenter.Setting.Language = value; }
    }

    /// <summary>
    /// The text for key in the chosen language; the key itself when the file has no such entry.
    /// </summary>
    public static string GetProperty(string key)
    {
        if (texts == null || loaded != LocalLanguage)
        {
            Load(LocalLanguage);
        }
        string value;
        return texts.TryGetValue(key, out value) ? value : key;
    }

    public static void ChangeLanguage(Language language)
    {
        LocalLanguage = language;
        Load(language);
        if (InitEvent != null)
        {
            InitEvent();
        }
    }

    /// <summary>
    /// Reads Resources/Language/&lt;language&gt;: one key=value a line; lines without '=' are skipped.
    /// </summary>
    static void Load(Language language)
    {
        texts = new Dictionary<string, string>();
        loaded = language;
        TextAsset file = Resources.Load<TextAsset>("Language/" + language);
        foreach (string line in file.text.Split('\n'))
        {
            int split = line.IndexOf('=');
            if (split > 0)
            {
                texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).TrimEnd('\r');
            }
        }
    }
}
