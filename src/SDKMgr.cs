/*
 * Picks the in-app purchase backend once in Awake, Bazaar for app channel 10 and Unity IAP for any
 * other, adds it to the same GameObject and forwards every store call to it unchanged.
 */
using HotUpdate;
using UnityEngine;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class SDKMgr : MonoBehaviour, IAPInterface
{
    private IAPInterface m_iapControl;

    private void Awake()
    {
        // Skips selection when a backend is already set, so only one backend component is added.
        if (this.m_iapControl != null)
        {
            return;
        }

        if (HotUpdateConfig.getAppChannel() == 10)
        {
            this.m_iapControl = base.gameObject.AddComponent<IAPBazaar>();
        }
        else
        {
            this.m_iapControl = base.gameObject.AddComponent<IAPUnity>();
        }
    }

    public void InitData(LuaTable gameIap, LuaTable aproductCfg)
    {
        this.m_iapControl.InitData(gameIap, aproductCfg);
    }

    public void GetProductInfo(string key, LuaTable info)
    {
        this.m_iapControl.GetProductInfo(key, info);
    }

    public void Buy(string key)
    {
        this.m_iapControl.Buy(key);
    }

    public void ConfirmPendingPurchase(string key)
    {
        this.m_iapControl.ConfirmPendingPurchase(key);
    }
}
