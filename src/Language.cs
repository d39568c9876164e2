using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Localised texts. Each language is the resource Language/&lt;code&gt; with one text a line:
/// sheet, key and text separated by tabs; "\n" in a text is a line break. A key the current
/// language lacks falls back to English, and a key English lacks is returned as it is. The chosen
/// language is kept in PlayerPrefs "Language".
/// </summary>
public static class Language
{
	static Dictionary<string, string> english;
	static Dictionary<string, string> texts;
	static LanguageCode current;

	public static string Get(string key, string sheet)
	{
		Init();
		string text;
		if (texts.TryGetValue(sheet + "\t" + key, out text) || english.TryGetValue(sheet + "\t" + key, out text))
			return text;
		return key;
	}

	public static LanguageCode CurrentLanguage()
	{
		Init();
		return current;
	}

	/// <summary>
	/// The codes of the languages that have texts, English first.
	/// </summary>
	public static string[] GetLanguages()
	{
		List<string> codes = new List<string>();
		foreach (LanguageCode code in Enum.GetValues(typeof(LanguageCode)))
		{
			if (Resources.Load("Language/" + code) is TextAsset)
				codes.Add(code.ToString());
		}
		return codes.ToArray();
	}

	/// <summary>
	/// An unknown code or one without texts switches to English.
	/// </summary>
	public static void SwitchLanguage(string code)
	{
		Use(code);
		PlayerPrefs.SetString("Language", current.ToString());
	}

	static void Init()
	{
		if (texts == null)
			Use(PlayerPrefs.GetString("Language", LanguageCode.EN.ToString()));
	}

	static void Use(string code)
	{
		if (english == null)
			english = Load(LanguageCode.EN);

		LanguageCode newCode;
		if (!Enum.TryParse(code, out newCode) || !Enum.IsDefined(typeof(LanguageCode), newCode))
			newCode = LanguageCode.EN;
		Dictionary<string, string> newTexts = newCode == LanguageCode.EN ? english : Load(newCode);
		if (newTexts == null)
		{
			newCode = LanguageCode.EN;
			newTexts = english;
		}

		current = newCode;
		texts = newTexts;
	}

	static Dictionary<string, string> Load(LanguageCode code)
	{
		TextAsset asset = Resources.Load("Language/" + code) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("No texts for language " + code);
			return code == LanguageCode.EN ? new Dictionary<string, string>() : null;
		}

		Dictionary<string, string> result = new Dictionary<string, string>();
		foreach (string line in asset.text.Split('\n'))
		{
			string[] parts = line.TrimEnd('\r').Split(new char[] { '\t' }, 3);
			if (parts.Length == 3)
				result[parts[0] + "\t" + parts[1]] = parts[2].Replace("\\n", "\n");
		}
		return result;
	}
}
