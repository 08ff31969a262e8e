using System.Collections.Generic;
using System.Linq;
using Fabric.Internal.ThirdParty.MiniJSON;
using Soomla.Store;

namespace Store.Utils
{
	public static class PurchaseParser
	{
		/// <summary>The item ids of the game server's purchase history, a JSON list; none when it is not one.</summary>
		public static HashSet<string> Parse(string purchases)
		{
			List<object> ids = Json.Deserialize(purchases) as List<object>;
			return new HashSet<string>(ids == null ? Enumerable.Empty<string>() : ids.Cast<string>());
		}

		/// <summary>Gives back each purchased item that the store no longer holds.</summary>
		public static void RestorePurchases(HashSet<string> purchases)
		{
			foreach (string id in purchases.Where(id => StoreInventory.GetItemBalance(id) == 0))
				StoreInventory.GiveItem(id, 1);
			StoreHelper.UpdatePackagesStatus();
		}
	}
}
