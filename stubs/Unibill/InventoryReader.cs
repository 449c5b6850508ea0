// Stand-in for the Unibill billing plugin: reads the inventory file, a JSON array of {"id", "name", "price"}.
using System.Collections.Generic;
using System.Text.Json;

namespace Unibill.Impl {
	internal static class InventoryReader {
		// Entries lacking a field are skipped and counted in errors; malformed JSON throws JsonException.
		internal static List<PurchasableItem> Read(string json, out int errors) {
			List<PurchasableItem> items = new List<PurchasableItem>();
			errors = 0;
			using (JsonDocument doc = JsonDocument.Parse(json)) {
				foreach (JsonElement e in doc.RootElement.EnumerateArray()) {
					string id = Field(e, "id"), name = Field(e, "name"), price = Field(e, "price");
					if (id == null || name == null || price == null) errors++;
					else items.Add(new PurchasableItem(id, name, price));
				}
			}
			return items;
		}

		static string Field(JsonElement e, string key) {
			return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
		}
	}
}
