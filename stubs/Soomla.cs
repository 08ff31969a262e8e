// Stand-in for Soomla's store (billing): item balances kept on the device; the market sells nothing here,
// so a restore of transactions succeeds and restores nothing.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreInventory
	{
		static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		public static void GiveItem(string itemId, int amount) { balances[itemId] = GetItemBalance(itemId) + amount; }

		public static void TakeItem(string itemId, int amount) { GiveItem(itemId, -amount); }

		public static int GetItemBalance(string itemId) { return balances.TryGetValue(itemId, out int balance) ? balance : 0; }
	}

	public static class StoreEvents
	{
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
	}

	public static class SoomlaStore
	{
		public static void RestoreTransactions() { StoreEvents.OnRestoreTransactionsFinished(true); }
	}

	public abstract class PurchaseType { }

	public class MarketItem
	{
		public string MarketCurrencyCode;
		public double Price;
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;
	}

	public class PurchaseWithVirtualItem : PurchaseType
	{
		public int Amount;

		public string GetPrice() { return Amount.ToString(); }
	}
}
