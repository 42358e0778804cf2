// Stand-in for the Unibill store. It reads the inventory and answers every purchase unpaid; only a
// test's own call (answerPaid) makes it answer paid. Nothing is bought.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using Unibill.Impl;

namespace Unibill.Impl
{
	public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }
}

namespace Unibill
{
	public class PurchasableItem
	{
		public string Id { get; set; }
		public string name { get; set; }
	}

	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem;
	}

	public static class Unibiller
	{
		public static event Action<UnibillState> onBillerReady;
		public static event Action<bool> onTransactionsRestored;
		public static event Action<PurchasableItem> onPurchaseCancelled;
		public static event Action<PurchasableItem> onPurchaseFailed;
		public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

		public static PurchasableItem[] AllPurchasableItems { get; private set; }

		/// <summary>Set only by a test: the store then answers paid.</summary>
		public static bool answerPaid;

		static readonly Dictionary<string, int> purchases = new Dictionary<string, int>();

		public static void Initialise()
		{
			string inventory = ((TextAsset)Resources.Load("unibillInventory.json")).text;
			AllPurchasableItems = JsonSerializer.Deserialize<PurchasableItem[]>(inventory, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
			Raise(onBillerReady, UnibillState.SUCCESS);
		}

		public static void initiatePurchase(PurchasableItem item, string developerPayload)
		{
			if (!answerPaid)
			{
				Raise(onPurchaseFailed, item);
				return;
			}
			purchases[item.Id] = GetPurchaseCount(item) + 1;
			Raise(onPurchaseCompleteEvent, new PurchaseEvent { PurchasedItem = item });
		}

		public static int GetPurchaseCount(PurchasableItem item)
		{
			int count;
			return purchases.TryGetValue(item.Id, out count) ? count : 0;
		}

		// Listeners of an earlier scene, whose objects are destroyed, are left out.
		static void Raise<T>(Action<T> listeners, T argument)
		{
			if (listeners == null) return;
			foreach (Action<T> listener in listeners.GetInvocationList())
				if (!(listener.Target is UnityEngine.Object) || (UnityEngine.Object)listener.Target != null) listener(argument);
		}
	}
}
