/*
 * Implements the store interface on the Bazaar billing plugin and reports results to a Lua table.
 * InitData initialises the plugin and records the unique product keys; the plugin then raises
 * billingSupportedEvent, which queries the inventory for those keys, and
 * queryInventorySucceededEvent stores the SKU list and calls the table's OnInitSuccess. Purchases
 * go out through Buy and come back through the purchase events as OnStorePurchaseEvent calls,
 * while ConfirmPendingPurchase consumes a product. The event handlers are attached only while the
 * component is enabled.
 */
using System;
using System.Collections.Generic;
using BazaarPlugin;
using UnityEngine;
using XLua;

public class IAPBazaar : MonoBehaviour, IAPInterface
{
    /// <summary>
    /// Lua table holding OnInitSuccess and OnStorePurchaseEvent; each callback into Lua goes
    /// through it.
    /// </summary>
    private LuaTable m_gameIap;
    private bool inited;
    /// <summary>
    /// Set once an inventory query has succeeded; until then m_skuList stays null.
    /// </summary>
    private bool m_getShopData;
    private List<BazaarSkuInfo> m_skuList;
    private List<string> skuNameList;

    public void InitData(LuaTable gameIap, LuaTable aproductCfg)
    {
        this.m_gameIap = gameIap;
        // A second InitData does not re-initialise the plugin; it repeats OnInitSuccess only if
        // the inventory has already arrived, otherwise the pending query will call it.
        if (this.inited)
        {
            if (this.m_getShopData)
            {
                LuaFunction luaFunction = this.m_gameIap.Get<string, LuaFunction>("OnInitSuccess");
                if (luaFunction != null)
                {
                    luaFunction.Action(this.m_gameIap);
                }
            }

            return;
        }

        string text = "YOUR_BAZAAR_PUBLIC_KEY";
        BazaarIAB.init(text);

        // temp works as a set so each productKey is queried once; two configs sharing the same key
        // yield a single entry.
        Dictionary<string, string> temp = new Dictionary<string, string>();
        aproductCfg.ForEach<int, LuaTable>(delegate(int key, LuaTable pInfo)
        {
            string a = pInfo.Get<string, string>("productKey");
            if (!temp.ContainsKey(a))
            {
                temp.Add(a,a);
            }
        });
        this.skuNameList = new List<string>(temp.Keys);
        this.inited = true;
    }

    public void ConfirmPendingPurchase(string key)
    {
        Debug.Log("Confirming purchase of " + key);
        BazaarIAB.consumeProduct(key);
    }

    /// <summary>
    /// Fills localPrice and isValid for a key found in the queried SKU list; an unknown key leaves
    /// info untouched, so isValid keeps whatever Lua set before.
    /// </summary>
    public void GetProductInfo(string key, LuaTable info)
    {
        foreach (var product in this.m_skuList)
        {
            if (product.ProductId.Equals(key))
            {
                info.Set<string, string>("localPrice", product.Price);
                info.Set<string, bool>("isValid", true);
                return;
            }
        }
    }

    public void Buy(string key)
    {
        Debug.Log("start Buy " + key);
        BazaarIAB.purchaseProduct(key);
    }

    /// <summary>
    /// Subscriptions are added here and removed in OnDisable in matching pairs, so re-enabling does
    /// not attach the handlers twice.
    /// </summary>
    private void OnEnable()
    {
        IABEventManager.billingSupportedEvent += this.billingSupportedEvent;
        IABEventManager.billingNotSupportedEvent += this.billingNotSupportedEvent;
        IABEventManager.queryInventorySucceededEvent += this.queryInventorySucceededEvent;
        IABEventManager.queryInventoryFailedEvent += this.queryInventoryFailedEvent;
        IABEventManager.purchaseSucceededEvent += this.purchaseSucceededEvent;
        IABEventManager.purchaseFailedEvent += this.purchaseFailedEvent;
        IABEventManager.consumePurchaseSucceededEvent += this.consumePurchaseSucceededEvent;
        IABEventManager.consumePurchaseFailedEvent += this.consumePurchaseFailedEvent;
    }

    private void OnDisable()
    {
        IABEventManager.billingSupportedEvent -= this.billingSupportedEvent;
        IABEventManager.billingNotSupportedEvent -= this.billingNotSupportedEvent;
        IABEventManager.queryInventorySucceededEvent -= this.queryInventorySucceededEvent;
        IABEventManager.queryInventoryFailedEvent -= this.queryInventoryFailedEvent;
        IABEventManager.purchaseSucceededEvent -= this.purchaseSucceededEvent;
        IABEventManager.purchaseFailedEvent -= this.purchaseFailedEvent;
        IABEventManager.consumePurchaseSucceededEvent -= this.consumePurchaseSucceededEvent;
        IABEventManager.consumePurchaseFailedEvent -= this.consumePurchaseFailedEvent;
    }

    private void billingSupportedEvent()
    {
        Debug.Log("billingSupportedEvent");
        // Uses the keys collected by InitData, so InitData must have run before billing support is
        // reported.
        BazaarIAB.queryInventory(this.skuNameList.ToArray());
    }

    private void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
    }

    /// <summary>
    /// Existing purchases are only logged here; nothing is reported to Lua for them.
    /// </summary>
    private void queryInventorySucceededEvent(List<BazaarPurchase> purchases, List<BazaarSkuInfo> skus)
    {
        this.m_getShopData = true;
        this.m_skuList = skus;
        LuaFunction luaFunction = this.m_gameIap.Get<string, LuaFunction>("OnInitSuccess");
        if (luaFunction != null)
        {
            luaFunction.Action(this.m_gameIap);
        }

        Debug.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}",
            purchases.Count, skus.Count));
        for (int i = 0; i < purchases.Count; i++)
        {
            Debug.Log(purchases[i].ToString());
        }

        Debug.Log("-----------------------------");
        for (int j = 0; j < skus.Count; j++)
        {
            Debug.Log(skus[j].ToString());
        }
    }

    private void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
    }

    private void purchaseSucceededEvent(BazaarPurchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase);
        // Event type 1 marks success and carries the purchase token and signature; failures below
        // are sent as type 2 with empty strings.
        this.OnPurchaseEvent(purchase.ProductId, 1, 1, purchase.PurchaseToken, purchase.Signature);
    }

    private void purchaseFailedEvent(string error)
    {
        Debug.Log("purchaseFailedEvent: " + error);
        this.OnPurchaseEvent(string.Empty, 2, 1, string.Empty, string.Empty);
    }

    private void consumePurchaseSucceededEvent(BazaarPurchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
    }

    private void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }

    /// <summary>
    /// A null receipt or signature becomes empty before the call; the receipt is passed on as is,
    /// unlike IAPUnity, which Base64-encodes it.
    /// </summary>
    private void OnPurchaseEvent(string p, int eventType, int quantity, string receipt, string signature)
    {
        LuaFunction luaFunction = this.m_gameIap.Get<string, LuaFunction>("OnStorePurchaseEvent");
        if (luaFunction != null)
        {
            if (signature == null)
            {
                signature = string.Empty;
            }

            if (receipt == null)
            {
                receipt = string.Empty;
            }

            luaFunction.Action(this.m_gameIap, p, eventType, quantity, receipt, signature);
        }
    }
}
