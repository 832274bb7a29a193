/*
 * Connects Lua code to the Xiaomi store login and sets up Unity IAP. InitLogin stores the Lua
 * handler table and initializes the store service. Its listener logs in once initialization
 * succeeds, asks to log in again after each failure, and passes the user id to the table's
 * OnLoginSuccess. ConfigureIAP builds a product configuration from the default catalog and
 * initializes purchasing with a listener that keeps the controller and marks every purchase
 * complete. Destroying the component clears the handler, so later logins no longer reach Lua.
 */
using XLua;


using System;
using UnityEngine;
using UnityEngine.Store;
using UnityEngine.Purchasing;

[LuaCallCSharp(GenFlag.No)]
public class XiaomiLogin : MonoBehaviour {
    /// <summary>
    /// This field is static so the nested listener, which holds no reference to the component, can
    /// reach the handler.
    /// </summary>
    static LuaTable s_loginHander;
    // Use this for initialization
    void Awake () {

    }
    void Start ()
    {
	    
    }
	
	// Update is called once per frame
	void Update ()
    {
	    
    }

    void OnDestroy()
    {
        s_loginHander = null;
    }

    public void InitLogin(LuaTable hander)
    {
        s_loginHander = hander;
        var storeListener = new XiaomiLoginListener();
        var appInfo = new AppInfo();
        appInfo.appId = "YOUR_XIAOMI_APP_ID";
        appInfo.appKey = "YOUR_XIAOMI_APP_KEY";
        appInfo.clientId = "YOUR_CLIENT_ID";
        appInfo.clientKey = "YOUR_CLIENT_KEY";
        appInfo.debug = false;
        Debug.Log("###############Xiaomi Start Init");
        StoreService.Initialize(appInfo, storeListener);
    }

    public void ConfigureIAP()
    {
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);
        ProductCatalog catalog = ProductCatalog.LoadDefaultCatalog();
        foreach (ProductCatalogItem item in catalog.allProducts)
        {
    	    // Items with store-specific IDs register each id under its store name, and items
    	    // without them are added by catalog id alone.
    	    if (item.allStoreIDs.Count > 0)
            {
	            var ids = new IDs();
                foreach (var storeID in item.allStoreIDs)
                {
                    ids.Add(storeID.id, storeID.store);
                }
	            builder.AddProduct(item.id, item.type, ids);
            }
            else
            {
	            builder.AddProduct(item.id, item.type);
            }
        }

        var listener = new StoreListener();
        UnityPurchasing.Initialize(listener, builder);
    }

    private class XiaomiLoginListener : ILoginListener
    {
        public Action initializeIAP;
        public void OnInitialized()
        {
		    Debug.Log("Initialization succeeded.");
		    StoreService.Login (this);
	    }

	    public void OnInitializeFailed(string message)
        {
		    Debug.Log("Initialization failed.");
	    }

	    public void OnLogin(UserInfo userInfo)
        {
		    UnityEngine.Debug.Log(string.Format("Login successful: userId {0}, channel {1}",
				    userInfo.userId, userInfo.channel));
            // The null checks let the handler table leave out OnLoginSuccess, or be gone with the
            // destroyed component; the login is then only logged.
            LuaFunction function = s_loginHander == null ? null : s_loginHander.Get<LuaFunction>("OnLoginSuccess");
            if (function != null) function.Action(userInfo.userId);
        }

        public void OnLoginFailed(string message)
        {
            Debug.Log("Login failed.");
            // Each failed login immediately triggers another login request.
            StoreService.Login(this);
        }
    }

    private class StoreListener : IStoreListener
    {
        private IStoreController controller;
        private IExtensionProvider extensions;

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.controller = controller;
            this.extensions = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // Every purchase is reported as complete as soon as it arrives.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(UnityEngine.Purchasing.Product i, PurchaseFailureReason p)
        {
        }
    }
}
