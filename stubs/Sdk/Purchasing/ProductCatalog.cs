// Stands in for Unity IAP's product catalog (UnityEngine.Purchasing.ProductCatalog). The default
// catalog is the editor's Resources/IAPProductCatalog.json under Application.dataPath, in this
// plain form: {"products":[{"id":"gems_1","type":"Consumable","storeIDs":[{"store":"GooglePlay","id":"com.example.gems1"}]}]}.
// Without that file the catalog is empty.

using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Reads Resources/IAPProductCatalog.json under Application.dataPath into items with id, type
	/// and store ids; no file gives an empty catalog.
	/// </summary>
	public class StoreID
	{
		public StoreID(string store, string id)
		{
			this.store = store;
			this.id = id;
		}

		public string store { get; private set; }

		public string id { get; private set; }
	}

	public class ProductCatalogItem
	{
		public string id { get; private set; }

		public ProductType type { get; private set; }

		public ICollection<StoreID> allStoreIDs { get; private set; }

		internal static ProductCatalogItem Read(JsonElement e)
		{
			ProductCatalogItem item = new ProductCatalogItem();
			item.id = e.GetProperty("id").GetString();
			// Throws on NonConsumable or Subscription, which this stub's ProductType lacks, unlike
			// Unity IAP.
			item.type = (ProductType)Enum.Parse(typeof(ProductType), e.GetProperty("type").GetString());
			item.allStoreIDs = new List<StoreID>();
			JsonElement ids;
			if (e.TryGetProperty("storeIDs", out ids))
			{
				foreach (JsonElement s in ids.EnumerateArray())
				{
					item.allStoreIDs.Add(new StoreID(s.GetProperty("store").GetString(), s.GetProperty("id").GetString()));
				}
			}

			return item;
		}
	}

	public class ProductCatalog
	{
		public ICollection<ProductCatalogItem> allProducts { get; private set; }

		public static ProductCatalog LoadDefaultCatalog()
		{
			ProductCatalog catalog = new ProductCatalog();
			catalog.allProducts = new List<ProductCatalogItem>();
			string path = Path.Combine(Application.dataPath ?? string.Empty, "Resources", "IAPProductCatalog.json");
			if (File.Exists(path))
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
				{
					foreach (JsonElement e in doc.RootElement.GetProperty("products").EnumerateArray())
					{
						catalog.allProducts.Add(ProductCatalogItem.Read(e));
					}
				}
			}

			return catalog;
		}
	}
}
