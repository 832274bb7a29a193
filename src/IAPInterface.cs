using XLua;

/// <summary>
/// The billing calls the script makes through SDKMgr; IAPUnity and IAPBazaar implement them for
/// their stores. Results come back to the script through the LuaTable given to InitData.
/// </summary>
public interface IAPInterface
{
    void InitData(LuaTable gameIap, LuaTable aproductCfg);

    void GetProductInfo(string key, LuaTable info);

    void Buy(string key);

    void ConfirmPendingPurchase(string key);
}
