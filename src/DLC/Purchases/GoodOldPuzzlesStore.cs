/*
 * Tells whether the inventory holds any paid picture set's product; sets with no ProductId are
 * skipped.
 */
using System.Linq;
using Soomla.Store;

namespace DLC.Purchases
{
	public static class GoodOldPuzzlesStore
	{
		public static bool isAnyProductPurchased() { return Content.PictureSets.Any(set => set.ProductId != null && StoreInventory.GetItemBalance(set.ProductId) > 0); }
	}
}
