using System;
using System.Globalization;
using System.Net.NetworkInformation;
using HotUpdate;
using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// Helpers that Lua calls as CS.UnityLuaExtension.X(...).
/// </summary>
public static class UnityLuaExtension
{
    /// <summary>
    /// Puts every object under parent (children, their children ...) into childTable under its
    /// name, so a panel's script reaches its widgets as childTable.btnOk.
    /// </summary>
    public static void ExportChildren(Transform parent, LuaTable childTable)
    {
        if (parent == null || childTable == null)
        {
            return;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            childTable.Set<string, GameObject>(child.gameObject.name, child.gameObject);
            ExportChildren(child, childTable);
        }
    }

    // Angle of (x, y) in radians, -pi..pi.
    public static double Atan2(float y, float x)
    {
        return Math.Atan2(y, x);
    }

    /// <summary>
    /// The device's language as a Windows primary language id (the low 10 bits of the culture's
    /// LCID): 9 English, 41 Persian, 4 Chinese, 1 Arabic ...; 127 when the culture is invariant.
    /// </summary>
    public static int GetDeviceLanguageCode()
    {
        int lcid = CultureInfo.CurrentUICulture.LCID;
        return lcid == CultureInfo.InvariantCulture.LCID ? lcid : lcid & 0x3FF;
    }

    // The first textLen characters of text (a character is a Unicode code point, never half of a
    // surrogate pair); the whole text when it is shorter.
    public static string SubUtfString(string text, int textLen)
    {
        if (text == null)
        {
            return null;
        }
        int end = 0;
        for (int count = 0; count < textLen && end < text.Length; count++)
        {
            end += char.IsSurrogatePair(text, end) ? 2 : 1;
        }
        return text.Substring(0, end);
    }

    // True when a network interface other than the loopback is up.
    public static bool IsNetworkReachble()
    {
        foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
        {
            if (nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            {
                return true;
            }
        }
        return false;
    }

    // Sets the text of target's Text; through its PersianText when it has one, which shapes it.
    public static void SetTextEx(GameObject target, string text)
    {
        if (target == null)
        {
            return;
        }
        PersianText persian = target.GetComponent<PersianText>();
        if (persian)
        {
            persian.SetPersianText(text);
            return;
        }
        Text label = target.GetComponent<Text>();
        if (label)
        {
            label.text = text;
        }
    }

    /// <summary>
    /// The app's facts from HotUpdateConfig: "version" (version name), "versionCode" (Android
    /// version code or iOS build number), "channel", "engineVersion", "resourceVersion", "appUrl",
    /// "rateUrl". Empty for any other key.
    /// </summary>
    public static string QuereyAPPInfo(string key)
    {
        bool ios = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer;
        switch (key)
        {
            case "version":
                return ios ? HotUpdateConfig.iOSVersionName : HotUpdateConfig.androidVersionName;
            case "versionCode":
                return (ios ? HotUpdateConfig.iOSBuildNumber : HotUpdateConfig.androidVersionCode).ToString(CultureInfo.InvariantCulture);
            case "channel":
                return HotUpdateConfig.getAppChannel().ToString(CultureInfo.InvariantCulture);
            case "engineVersion":
                return HotUpdateConfig.Instance.engineVersion.ToString(CultureInfo.InvariantCulture);
            case "resourceVersion":
                return (ios ? HotUpdateConfig.iOSResourceVersion : HotUpdateConfig.androidResourceVersion).ToString(CultureInfo.InvariantCulture);
            case "appUrl":
                return HotUpdateConfig.Instance.producetAppUrl;
            case "rateUrl":
                return HotUpdateConfig.Instance.producetRateUrl;
            default:
                return string.Empty;
        }
    }
}
