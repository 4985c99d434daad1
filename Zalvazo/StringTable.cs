/*
 * A key-to-text table for one named table in the current language, loaded as UTF-8 lines from
 * Resources or from a bundle. Each line splits at its first tab or space into key and value, and
 * escaped "\n" or "\r\n" sequences in the value become real line breaks. A lookup of a missing key
 * returns the key itself, and format arguments are applied with StringTables.NumberFormat.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;

public class StringTable
{
	private string m_name;
	private readonly StringDictionary m_table = new StringDictionary();

	public StringTable(string name)
	{
		m_name = name;
	}

	public void Load(bool fromResources = false)
	{
		// The table is cleared only here; the private fallback load for the first language code
		// adds to the same table.
		m_table.Clear();

		Load(StringTables.LanguageCode, fromResources);
	}

	public string GetValue(string key, params object[] args)
	{
		if (m_table.ContainsKey(key))
		{
			string value = m_table[key];
			// Formatting is skipped for empty values or when no arguments are given; on a
			// FormatException the raw value is returned.
			if (!string.IsNullOrEmpty(value) && args.Length > 0)
			{
				try
				{
					return string.Format(StringTables.NumberFormat, value, args);
				}
				catch (System.FormatException)
				{
				}
			}

			return value;
		}

		return key;
	}

	public List<string> GetValuesBySubstring(string keySubstring)
	{
		List<string> matches = new List<string>();

		foreach (string key in m_table.Keys)
		{
			// The substring match on keys ignores case.
			if (key.IndexOf(keySubstring, System.StringComparison.OrdinalIgnoreCase) >= 0)
			{
				matches.Add(m_table[key]);
			}
		}

		return matches;
	}

	public bool HasValue(string key)
	{
		return m_table.ContainsKey(key);
	}

	public string this[string key, params object[] args]
	{
		get { return GetValue(key, args); }
	}

	public string Name { get { return m_name; } }
	public int Count { get { return m_table.Count; } }

	private void Load(string language, bool fromResources)
	{
		TextAsset tableText = null;

		if (fromResources)
		{
			// For example, language "en" and name "ui" give "Strings/en/en_ui".
			string path = string.Format("Strings/{0}/{0}_{1}", language, m_name);
			tableText = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		}
		else
		{
			string fullName = string.Format("{0}_{1}", language, m_name).ToLower();
			tableText = BundleManager.LoadStringTable(fullName);
		}

		if (tableText != null)
		{
			MemoryStream stream = new MemoryStream(tableText.bytes);

			StreamReader reader = new StreamReader(stream, System.Text.Encoding.UTF8);
			while (!reader.EndOfStream)
			{
				string line = reader.ReadLine();
				// The first tab or space ends the key, so a key cannot contain a space.
				int tabIndex = line.IndexOfAny(new char[] { '\t', ' ' });
				if (tabIndex >= 0)
				{
					string key = line.Substring(0, tabIndex);
					string value = line.Substring(tabIndex + 1);

					// These split patterns are literal backslash sequences in the file text.
					// "a\nb" becomes two lines joined by AppendLine, and TrimStart then drops
					// leading whitespace left by extra separators.
					string[] lines = value.Split(new string[] { "\\r\\n", "\\n" }, System.StringSplitOptions.None);

					StringBuilder resultBuilder = new StringBuilder();
					for (int i = 0; i < lines.Length; ++i)
					{
						if (i != 0)
							resultBuilder.AppendLine();

						resultBuilder.Append(lines[i]);
					}
					
					m_table.Add(key, resultBuilder.ToString().TrimStart());
				}
				else if (line.Length > 0)
				{
					// A line with no separator becomes a key with an empty value.
					m_table.Add(line, string.Empty);
				}
			}
		}
		else if (StringTables.LanguageCodes != null && StringTables.LanguageCodes.Count > 0 && language != StringTables.LanguageCodes[0])
		{
			// When the table is missing, loading retries once with the first listed language code;
			// that code is never retried, which ends the recursion.
			Load(StringTables.LanguageCodes[0], fromResources);
		}
	}
}
