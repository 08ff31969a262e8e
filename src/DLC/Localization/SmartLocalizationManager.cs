/*
 * Keeps the chosen language in settings, "en" by default, and applies it to both the
 * SmartLocalization manager and the global Localization.
 */
using Assets.Scripts.Shared;
using SmartLocalization;

namespace DLC.Localization
{
	public static class SmartLocalizationManager
	{
		public static string CurrentLanguage { get { return SettingsManager.GetString("current_language", "en"); } set { SettingsManager.SetString("current_language", value); } }

		public static void ChangeSystemLanguage()
		{
			LanguageManager.Instance.ChangeLanguage(CurrentLanguage);
			global::Localization.language = CurrentLanguage;
		}
	}
}
