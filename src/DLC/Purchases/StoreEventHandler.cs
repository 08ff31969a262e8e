/*
 * Relays the store's restore-finished event and its success flag to
 * OnStoreTransactionsRestorationCompleted; the subscription is made on the first use of the class.
 */
using System;
using Soomla.Store;

namespace DLC.Purchases
{
	public static class StoreEventHandler
	{
		public static event Action<bool> OnStoreTransactionsRestorationCompleted;

		static StoreEventHandler()
		{
			StoreEvents.OnRestoreTransactionsFinished += success =>
			{
				if (OnStoreTransactionsRestorationCompleted != null)
					OnStoreTransactionsRestorationCompleted(success);
			};
		}
	}
}
