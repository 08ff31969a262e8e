/*
 * Reads coin and magnet counts from store balances and sets each package's IsPurchased flag: a
 * package with no ProductId counts as purchased, and a paid one needs a balance above zero.
 */
using DLC;
using Soomla.Store;

namespace Store.Utils
{
	public static class StoreHelper
	{
		public static int CurrencyMagnetCount { get { return StoreInventory.GetItemBalance("puzzle.powerups.magnet"); } }

		public static int GetCurrencyCoinsCount() { return StoreInventory.GetItemBalance("puzzle.currency.coin"); }

		/// <summary>Marks each paid package purchased or not, from the store's balances.</summary>
		public static void UpdatePackagesStatus()
		{
			foreach (PictureSet set in Content.PictureSets)
				set.IsPurchased = set.ProductId == null || StoreInventory.GetItemBalance(set.ProductId) > 0;
		}
	}
}
