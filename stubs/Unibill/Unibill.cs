// Stand-in for the Unibill billing plugin: the biller's state, the inventory's items and the events' arguments.
namespace Unibill.Impl {
	public enum UnibillState { SUCCESS, CRITICAL_ERROR }
}

namespace Unibill {
	public class PurchasableItem {
		public string Id { get; }
		public string name { get; }
		public string localizedPriceString { get; }
		// Every item of the inventory file is offered.
		public bool AvailableToPurchase { get { return true; } }

		public PurchasableItem(string id, string name, string price) { Id = id; this.name = name; localizedPriceString = price; }
	}

	public class PurchaseEvent {
		public PurchasableItem PurchasedItem { get; }
		public string Receipt { get; }

		public PurchaseEvent(PurchasableItem item, string receipt) { PurchasedItem = item; Receipt = receipt; }
	}

	public class PurchaseFailedEvent {
		public PurchasableItem PurchasedItem { get; }
		public string Reason { get; }

		public PurchaseFailedEvent(PurchasableItem item, string reason) { PurchasedItem = item; Reason = reason; }
	}
}
