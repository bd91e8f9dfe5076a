using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Texts by key from Localization.tsv (key, English, Spanish); a key with no row reads as itself.
/// </summary>
public static class LocalizationText
{
    static Dictionary<string, string[]> texts;
    static string language;

    public static void SetLanguage(string lang)
    {
        language = lang;
    }

    public static string GetText(string key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string[]>();
            using (var reader = new StreamReader(typeof(LocalizationText).Assembly.GetManifestResourceStream("Localization.tsv")))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] row = line.Split('\t');
                    texts[row[0]] = row;
                }
            }
        }
        // Until a language is set, the saved one is used: 0 English, 1 Spanish.
        string lang = language ?? (PlayerPrefs.GetInt("language") == 1 ? "ES" : "EN");
        if (!texts.TryGetValue(key, out string[] found)) return key;
        return lang == "ES" ? found[2] : found[1];
    }
}
