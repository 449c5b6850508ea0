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
		UnibillState state;
		if (file == null) {
			Debug.LogError("Unibill: no unibillInventory.json in Resources");
			state = UnibillState.CRITICAL_ERROR;
		} else {
			try {
				List<PurchasableItem> read = InventoryReader.Read(file.text, out int errors);
				items = read.ToArray();
				if (errors > 0) Debug.LogError("Unibill: " + errors + " inventory entries lack id, name or price");
				state = errors > 0 ? UnibillState.SUCCESS_WITH_ERRORS : UnibillState.SUCCESS;
			} catch (Exception e) when (e is JsonException || e is InvalidOperationException) {
				Debug.LogError("Unibill: unreadable unibillInventory.json: " + e.Message);
				state = UnibillState.CRITICAL_ERROR;
			}
		}
		onBillerReady?.Invoke(state);
	}

	public static void initiatePurchase(string id, string developerPayload) {
		PurchasableItem item = Find(id);
		if (item == null) { Debug.LogError("Unibill: unknown product " + id); return; }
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
		if (item == null) throw new ArgumentException("Unibill: unknown product " + id, nameof(id));
		purchaseCounts[id] = GetPurchaseCount(item) + 1;
		Debug.Log("Unibill: purchase of " + id + " completed by a test (no payment)");
		onPurchaseCompleteEvent?.Invoke(new PurchaseEvent(item, string.Empty));
	}

	static PurchasableItem Find(string id) {
		return Array.Find(items, i => i.Id == id);
	}
}
