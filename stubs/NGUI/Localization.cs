// Stand-in for NGUI's Localization (3.0-era API): the current language's table of "key = value" lines, read from
// that language's file (a TextAsset named as Application.systemLanguage names the language; by default the files of
// Assets/Resources/Languages).
using System;
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
    static Localization current;

    // The language used until one is chosen.
    public string startingLanguage = "English";

    [SerializeField]
    TextAsset[] languageFiles;

    string language;
    Dictionary<string, string> table = new Dictionary<string, string>();

    // The language files the scene lists; if it lists none, those loaded from Resources "Languages".
    public TextAsset[] languages
    {
        get
        {
            if (languageFiles == null || languageFiles.Length == 0)
                languageFiles = Array.ConvertAll(Resources.LoadAll("Languages", typeof(TextAsset)), o => (TextAsset)o);
            return languageFiles;
        }
        set { languageFiles = value; }
    }

    // The scene's Localization, made on a game object of its own if the scene has none.
    public static Localization instance
    {
        get
        {
            if (current == null) current = FindObjectOfType<Localization>();
            if (current == null) current = new GameObject("Localization").AddComponent<Localization>();
            return current;
        }
    }

    // The language whose lines Get returns ("" if no language file could be read). Setting it loads that language's
    // file, if there is one, and refreshes every UILocalize.
    public string currentLanguage
    {
        get
        {
            if (language == null) Load(startingLanguage);
            return language;
        }
        set
        {
            if (value != language) Load(value);
        }
    }

    // The key's line in the current language, or the key itself if it has none.
    public string Get(string key)
    {
        if (language == null) Load(startingLanguage);
        string value;
        return key != null && table.TryGetValue(key, out value) ? value : key;
    }

    public static string Localize(string key)
    {
        return instance.Get(key);
    }

    void Awake()
    {
        if (current == null) current = this;
    }

    // Lines "key = value" (a literal \n in a value is a line break); blank lines and lines starting // are skipped.
    void Load(string name)
    {
        TextAsset file = Array.Find(languages, a => a != null && a.name == name);
        if (file == null)
        {
            Debug.LogWarning("Localization: no language file for " + name);
            if (language == null) language = "";
            return;
        }
        Dictionary<string, string> lines = new Dictionary<string, string>();
        foreach (string line in file.text.Split('\n'))
        {
            int eq = line.IndexOf('=');
            if (eq <= 0 || line.TrimStart().StartsWith("//")) continue;
            lines[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
        }
        table = lines;
        language = name;
        foreach (UILocalize l in FindObjectsOfType<UILocalize>()) l.Localize();
    }
}
