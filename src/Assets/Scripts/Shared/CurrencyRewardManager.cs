/*
 * Gives a new player the starting coins and records the grant; also reads the piggy bank balance,
 * 0 when unsaved.
 */
using Soomla.Store;

namespace Assets.Scripts.Shared
{
	public static class CurrencyRewardManager
	{
		const int InitialCoins = 100;

		public static int CurrentPiggyBankBalance { get { return SettingsManager.GetInt(SettingsManager.CurrentBalancePiggyBank, 0); } }

		public static void SetInitialCurrencies()
		{
			StoreInventory.GiveItem("puzzle.currency.coin", InitialCoins);
			Statistics.Statistics.IsCoinsRewarded = true;
		}
	}
}
