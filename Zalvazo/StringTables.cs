/*
 * Works out one supported language code and a number format from the device locale, once, in the
 * static constructor. LoadTables then loads every public StringTable field and every TextBlobs
 * entry from string bundles. The StringTable fields are gathered by reflection into s_tables,
 * keyed by table name. GetTableByName reads that map only after LoadTables has set IsInitialized.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Loads all localized string tables.
/// </summary>
[ExecuteInEditMode]
public static class StringTables
{
    // --------- Tables ---------

    public static readonly List<string> LanguageCodes = new List<string> { "english", "fr", "it", "de", "pt", "es", "ja", "zh_tw", "zh_cn", "ko", "nl", "ru", "tr" };

    /// <summary>
    /// Set to true only at the end of LoadTables; until then GetTableByName returns null.
    /// </summary>
    public static bool IsInitialized = false;
    public static readonly StringTable Tutorial = new StringTable("tutorial");
    public static readonly StringTable Challenges = new StringTable("challenges");
    public static readonly StringTable Ui = new StringTable("ui");
    public static readonly StringTable Support = new StringTable("support");
    public static readonly StringTable Usage = new StringTable("usage");
    public static readonly StringTable Store = new StringTable("store");
    public static readonly StringTable Server = new StringTable("server");
    public static readonly StringTable Spell = new StringTable("spell");
    public static readonly StringTable Building = new StringTable("building");
    public static readonly StringTable Creature = new StringTable("creature");
    public static readonly StringTable Player = new StringTable("player");
    public static readonly StringTable Raids = new StringTable("raids");
    public static readonly StringTable Achievement = new StringTable("achievement");
    public static readonly StringTable Notification = new StringTable("notification");
    public static readonly StringTable Subtitle = new StringTable("subtitle");
    public static readonly StringTable CenterScreenMessage = new StringTable("center");
    public static readonly StringTable Boost = new StringTable("boost");
    public static readonly StringTable Info_Urls = new StringTable("info_urls");
    public static readonly StringTable Info_Legal = new StringTable("info_legal");
    public static readonly StringTable Guild = new StringTable("guild");
    public static readonly StringTable Perks = new StringTable("perks");
    public static readonly StringTable AgeGate = new StringTable("age");
    public static readonly StringTable Tournament = new StringTable("tournament");
    public static readonly StringTable Chat = new StringTable("chat");
    public static readonly StringTable League = new StringTable("league");
    public static readonly StringTable NewFeatures = new StringTable("newfeatures");
    public static readonly StringTable Quests = new StringTable("quests");
    /// <summary>
    /// Private, so EnumerateTables skips it: LoadTables never calls Load on it, and callers reach
    /// it only as the fallback of GetTableByName.
    /// </summary>
    private static readonly StringTable DefaultTable = new StringTable("default");

    /// <summary>
    /// Each key names a text bundle. LoadTables replaces the empty string with that bundle's text,
    /// and a key keeps its current value when neither bundle is found.
    /// </summary>
    public static readonly Dictionary<string, string> TextBlobs = new Dictionary<string, string>
    {
        { "info_about", string.Empty},
        { "info_credits", string.Empty},
        { "info_faq", string.Empty}
    };

    private static readonly Dictionary<string, StringTable> s_tables = new Dictionary<string, StringTable>();

    private static readonly List<string> s_languageCodes;
    /// <summary>
    /// After the static constructor this always holds an entry of LanguageCodes, so switches and
    /// bundle names can rely on it.
    /// </summary>
    private static readonly string s_languageCode;
    private static readonly string s_platformLanguageCode;
    private static readonly NumberFormatInfo s_numberFormat;

    // --------- Constructor ---------

    static StringTables()
    {
        s_platformLanguageCode = GetPlatformLanguageCode();

        // Normalizes to lowercase with underscores, so "zh-Hant" becomes "zh_hant" and "pt_BR"
        // becomes "pt_br".
        s_languageCode = s_platformLanguageCode.Replace('-', '_').ToLower();

        switch (s_languageCode)
        {
            case "zh_hant" : s_languageCode = "zh_tw"; break;
            case "zh_hans" : s_languageCode = "zh_cn"; break;
            // A null code skips the two-letter and prefix matching below. So "pt_PT" ends as
            // LanguageCodes[0], "english", instead of matching "pt".
            case "pt_pt" : s_languageCode = null; break;
        }

        // Drop to first two letters because LanguageCodes are 2LETTLANG_COUNTRY in length
        if (LanguageCodes != null && LanguageCodes.Count > 0 && !LanguageCodes.Contains(s_languageCode))
        {
            // Cuts a locale with a country part down to its language, e.g. "de_de" becomes "de",
            // which is then an exact match.
            if (!string.IsNullOrEmpty(s_languageCode) && s_languageCode.Length > 1)
            {
                s_languageCode = s_languageCode.Substring(0, 2);
            }

            if (!LanguageCodes.Contains(s_languageCode))
            {
                bool languageMatched = false;

                if (!string.IsNullOrEmpty(s_languageCode))
                {
                    // Try to find any language that matches these first letters
                    foreach (string code in LanguageCodes)
                    {
                        // Covers list entries longer than two letters: "en_us" cut to "en" matches
                        // "english", and "zh_hk" cut to "zh" matches "zh_tw", the first hit in
                        // list order.
                        if (code.StartsWith(s_languageCode))
                        {
                            s_languageCode = code;
                            languageMatched = true;
                            break;
                        }
                    }
                }

                if (!languageMatched)
                {
                    // Any code still unmatched, such as "sv_se" or null, becomes "english".
                    s_languageCode = LanguageCodes[0];
                }
            }
        }

        // A fresh NumberFormatInfo starts from culture-independent defaults, so only the group
        // size and the two separators vary by language.
        s_numberFormat = new NumberFormatInfo();

        // Formatting 1234567.5 with "N" gives "1.234.567,50" for de and "1 234 567,50" for fr,
        // where the space is non-breaking. Default languages, including english and the Asian
        // ones, get "1,234,567.50".
        switch (s_languageCode)
        {
            case "de":
            case "it":
            case "pt":
            case "nl":
            case "tr":
            case "es":
                s_numberFormat.NumberGroupSizes = new[] { 3 };
                s_numberFormat.NumberGroupSeparator = ".";
                s_numberFormat.NumberDecimalSeparator = ",";
                break;
            case "fr":
            case "ru":
                s_numberFormat.NumberGroupSizes = new[] { 3 };
                s_numberFormat.NumberGroupSeparator = "\u00A0";
                s_numberFormat.NumberDecimalSeparator = ",";
                break;
            default:
                s_numberFormat.NumberGroupSizes = new[] { 3 };
                s_numberFormat.NumberGroupSeparator = ",";
                s_numberFormat.NumberDecimalSeparator = ".";
                break;
        }
    }

    // --------- Public ---------

    public static string PlatformLanguageCode { get { return s_platformLanguageCode; } }
    public static string PlatformLanguageCodeISO639_1 { get { return s_platformLanguageCode.Substring(0, 2); } }

    /// <summary>
    /// Maps "pt" to "br" and the Chinese codes to "tc" and "sc". Anything else returns the
    /// platform's first two letters, so "sv_SE" yields "sv" even though LanguageCode is "english".
    /// </summary>
    public static string EALegalLanguageCode
    {
        get
        {
            switch (s_languageCode)
            {
                case "pt": return "br";
                case "zh_tw": return "tc";
                case "zh_cn": return "sc";
                default: return PlatformLanguageCodeISO639_1;
            }
        }
    }

    public static string LanguageCode { get { return s_languageCode; } }
    public static NumberFormatInfo NumberFormat { get { return s_numberFormat; } }

    /// <summary>
    /// Loads all the string tables into their namespace
    /// </summary>
    public static void LoadTables()
    {
        if (s_tables.Count == 0)
        {
            EnumerateTables();
        }

        foreach (StringTable table in s_tables.Values)
        {
            table.Load(false);
        }

        // The keys are copied first because assigning TextBlobs[key] while enumerating
        // TextBlobs.Keys would invalidate the enumerator.
        var keys = new List<string>(TextBlobs.Keys);
        foreach (var key in keys)
        {
            // A bundle name is the language code, an underscore, then the key, e.g. "fr_info_faq",
            // with "english_info_faq" as the fallback.
            string bundlePath = string.Format("{0}_{1}", StringTables.LanguageCode, key);
            TextAsset asset = BundleManager.LoadStringTable(bundlePath);
            if (asset == null)
            {
                bundlePath = string.Format("{0}_{1}", "english", key);
                asset = BundleManager.LoadStringTable(bundlePath);
            }

            if (asset != null)
            {
                TextBlobs[key] = asset.text;
            }
        }

        // Runs once, after every table and blob has been read, so the strings bundle is released
        // in one step.
        BundleManager.UnloadStringsBundle();

        // Set last so GetTableByName never hands out tables that are still loading.
        StringTables.IsInitialized = true;
    }

    /// <summary>
    /// Returns the langauge table containing the name.
    /// Returns the default string table if the table name is not found
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static StringTable GetTableByName(string name)
    {
        if (StringTables.IsInitialized)
        {
            StringTable toReturn;
            if (!string.IsNullOrEmpty(name) && s_tables.TryGetValue(name, out toReturn))
            {
                return s_tables[name];
            }
            else
            {
                // A null, empty or unknown name, including "default", gets the fallback table
                // rather than an exception.
                return DefaultTable;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Gets the static string tables to be loaded
    /// </summary>
    private static void EnumerateTables()
    {
        // Returns only public static fields, so DefaultTable and the private s_ fields are left
        // out.
        var fields = typeof(StringTables).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);

        foreach (var field in fields)
        {
            // The as-cast gives null for fields that are not tables, such as LanguageCodes,
            // TextBlobs and IsInitialized, so they are skipped.
            var table = field.GetValue(null) as StringTable;
            if (table != null)
            {
                s_tables[table.Name] = table;
            }
        }
    }

    private static string GetPlatformLanguageCode()
    {
        // Reads java.util.Locale.getDefault() through Unity's Android bridge and returns its
        // toString form. The using blocks dispose both Java handles.
        using (AndroidJavaClass  jcLanguage = new AndroidJavaClass  ("java.util.Locale"))
        using (AndroidJavaObject joLanguage = jcLanguage.CallStatic<AndroidJavaObject>("getDefault"))
        {
            return joLanguage.Call<string>("toString");
        }
    }

    /// <summary>
    /// Returns true for languages that shouldn't use MarketoHTF font for normal text.
    /// </summary>
    /// <returns></returns>
    public static bool UseSystemFonts()
    {
        // True for the CJK languages, Russian and Turkish; false for the Latin-script languages
        // and any other code.
        switch (s_languageCode)
        {
            case "english":
            case "en":
            case "fr":
            case "it":
            case "de" :
            case "pt":
            case "es" :
            case "nl":
                return false;
            case "ja":
            case "zh_tw":
            case "zh_cn":
            case "ko":
            case "ru":
            case "tr":
                return true;
            default:
                return false;
        }
    }

    public static bool UseTurkishAndroid()
    {
        return s_languageCode == "tr";
    }
}
