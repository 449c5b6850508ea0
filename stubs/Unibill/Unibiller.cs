// Stand-in for the Unibill billing plugin: no store, no payment is ever taken. Initialise reads
// Resources/unibillInventory.json; initiatePurchase always fails ("billing unavailable (stand-in)");
// restoreTransactions restores nothing; onPurchaseDeferred is never raised. Only a test's call to
// CompletePurchaseForTest completes a purchase; counts are kept in memory for the process.
using System;
using System.Collections.Generic;
using System.Text.Json;
using Unibill;
using Unibill.Impl;
using UnityEngine;

public static class Unibiller {
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	#pragma warning disable CS0067
	public static event Action<PurchasableItem> onPurchaseDeferred;
	#pragma warning restore CS0067

	static PurchasableItem[] items = new PurchasableItem[0];
	static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();

	public static PurchasableItem[] AllPurchasableItems { get { return items; } }

	public static void Initialise() {
		TextAsset file = Resources.Load("unibillInventory.json") as TextAsset;
		if (file != null) {
			List<PurchasableItem> read = new List<PurchasableItem>();
			foreach (JsonElement e in JsonDocument.Parse(file.text).RootElement.EnumerateArray()) {
				read.Add(new PurchasableItem(e.GetProperty("id").GetString(), e.GetProperty("name").GetString(), e.GetProperty("price").GetString()));
			}
			items = read.ToArray();
		}
		onBillerReady?.Invoke(file == null ? UnibillState.CRITICAL_ERROR : UnibillState.SUCCESS);
	}

	public static void initiatePurchase(string id, string developerPayload) {
		PurchasableItem item = Find(id);
		Debug.Log("Unibill: purchase of " + id + " requested; billing unavailable (stand-in), no payment taken");
		onPurchaseFailed?.Invoke(new PurchaseFailedEvent(item, "billing unavailable (stand-in)"));
	}

	public static void restoreTransactions() {
		Debug.Log("Unibill: restoring transactions: none to restore (stand-in)");
		onTransactionsRestored?.Invoke(true);
	}

	public static int GetPurchaseCount(PurchasableItem item) {
		return purchaseCounts.TryGetValue(item.Id, out int n) ? n : 0;
	}

	// TEST ONLY: completes a purchase without any payment. Nothing in src/ or the host may call it.
	public static void CompletePurchaseForTest(string id) {
		PurchasableItem item = Find(id);
		purchaseCounts[id] = GetPurchaseCount(item) + 1;
		Debug.Log("Unibill: purchase of " + id + " completed by a test (no payment)");
		onPurchaseCompleteEvent?.Invoke(new PurchaseEvent(item, string.Empty));
	}

	static PurchasableItem Find(string id) {
		return Array.Find(items, i => i.Id == id);
	}
}
