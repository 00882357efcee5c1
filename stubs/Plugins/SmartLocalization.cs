// Replacement for the SmartLocalization plug-in's LanguageManager (real work: the texts of a
// language are read from the TextAsset "Language.<code>" in the game's Resources, plain
// "key=value" lines, and looked up from the current language). Written from the callers in src/.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
	public class LanguageManager
	{
		const string DefaultLanguage = "en";

		static LanguageManager instance;

		string currentCode;
		Dictionary<string, string> current = new Dictionary<string, string>();
		Dictionary<string, string> fallback;

		/// <summary>The one manager, made on first use with the English texts loaded.</summary>
		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new LanguageManager();
					instance.ChangeLanguage(DefaultLanguage);
					instance.fallback = instance.current;
				}
				return instance;
			}
		}

		/// <summary>
		/// The text of a key in the current language; a key the language lacks comes from English,
		/// and a key that no data holds comes back as the key itself (and is logged).
		/// </summary>
		public string GetTextValue(string key)
		{
			string value;
			if (key != null && (current.TryGetValue(key, out value) || (fallback != null && fallback.TryGetValue(key, out value))))
				return value;
			Debug.LogWarning("LanguageManager: no text for key '" + key + "' in language '" + currentCode + "'");
			return key;
		}

		/// <summary>Switches to the language of the code; a code with no data keeps the current language.</summary>
		public void ChangeLanguage(string languageCode)
		{
			if (languageCode == currentCode)
				return;
			TextAsset asset = string.IsNullOrEmpty(languageCode) ? null : Resources.Load("Language." + languageCode, typeof(TextAsset)) as TextAsset;
			if (asset == null || string.IsNullOrEmpty(asset.text))
			{
				Debug.Log("LanguageManager: no language data for '" + languageCode + "', keeping '" + currentCode + "'");
				return;
			}
			current = Parse(asset.text);
			currentCode = languageCode;
		}

		/// <summary>"key=value" lines; blank lines and lines starting with # are skipped; \n in a value is a line break.</summary>
		static Dictionary<string, string> Parse(string text)
		{
			Dictionary<string, string> texts = new Dictionary<string, string>();
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.TrimEnd('\r');
				int eq = line.IndexOf('=');
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#") || eq <= 0)
					continue;
				texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
			}
			return texts;
		}
	}
}
