// Stand-in for the localization plug-in's Language class (the plug-in is not served by any
// registry here): Language.Get(key) gives the key's text in the current language, read from the
// plain key=value sheet of that language that ships next to the game's code
// (Languages/<CODE>.txt in the running assembly's directory). The current language is the
// default code of LocalizationSettings. A key the sheet does not have comes back as the key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Language
{
	private static readonly Dictionary<LanguageCode, Dictionary<string, string>> s_sheets =
		new Dictionary<LanguageCode, Dictionary<string, string>>();
	private static bool s_haveCurrent;
	private static LanguageCode s_current;

	/// <summary>The text of the key in the current language, or the key itself when the sheet has
	/// no such key.</summary>
	public static string Get(string key)
	{
		if (key == null)
		{
			return null;
		}
		string text;
		if (Sheet(CurrentLanguage()).TryGetValue(key, out text))
		{
			return text;
		}
		return key;
	}

	private static LanguageCode CurrentLanguage()
	{
		if (!s_haveCurrent)
		{
			LocalizationSettings settings = new LocalizationSettings();
			s_current = LocalizationSettings.GetLanguageEnum(settings.defaultLangCode);
			s_haveCurrent = true;
		}
		return s_current;
	}

	// A language's sheet, read once. A missing sheet is reported once and gives no entries.
	private static Dictionary<string, string> Sheet(LanguageCode code)
	{
		Dictionary<string, string> sheet;
		if (s_sheets.TryGetValue(code, out sheet))
		{
			return sheet;
		}
		sheet = new Dictionary<string, string>();
		string path = Path.Combine(Path.Combine(AppContext.BaseDirectory, "Languages"), code + ".txt");
		if (File.Exists(path))
		{
			Read(path, sheet);
		}
		else
		{
			Debug.LogWarning("Language: no sheet for " + code + " at " + path);
		}
		s_sheets[code] = sheet;
		return sheet;
	}

	// One entry a line: key=value (split at the first '='; the key is trimmed, the value kept as
	// written). Blank lines, lines starting with '#' and lines without '=' are skipped.
	private static void Read(string path, Dictionary<string, string> sheet)
	{
		foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
		{
			string line = raw.TrimEnd('\r');
			if (line.TrimStart().StartsWith("#") || line.Trim().Length == 0)
			{
				continue;
			}
			int eq = line.IndexOf('=');
			if (eq < 0)
			{
				continue;
			}
			string key = line.Substring(0, eq).Trim();
			sheet[key] = line.Substring(eq + 1);
		}
	}
}
