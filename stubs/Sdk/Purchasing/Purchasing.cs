// Stands in for Unity IAP (UnityEngine.Purchasing): the module, configuration builder, store
// listener/controller and product classes that IAPUnity and XiaomiLogin call. No store is reached.
// Initialize reports, on a later frame, every product that was asked for; a purchase answers
// unpaid (OnPurchaseFailed, PaymentDeclined unless a test sets another reason) unless a test's own
// MarkPaid call made that product's next purchase paid: then ProcessPurchase gets it with a
// receipt, and a Pending result keeps it pending until ConfirmPendingPurchase.

using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
	}

	public enum FakeStoreUIMode
	{
		StandardUser,
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown,
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending,
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown,
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);

		void OnInitializeFailed(InitializationFailureReason error);

		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase(Product product);

		void ConfirmPendingPurchase(Product product);
	}

	public interface IExtensionProvider
	{
	}

	public class StandardPurchasingModule
	{
		// This build is channel 3 (Xiaomi), whose purchases come as Unity Channel receipts.
		internal const string StoreName = "XiaomiMiPay";

		private static readonly StandardPurchasingModule s_instance = new StandardPurchasingModule();

		public FakeStoreUIMode useFakeStoreUIMode { get; set; }

		public static StandardPurchasingModule Instance()
		{
			return s_instance;
		}
	}

	public class IDs
	{
		internal readonly Dictionary<string, string> m_ids = new Dictionary<string, string>();

		public void Add(string id, string store)
		{
			m_ids[store] = id;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> m_products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			return AddProduct(id, type, null);
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeId;
			if (storeIDs == null || !storeIDs.m_ids.TryGetValue(StandardPurchasingModule.StoreName, out storeId))
			{
				storeId = id;
			}

			m_products.RemoveAll(d => d.id == id);
			m_products.Add(new ProductDefinition(id, storeId, type));
			return this;
		}
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}

		public string id { get; private set; }

		public string storeSpecificId { get; private set; }

		public ProductType type { get; private set; }
	}

	public class ProductMetadata
	{
		public ProductMetadata(string priceString, string title, string description, decimal price)
		{
			localizedPriceString = priceString;
			localizedTitle = title;
			localizedDescription = description;
			localizedPrice = price;
		}

		public string localizedPriceString { get; private set; }

		public string localizedTitle { get; private set; }

		public string localizedDescription { get; private set; }

		public decimal localizedPrice { get; private set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
			availableToPurchase = true;
		}

		public ProductDefinition definition { get; private set; }

		public ProductMetadata metadata { get; private set; }

		public bool availableToPurchase { get; private set; }

		// The receipt of the last paid purchase (UnifiedReceipt JSON), null before one.
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		internal ProductCollection(Product[] all)
		{
			this.all = all;
		}

		public Product[] all { get; private set; }

		public Product WithID(string id)
		{
			return Array.Find(all, p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	// The receipt that Product.receipt holds: the store, the transaction and the store's payload.
	[Serializable]
	public class UnifiedReceipt
	{
		public string Store;
		public string TransactionID;
		public string Payload;
	}

	// The Unity Channel payload: the purchase JSON and the store's signature over it.
	[Serializable]
	public class UnityChannelPurchaseReceipt
	{
		public string json;
		public string signature;
	}

	public static class UnityPurchasing
	{
		private static readonly Dictionary<string, ProductMetadata> s_metadata = new Dictionary<string, ProductMetadata>();
		private static readonly Dictionary<string, UnityChannelPurchaseReceipt> s_paid = new Dictionary<string, UnityChannelPurchaseReceipt>();

		// Host API (not part of Unity IAP): the store's listing of a product (otherwise empty texts,
		// price 0).
		public static void SetStoreProduct(string id, string title, string description, string priceString, decimal price)
		{
			s_metadata[id] = new ProductMetadata(priceString, title, description, price);
		}

		// Host API: the next purchase of this product is paid, with this purchase JSON and signature.
		public static void MarkPaid(string id, string json, string signature)
		{
			s_paid[id] = new UnityChannelPurchaseReceipt { json = json, signature = signature };
		}

		// Host API: why an unpaid purchase fails.
		public static PurchaseFailureReason FailureReason { get; set; }

		// Host API: the products the store last reported to a listener.
		public static ProductCollection ReportedProducts { get; private set; }

		// Host API: forget listings, paid marks, the failure reason and the reported products.
		public static void HostReset()
		{
			s_metadata.Clear();
			s_paid.Clear();
			FailureReason = PurchaseFailureReason.PaymentDeclined;
			ReportedProducts = null;
		}

		static UnityPurchasing()
		{
			HostReset();
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			List<Product> products = new List<Product>();
			foreach (ProductDefinition definition in builder.m_products)
			{
				ProductMetadata metadata;
				if (!s_metadata.TryGetValue(definition.id, out metadata))
				{
					metadata = new ProductMetadata(string.Empty, string.Empty, string.Empty, 0m);
				}

				products.Add(new Product(definition, metadata));
			}

			Host.Later(delegate
			{
				if (products.Count == 0)
				{
					listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
					return;
				}

				StoreController controller = new StoreController(listener, new ProductCollection(products.ToArray()));
				ReportedProducts = controller.products;
				listener.OnInitialized(controller, controller);
			});
		}

		private class StoreController : IStoreController, IExtensionProvider
		{
			private static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { IncludeFields = true };
			private readonly IStoreListener m_listener;
			private readonly HashSet<string> m_pending = new HashSet<string>();
			private int m_transactions;

			public StoreController(IStoreListener listener, ProductCollection products)
			{
				m_listener = listener;
				this.products = products;
			}

			public ProductCollection products { get; private set; }

			public void InitiatePurchase(Product product)
			{
				string id = product.definition.id;
				UnityChannelPurchaseReceipt paid;
				if (m_pending.Contains(id) || !s_paid.TryGetValue(id, out paid))
				{
					PurchaseFailureReason reason = m_pending.Contains(id) ? PurchaseFailureReason.ExistingPurchasePending : FailureReason;
					Host.Later(delegate { m_listener.OnPurchaseFailed(product, reason); });
					return;
				}

				s_paid.Remove(id);
				UnifiedReceipt receipt = new UnifiedReceipt
				{
					Store = StandardPurchasingModule.StoreName,
					TransactionID = (++m_transactions).ToString(),
					Payload = JsonSerializer.Serialize(paid, s_json),
				};
				Host.Later(delegate
				{
					product.receipt = JsonSerializer.Serialize(receipt, s_json);
					if (m_listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
					{
						m_pending.Add(id);
					}
				});
			}

			public void ConfirmPendingPurchase(Product product)
			{
				if (product != null)
				{
					m_pending.Remove(product.definition.id);
				}
			}
		}
	}
}
