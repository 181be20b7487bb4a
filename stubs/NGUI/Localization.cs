// Stands in for NGUI's Localization: a CSV table (KEY,<language>,<language>...) and the chosen language's text for each key.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	public delegate void OnLocalizeNotification();

	public static OnLocalizeNotification onLocalize;

	static readonly Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	static string[] mLanguages;
	static int mLanguageIndex = -1;
	static string mLanguage;

	// The languages of the loaded table (the table in Resources "Localization" is loaded if none was).
	public static string[] knownLanguages
	{
		get
		{
			if (mLanguages == null) LoadDefault();
			return mLanguages ?? new string[0];
		}
	}

	// Setting it selects that language's column, saves it in PlayerPrefs "Language" and tells everything to localize again.
	public static string language
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage))
			{
				if (mLanguages == null) LoadDefault();
				mLanguage = PlayerPrefs.GetString("Language", mLanguages != null && mLanguages.Length > 0 ? mLanguages[0] : "English");
				Select(mLanguage);
			}
			return mLanguage;
		}
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			if (mLanguages == null) LoadDefault();
			if (Select(value))
			{
				PlayerPrefs.SetString("Language", value);
				onLocalize?.Invoke();
				UIRoot.Broadcast("OnLocalize");
			}
		}
	}

	static bool Select(string lang)
	{
		mLanguageIndex = mLanguages == null ? -1 : System.Array.IndexOf(mLanguages, lang);
		return mLanguageIndex >= 0;
	}

	static void LoadDefault()
	{
		TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		if (asset != null) LoadCSV(Encoding.UTF8.GetBytes(asset.text));
	}

	// Reads the table; with merge, adds its rows to the loaded ones (a table with other languages replaces them).
	public static bool LoadCSV(byte[] bytes, bool merge = false)
	{
		if (bytes == null) return false;
		List<List<string>> rows = ReadCSV(Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'));
		if (rows.Count == 0 || rows[0].Count < 2) return false;
		List<string> header = rows[0].GetRange(1, rows[0].Count - 1);

		if (!merge || mLanguages == null || !header.TrueForAll(h => System.Array.IndexOf(mLanguages, h) >= 0))
		{
			mDictionary.Clear();
			mLanguages = header.ToArray();
		}

		for (int r = 1; r < rows.Count; r++)
		{
			List<string> row = rows[r];
			if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
			if (!merge || !mDictionary.TryGetValue(row[0], out string[] values)) values = new string[mLanguages.Length];
			for (int i = 1; i < row.Count && i <= header.Count; i++)
				values[System.Array.IndexOf(mLanguages, header[i - 1])] = row[i];
			mDictionary[row[0]] = values;
		}

		if (string.IsNullOrEmpty(mLanguage)) mLanguage = PlayerPrefs.GetString("Language", mLanguages[0]);
		Select(mLanguage);
		onLocalize?.Invoke();
		return true;
	}

	// The key's text in the chosen language (the first language's when that cell is empty); the key itself when it is missing.
	public static string Get(string key, bool warnIfMissing = true)
	{
		if (string.IsNullOrEmpty(key)) return null;
		if (mLanguages == null) LoadDefault();
		if (mLanguages == null || mLanguages.Length == 0) return key;
		if (mLanguageIndex < 0 && !Select(language))
		{
			Debug.LogWarning("Language not found: " + mLanguage);
			mLanguageIndex = 0;
			mLanguage = mLanguages[0];
		}
		if (mDictionary.TryGetValue(key, out string[] vals))
		{
			string s = mLanguageIndex < vals.Length ? vals[mLanguageIndex] : null;
			return string.IsNullOrEmpty(s) ? vals[0] ?? "" : s;
		}
		return key;
	}

	// CSV rows: fields split by commas; quoted fields may hold commas, doubled quotes and line breaks; a literal \n is a line break; blank lines are skipped.
	static List<List<string>> ReadCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false, fieldStarted = false;
		for (int i = 0; i <= text.Length; i++)
		{
			char c = i < text.Length ? text[i] : '\n';
			if (quoted)
			{
				if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
				else if (c == '"') quoted = false;
				else if (c != '\r') field.Append(c);
			}
			else if (c == '"' && field.Length == 0) { quoted = true; fieldStarted = true; }
			else if (c == ',') { row.Add(field.ToString().Replace("\\n", "\n")); field.Clear(); fieldStarted = true; }
			else if (c == '\n')
			{
				if (fieldStarted || field.Length > 0 || row.Count > 0)
				{
					row.Add(field.ToString().Replace("\\n", "\n"));
					rows.Add(row);
				}
				row = new List<string>();
				field.Clear();
				fieldStarted = false;
			}
			else if (c != '\r') field.Append(c);
		}
		return rows;
	}
}
