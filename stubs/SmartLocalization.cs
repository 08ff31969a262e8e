// Stand-in for Smart Localization: the texts of a language come from Resources/Localization/Language.<code>.txt
// ("key=value" lines); the supported languages are the files present, English first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string languageCode;
		public string nativeName;
	}

	public class LanguageManager
	{
		static LanguageManager instance;
		static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization");
		readonly List<SmartCultureInfo> supported;
		Dictionary<string, string> texts;

		public event Action<LanguageManager> OnChangeLanguage;

		LanguageManager()
		{
			supported = Directory.GetFiles(folder, "Language.*.txt").Select(file => Path.GetFileNameWithoutExtension(file).Substring("Language.".Length))
				.OrderBy(code => code != "en").ThenBy(code => code)
				.Select(code => new SmartCultureInfo { languageCode = code, nativeName = new CultureInfo(code).NativeName }).ToList();
			ChangeLanguage("en");
		}

		public static LanguageManager Instance { get { return instance ?? (instance = new LanguageManager()); } }

		public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

		public List<SmartCultureInfo> GetSupportedLanguages() { return supported; }

		public void ChangeLanguage(string languageCode)
		{
			texts = File.ReadAllLines(Path.Combine(folder, "Language." + languageCode + ".txt")).Where(line => line.Contains('='))
				.ToDictionary(line => line.Substring(0, line.IndexOf('=')), line => line.Substring(line.IndexOf('=') + 1));
			CurrentlyLoadedCulture = supported.First(culture => culture.languageCode == languageCode);
			OnChangeLanguage?.Invoke(this);
		}

		public string GetTextValue(string key) { return texts.TryGetValue(key, out string text) ? text : null; }
	}
}
