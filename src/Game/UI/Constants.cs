/*
 * Reads and writes the nickname and the piece-sticking option in settings, and looks up localized
 * texts by key through LanguageManager. Each text property fetches its key again on every access,
 * so it follows a language change without any caching.
 */
using Assets.Scripts.Shared;
using SmartLocalization;

namespace Game.UI
{
	/// <summary>The player's options, and the texts of the current language that the screens show.</summary>
	public static class Constants
	{
		/// <summary>
		/// Android market URI for the app's store page.
		/// </summary>
		public const string RATE_US_URL = "market://details?id=example.studio.jigsaw";

		/// <summary>
		/// Empty when no nickname was saved; PlayerInfo.UserName reads and writes through this
		/// property.
		/// </summary>
		public static string USER_NICKNAME { get { return SettingsManager.GetString("user_nickname", string.Empty); } set { SettingsManager.SetString("user_nickname", value); } }

		/// <summary>
		/// Sticking stays on until the player turns it off.
		/// </summary>
		public static bool EnablePuzzleStiking { get { return SettingsManager.GetBoolean("enable_puzzle_sticking", true); } set { SettingsManager.SetBoolean("enable_puzzle_sticking", value); } }

		/// <summary>
		/// Each text property below passes its own name as the key, so a new text needs a matching
		/// key in the language data.
		/// </summary>
		public static string TITLE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT { get { return text("TITLE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT"); } }
		public static string MESSAGE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT { get { return text("MESSAGE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT"); } }
		public static string TEXT_BUTTON_CLOSE_POP_UP_IOS { get { return text("TEXT_BUTTON_CLOSE_POP_UP_IOS"); } }
		public static string REPORT_ISSUE_TITLE { get { return text("REPORT_ISSUE_TITLE"); } }
		public static string REPORT_ISSUE_MESSAGE { get { return text("REPORT_ISSUE_MESSAGE"); } }
		public static string STOP_PLAYING { get { return text("STOP_PLAYING"); } }
		public static string START_PLAYING { get { return text("START_PLAYING"); } }
		public static string PLAYLIST_KEY { get { return text("PLAYLIST_KEY"); } }
		public static string DEFAULT_PLAYLIST_KEY { get { return text("DEFAULT_PLAYLIST_KEY"); } }
		public static string MESSAGE_SUCCESSFULLY_DOWNLOAD_PERSONAL_CONTENT { get { return text("MESSAGE_SUCCESSFULLY_DOWNLOAD_PERSONAL_CONTENT"); } }
		public static string TITLE_FAILED_UPDATE_PERSONAL_CONTENT { get { return text("TITLE_FAILED_UPDATE_PERSONAL_CONTENT"); } }
		public static string MSG_FAILED_UPDATE_PERSONAL_CONTENT { get { return text("MSG_FAILED_UPDATE_PERSONAL_CONTENT"); } }
		public static string MESSAGE_SUCCESSFULLY_SYNC_PACKAGES { get { return text("MESSAGE_SUCCESSFULLY_SYNC_PACKAGES"); } }
		public static string NO_INTERNET_CONNECTION_TITLE { get { return text("NO_INTERNET_CONNECTION_TITLE"); } }
		public static string NO_INTERNET_CONNECTION_MSG { get { return text("NO_INTERNET_CONNECTION_MSG"); } }
		public static string PREMIUM_EMAIL_MESSAGE { get { return text("PREMIUM_EMAIL_MESSAGE"); } }

		/// <summary>
		/// Every localized text goes through this one lookup on the current LanguageManager
		/// instance.
		/// </summary>
		static string text(string key) { return LanguageManager.Instance.GetTextValue(key); }
	}
}
