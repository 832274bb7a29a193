// Stands in for the Cafe Bazaar in-app billing plugin (BazaarPlugin). No store is reached. init
// reports billing supported; queryInventory reports every asked SKU (price as a test set it, else
// empty) and the owned, unconsumed purchases; a purchase answers unpaid (purchaseFailedEvent)
// unless a test's own MarkPaid call made that SKU's next purchase paid; consumeProduct consumes an
// owned purchase. Every event is raised on a later frame (UnityEngine.Host.Later).

using System;
using System.Collections.Generic;
using UnityEngine;

namespace BazaarPlugin
{
	public class BazaarSkuInfo
	{
		public BazaarSkuInfo(string productId, string price)
		{
			ProductId = productId;
			Price = price;
		}

		public string ProductId { get; private set; }

		public string Price { get; private set; }

		public override string ToString()
		{
			return string.Format("<BazaarSkuInfo> ProductId: {0}, Price: {1}", ProductId, Price);
		}
	}

	public class BazaarPurchase
	{
		public BazaarPurchase(string productId, string purchaseToken, string signature)
		{
			ProductId = productId;
			PurchaseToken = purchaseToken;
			Signature = signature;
		}

		public string ProductId { get; private set; }

		public string PurchaseToken { get; private set; }

		public string Signature { get; private set; }

		public override string ToString()
		{
			return string.Format("<BazaarPurchase> ProductId: {0}, PurchaseToken: {1}", ProductId, PurchaseToken);
		}
	}

	public static class IABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<BazaarPurchase>, List<BazaarSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<BazaarPurchase> purchaseSucceededEvent;
		public static event Action<string> purchaseFailedEvent;
		public static event Action<BazaarPurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		// Each event is raised on a later frame, to whoever listens then.
		internal static void RaiseBillingSupported() { Host.Later(() => billingSupportedEvent?.Invoke()); }
		internal static void RaiseQueryInventorySucceeded(List<BazaarPurchase> p, List<BazaarSkuInfo> s) { Host.Later(() => queryInventorySucceededEvent?.Invoke(p, s)); }
		internal static void RaiseQueryInventoryFailed(string e) { Host.Later(() => queryInventoryFailedEvent?.Invoke(e)); }
		internal static void RaisePurchaseSucceeded(BazaarPurchase p) { Host.Later(() => purchaseSucceededEvent?.Invoke(p)); }
		internal static void RaisePurchaseFailed(string e) { Host.Later(() => purchaseFailedEvent?.Invoke(e)); }
		internal static void RaiseConsumeSucceeded(BazaarPurchase p) { Host.Later(() => consumePurchaseSucceededEvent?.Invoke(p)); }
		internal static void RaiseConsumeFailed(string e) { Host.Later(() => consumePurchaseFailedEvent?.Invoke(e)); }

		// Host API (not part of the plugin): drop the listeners of the events raised here (the host
		// destroys objects without OnDisable).
		public static void HostReset()
		{
			billingSupportedEvent = null;
			queryInventorySucceededEvent = null;
			queryInventoryFailedEvent = null;
			purchaseSucceededEvent = null;
			purchaseFailedEvent = null;
			consumePurchaseSucceededEvent = null;
			consumePurchaseFailedEvent = null;
		}
	}

	public static class BazaarIAB
	{
		private static bool s_inited;
		private static readonly Dictionary<string, string> s_prices = new Dictionary<string, string>();
		private static readonly Dictionary<string, BazaarPurchase> s_paid = new Dictionary<string, BazaarPurchase>();
		private static readonly Dictionary<string, BazaarPurchase> s_owned = new Dictionary<string, BazaarPurchase>();

		// Host API (not part of the plugin): the plugin and its event listeners start over, with no
		// prices, paid marks or owned purchases.
		public static void HostReset()
		{
			s_inited = false;
			s_prices.Clear();
			s_paid.Clear();
			s_owned.Clear();
			IABEventManager.HostReset();
		}

		// Host API: the price the store lists for a SKU.
		public static void SetPrice(string sku, string price)
		{
			s_prices[sku] = price;
		}

		// Host API: the next purchase of this SKU is paid, with this token and signature.
		public static void MarkPaid(string sku, string purchaseToken, string signature)
		{
			s_paid[sku] = new BazaarPurchase(sku, purchaseToken, signature);
		}

		public static void init(string publicKey)
		{
			s_inited = true;
			IABEventManager.RaiseBillingSupported();
		}

		public static void queryInventory(string[] skus)
		{
			if (!s_inited)
			{
				IABEventManager.RaiseQueryInventoryFailed("Billing is not initialised");
				return;
			}

			List<BazaarSkuInfo> infos = new List<BazaarSkuInfo>();
			foreach (string sku in skus)
			{
				string price;
				infos.Add(new BazaarSkuInfo(sku, s_prices.TryGetValue(sku, out price) ? price : string.Empty));
			}

			List<BazaarPurchase> owned = new List<BazaarPurchase>(s_owned.Values);
			IABEventManager.RaiseQueryInventorySucceeded(owned, infos);
		}

		public static void purchaseProduct(string sku)
		{
			BazaarPurchase purchase;
			if (!s_inited || s_owned.ContainsKey(sku) || !s_paid.TryGetValue(sku, out purchase))
			{
				string error = !s_inited ? "Billing is not initialised" : s_owned.ContainsKey(sku) ? "Item already owned" : "Not paid";
				IABEventManager.RaisePurchaseFailed(error);
				return;
			}

			s_paid.Remove(sku);
			s_owned[sku] = purchase;
			IABEventManager.RaisePurchaseSucceeded(purchase);
		}

		public static void consumeProduct(string sku)
		{
			BazaarPurchase purchase;
			if (!s_owned.TryGetValue(sku, out purchase))
			{
				IABEventManager.RaiseConsumeFailed("Item not owned: " + sku);
				return;
			}

			s_owned.Remove(sku);
			IABEventManager.RaiseConsumeSucceeded(purchase);
		}
	}
}
