/*
 * Holds banned words loaded from text resources and masks each occurrence in chat text with random
 * symbols. LoadCensorList must run first to fill the list; until then Censor returns the text
 * unchanged, and IsLoaded reports whether any words are present. Words come from a global file, a
 * per-country file and a per-language file, with the English file used instead when the language
 * file is missing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// For now we only use the concept of a banned word filter which replaces the banned words with replacement strings.
/// </summary>
public class GuildChatFilter
{
    private List<string> m_censorList = new List<string>();
    /// <summary>
    /// The pool of symbols from which each masked character is drawn.
    /// </summary>
    private readonly string m_replacementCharacters = "!@#$%&*";
    private System.Random m_randomGenerator = new System.Random();

    public GuildChatFilter()
    {
    }

    public void LoadCensorList(string countryCode)
    {
        // Clearing first means that loading for a different country replaces the list instead of
        // adding to it.
        m_censorList.Clear();

        // Global
        AddFileToCensorList("ProfanityStrings/global_profanity");

        // Region (country)
        string countryFilePath = string.Format("ProfanityStrings/{0}_profanity", countryCode);
        AddFileToCensorList(countryFilePath);

        // Language
        string languageFilePath = string.Format("ProfanityStrings/{0}_profanity", StringTables.LanguageCode);
        // The result tells whether a list for the current language exists.
        bool isDefaultLanguage = AddFileToCensorList(languageFilePath);
        if (!isDefaultLanguage)
        {
            AddFileToCensorList("ProfanityStrings/english_profanity");
        }
    }

    private bool AddFileToCensorList(string resourceFilePath)
    {
        // A missing resource adds nothing and returns false. Existing files are read as UTF-8, one
        // word per line, with empty lines skipped; duplicate words are kept.
        TextAsset source = Resources.Load(resourceFilePath, typeof(TextAsset)) as TextAsset;
        if (source != null)
        {
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(source.bytes);
            System.IO.StreamReader streamReader = new System.IO.StreamReader(memoryStream, System.Text.Encoding.UTF8);

            while (!streamReader.EndOfStream)
            {
                string word = streamReader.ReadLine();
                word.Replace("\r", string.Empty);
                if (word == "\n" || word == string.Empty)
                {
                    continue;
                }

                m_censorList.Add(word);
            }
        }

        return (source != null);
    }

    /// <summary>
    /// Each character is drawn on its own, so numChars 4 can give something like "#!*#". A count of
    /// 0 gives an empty string.
    /// </summary>
    public string GetReplacementString(int numChars)
    {
        System.Text.StringBuilder result = new System.Text.StringBuilder();
        for (int ii = 0; ii < numChars; ii++)
        {
            int index = m_randomGenerator.Next(m_replacementCharacters.Length);
            result.Append(m_replacementCharacters[index]);
        }

        return result.ToString();
    }

    public string Censor(string uncensoredText)
    {
        System.Text.StringBuilder censoredText = new System.Text.StringBuilder(uncensoredText);
        for (int ii = 0; ii < m_censorList.Count; ii++)
        {
            string censorText = m_censorList[ii];
            // Searches the original text, not the partly masked builder, so masks from earlier
            // words never stop later or overlapping words from matching.
            int startIndex = uncensoredText.IndexOf(censorText, System.StringComparison.CurrentCultureIgnoreCase);
            while (startIndex != -1)
            {
                string replacementText = GetReplacementString(censorText.Length);
                for (int jj = 0; jj < replacementText.Length; jj++)
                {
                    // Case-insensitive culture matching may give a match whose length differs from
                    // the word's, so writes stop at the text's end.
                    if (startIndex + jj >= censoredText.Length)
                    {
                        break;
                    }
                    censoredText[startIndex + jj] = replacementText[jj];
                }

                // The search resumes after the masked span, and Min keeps the start index within
                // the text. For example, "badbad" with the word "bad" matches at 0, then at 3, and
                // then finds nothing from 6.
                startIndex = uncensoredText.IndexOf(censorText, System.Math.Min(startIndex + replacementText.Length, uncensoredText.Length), System.StringComparison.CurrentCultureIgnoreCase);
            }
        }

        return censoredText.ToString();
    }

    public bool IsLoaded()
    {
        return m_censorList.Count > 0;
    }

    /// <summary>
    /// Only the country code "CN" returns true.
    /// </summary>
    public bool ShouldFilterIncomingChat(string countryCode)
    {
        return (countryCode == "CN") ? true : false;
    }
}
