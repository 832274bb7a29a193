/*
 * Implements the same store interface on Unity IAP. InitData registers each configured productKey
 * as a consumable and starts UnityPurchasing, which later calls OnInitialized with the controller
 * that GetProductInfo, Buy and ConfirmPendingPurchase depend on. Completed purchases reach
 * ProcessPurchase, which passes the receipt to Lua and leaves the purchase pending, so
 * ConfirmPendingPurchase must be called to finish it; failures reach OnPurchaseFailed. Results go
 * to the Lua table through OnStorePurchaseEvent with type 1 for success, 2 for failure and 4 for a
 * user cancel.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System;
using System.Text;
using System.Runtime.CompilerServices;
using XLua;
using UnityEngine.Events;
using UnityEngine.Purchasing.Extension;

public class IAPUnity : MonoBehaviour, IStoreListener, IAPInterface
{
    private LuaTable m_gameIap;

    private CrossPlatformValidator validator;

    private IStoreController m_Controller;

    public void InitData(LuaTable gameIap, LuaTable aproductCfg)
    {
        m_gameIap = gameIap;
        StandardPurchasingModule module = StandardPurchasingModule.Instance();
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        var builder = ConfigurationBuilder.Instance(module);

        // Only productKey reaches the builder; the other fields are read but do not affect the
        // store configuration.
        aproductCfg.ForEach<int, LuaTable>(delegate(int key, LuaTable pInfo)
        {
            int iLocalID = pInfo.Get<string, int>("productID");
            string strProductKey = pInfo.Get<string, string>("productKey");
            string strType = pInfo.Get<string, string>("type");
            int iDialmonds = pInfo.Get<string, int>("baseNum");
            int iFirstPayExtra = pInfo.Get<string, int>("firstExtraNum");
            int iSlot = pInfo.Get<string, int>("slot");
            float cash = pInfo.Get<string, float>("price");
            builder.AddProduct(strProductKey, ProductType.Consumable);
        });

        var bundleIdentifier = Application.identifier;

        validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
            AppleTangle.Data(), UnityChannelTangle.Data(), bundleIdentifier);

        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("Iap init success:");
        this.m_Controller = controller;
        LuaFunction luaFunction = m_gameIap.Get<string, LuaFunction>("OnInitSuccess");
        if (luaFunction != null)
        {
            // Unlike the Bazaar path, OnInitSuccess here also receives the product collection.
            luaFunction.Action(m_gameIap, controller.products);
        }
    }

    public void GetProductInfo(string key, LuaTable info)
    {
        // WithID returns null for an unknown key, leaving info as is; this must not run before
        // OnInitialized, since m_Controller is read without a check.
        Product current = m_Controller.products.WithID(key);
        if (current != null)
        {
            string localTitle = current.metadata.localizedTitle;
            string localDesc = current.metadata.localizedDescription;
            string localPrice = current.metadata.localizedPriceString;
            double price = (double)current.metadata.localizedPrice;
            bool isValid = current.availableToPurchase;
            info.Set<string, string>("localTitle", localTitle);
            info.Set<string, string>("localDesc", localDesc);
            info.Set<string, string>("localPrice", localPrice);
            info.Set<string, double>("price", price);
            info.Set<string, bool>("isValid", isValid);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Iap init faile: " + error.ToString());
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:

                break;
            case InitializationFailureReason.PurchasingUnavailable:

                break;
            case InitializationFailureReason.NoProductsAvailable:

                break;
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        try
        {
            // The unified receipt's Payload is parsed as a Unity channel receipt to pull out its
            // json and signature; with no payload both stay empty and Lua still gets the event.
            UnifiedReceipt unifiedReceipt = JsonUtility.FromJson<UnifiedReceipt>(e.purchasedProduct.receipt);
            string signature = string.Empty;
            string text = string.Empty;
            if (unifiedReceipt != null && !string.IsNullOrEmpty(unifiedReceipt.Payload))
            {
                UnityChannelPurchaseReceipt unityChannelPurchaseReceipt =
                    JsonUtility.FromJson<UnityChannelPurchaseReceipt>(unifiedReceipt.Payload);
                signature = unityChannelPurchaseReceipt.signature;
                text = unityChannelPurchaseReceipt.json;
            }

            OnPurchaseEvent(e.purchasedProduct.definition.id, 1, 1, text, signature);
        }
        catch (IAPSecurityException)
        {
            // A security exception marks the purchase Complete, so the store will not redeliver
            // it; the normal path returns Pending until ConfirmPendingPurchase.
            return PurchaseProcessingResult.Complete;
        }

        return PurchaseProcessingResult.Pending;
    }

    public void ConfirmPendingPurchase(string key)
    {
        Product p = m_Controller.products.WithID(key);
        Debug.Log("Confirming purchase of " + key);
        m_Controller.ConfirmPendingPurchase(p);
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        // Defaults to 2; only UserCancelled changes it, to 4, and every other reason reports a
        // plain failure.
        int evtType = 2;
        switch (p)
        {
            case PurchaseFailureReason.ExistingPurchasePending:

                break;
            case PurchaseFailureReason.PaymentDeclined:

                break;
            case PurchaseFailureReason.PurchasingUnavailable:

                break;
            case PurchaseFailureReason.SignatureInvalid:

                break;
            case PurchaseFailureReason.UserCancelled:
                evtType = 4;
                break;
            case PurchaseFailureReason.Unknown:

                break;
            case PurchaseFailureReason.ProductUnavailable:

                break;
            case PurchaseFailureReason.DuplicateTransaction:

                break;
        }

        OnPurchaseEvent(i.definition.id, evtType, 1, "", "");
    }

    public void Buy(string key)
    {
        // Buy is ignored before initialisation or when the product is unknown or not purchasable,
        // and Lua receives no event in those cases.
        if (m_Controller == null)
        {
            return;
        }

        Debug.Log("start Buy " + key);
        Product p = m_Controller.products.WithID(key);
        if (p != null && p.availableToPurchase)
        {
            Debug.Log("#############start purchase");
            m_Controller.InitiatePurchase(p);
        }
    }


    private void OnPurchaseEvent(string p, int eventType, int quantity, string receipt, string signature)
    {
        LuaFunction purString = m_gameIap.Get<string, LuaFunction>("OnStorePurchaseEvent");
        if (purString != null)
        {
            string rt = string.Empty;
            if (receipt == null)
            {
                rt = string.Empty;
            }
            else
            {
                // The receipt is sent as Base64 of its UTF-8 bytes, e.g. "{}" becomes "e30=",
                // while a null receipt becomes an empty string.
                byte[] bytes = Encoding.UTF8.GetBytes(receipt);
                rt = Convert.ToBase64String(bytes);
            }

            if (signature == null)
            {
                signature = string.Empty;
            }

            purString.Action(m_gameIap, p, eventType, quantity, rt, signature);
        }
    }
}
