// Language and LanguageCode are used without their namespace across the game's files.
global using Ralteza.Localization;

using System.Collections.Generic;
using UnityEngine;

namespace Ralteza.Localization
{
	/// <summary>
	/// The game's texts by key, in the current language. The texts of a language are read from the
	/// text file Localization/CODE under Resources (CODE as LanguageCode gives it, e.g. EN): one
	/// key=value a line, \n in a value for a line break, lines starting with # skipped. A language
	/// without its own file shows the English texts; a key the file lacks shows the key itself.
	/// The current language starts as the one GAME_SETTINGS saved.
	/// </summary>
	public static class Language
	{
		private const string FOLDER = "Localization/";
		private const LanguageCode FALLBACK = LanguageCode.EN;

		private static bool s_isLoaded = false;
		private static LanguageCode s_current = FALLBACK;
		private static Dictionary<string, string> s_texts = new Dictionary<string, string>();

		public static string Get(string key)
		{
			Load();
			string text;
			return s_texts.TryGetValue(key, out text) ? text : key;
		}

		public static LanguageCode CurrentLanguage()
		{
			Load();
			return s_current;
		}

		public static void SwitchLanguage(LanguageCode code)
		{
			s_isLoaded = true;
			s_current = code;
			ReadTexts();
		}

		private static void Load()
		{
			if (!s_isLoaded)
			{
				SwitchLanguage(GAME_SETTINGS.Language);
			}
		}

		private static void ReadTexts()
		{
			s_texts.Clear();

			TextAsset file = Resources.Load(FOLDER + s_current, typeof(TextAsset)) as TextAsset;
			if (file == null || string.IsNullOrEmpty(file.text))
			{
				file = Resources.Load(FOLDER + FALLBACK, typeof(TextAsset)) as TextAsset;
			}
			if (file == null || string.IsNullOrEmpty(file.text))
			{
				return;
			}

			foreach (string raw in file.text.Split('\n'))
			{
				string line = raw.TrimEnd('\r');
				int equals = line.IndexOf('=');
				if (line.StartsWith("#") || equals <= 0)
				{
					continue;
				}
				s_texts[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Replace("\\n", "\n");
			}
		}
	}
}
