/*
 * Asks the Soomla store to restore the player's earlier transactions.
 */
using Soomla.Store;

namespace DLC.Purchases
{
	public static class RestorePurchasesService
	{
		public static void RestorePurchases() { SoomlaStore.RestoreTransactions(); }
	}
}
