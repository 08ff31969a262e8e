/*
 * Records finished games and two saved flags. CompleteGame stores the duration for GetGameDuration
 * before raising OnGameComplete, so handlers can read it either way. Both flags live in settings
 * and read as false until set.
 */
using System;

namespace Assets.Scripts.Shared.Statistics
{
	public static class Statistics
	{
		/// <summary>
		/// Held in memory only; 0 until the first game completes.
		/// </summary>
		static int gameDuration;

		public static event Action<CompleteGameEventArgs> OnGameComplete;

		public static bool IsEmbededPackageOpen { get { return SettingsManager.GetBoolean("is_embeded_package_open"); } set { SettingsManager.SetBoolean("is_embeded_package_open", value); } }

		public static bool IsCoinsRewarded { get { return SettingsManager.GetBoolean("is_coins_rewarded"); } set { SettingsManager.SetBoolean("is_coins_rewarded", value); } }

		/// <summary>Seconds the last finished game took.</summary>
		public static int GetGameDuration() { return gameDuration; }

		/// <summary>Called by the game scene when the puzzle is finished.</summary>
		public static void CompleteGame(int duration)
		{
			gameDuration = duration;
			if (OnGameComplete != null)
				OnGameComplete(new CompleteGameEventArgs(duration));
		}
	}
}
