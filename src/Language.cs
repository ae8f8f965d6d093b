using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The texts of the game in the chosen language ("zh" or "en", saved as "Language"), read from
/// Resources/Language.txt: one key a line, then its Chinese and English text, tab-separated.
/// </summary>
public static class Language
{
	private static Dictionary<string, string[]> texts;

	public static string Current
	{
		get { return PlayerPrefs.GetString("Language", "zh"); }
	}

	/// <summary>
	/// The text of the key in the current language; a missing key gives the key.
	/// </summary>
	public static string Get(string key)
	{
		if(texts == null)
		{
			texts = new Dictionary<string, string[]>();
			foreach(string line in (Resources.Load("Language") as TextAsset).text.Split('\n'))
			{
				string[] parts = line.TrimEnd('\r').Split('\t');
				if(parts.Length == 3)
				{
					texts[parts[0]] = parts;
				}
			}
		}
		string[] t;
		if(key == null || !texts.TryGetValue(key, out t))
		{
			return key;
		}
		return Current == "en" ? t[2] : t[1];
	}

	/// <summary>
	/// Saves the language and shows every TextHandler's key in it.
	/// </summary>
	public static void SetLanguage(string code)
	{
		PlayerPrefs.SetString("Language", code);
		TextHandler.Relabel();
	}
}
