using Store.Utils;

namespace Assets.Scripts.Shared
{
	public static class CoinsCounterUpdater
	{
		/// <summary>Keeps the coin count a game starts with, so the game scene can count what it earns.</summary>
		public static void saveScoreBeforeGame() { SettingsManager.SetInt("coins_before_game", StoreHelper.GetCurrencyCoinsCount()); }
	}
}
