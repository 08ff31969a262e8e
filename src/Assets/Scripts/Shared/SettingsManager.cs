/*
 * Wraps PlayerPrefs for strings, ints and booleans, each read taking a default for an unset key.
 * Booleans are stored as ints, 1 for true and 0 for false, and any stored value other than 1 reads
 * back as false.
 */
using UnityEngine;

namespace Assets.Scripts.Shared
{
	public static class SettingsManager
	{
		public const string lastUsedMode = "last_used_mode";
		public const string CurrentBalancePiggyBank = "current_balance_piggy_bank";

		public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }

		public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

		public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }

		public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

		public static bool GetBoolean(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }

		public static void SetBoolean(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
	}
}
