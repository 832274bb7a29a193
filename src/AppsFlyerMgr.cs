/*
 * Turns game milestones into AppsFlyer rich events. Each public method formats its numbers with
 * the invariant culture and passes alternating name/value strings to Send. Send checks the gate
 * first, starts the SDK on the first event that passes, then builds the value dictionary. While
 * the gate is closed, events are dropped and the SDK is not started.
 */
using System.Collections.Generic;
using System.Globalization;
using HotUpdate;

/// <summary>
/// Game milestones reported to AppsFlyer. The gate file's gateCloseAppflyer switch
/// (AssetBundleHotUpdateManager.isGateCloseAppsflyer) turns every report off.
/// </summary>
public class AppsFlyerMgr
{
    private const string devKey = "YOUR_APPSFLYER_DEV_KEY";

    /// <summary>
    /// Static, so the key, app id and launch are sent once per process, whatever the number of
    /// AppsFlyerMgr objects.
    /// </summary>
    private static bool s_started;

    public void LevelAchieved(int level)
    {
        Send("af_level_achieved", "af_level", level.ToString(CultureInfo.InvariantCulture));
    }

    public void Purchase(string nId, string orderId, float price, int wheelTimes, string wheelState)
    {
        // With the invariant culture a price of 1.99 is sent as "1.99" and never "1,99".
        Send("af_purchase",
            "af_content_id", nId,
            "af_order_id", orderId,
            "af_revenue", price.ToString(CultureInfo.InvariantCulture),
            "af_currency", "USD",
            "wheel_times", wheelTimes.ToString(CultureInfo.InvariantCulture),
            "wheel_state", wheelState);
    }

    public void Login()
    {
        Send("af_login");
    }

    public void GuideStep(int guideId)
    {
        Send("guide_step", "guide_id", guideId.ToString(CultureInfo.InvariantCulture));
    }

    public void ObtainChef(int chefId)
    {
        Send("obtain_chef", "chef_id", chefId.ToString(CultureInfo.InvariantCulture));
    }

    // keyValues: name, value, name, value ...
    private static void Send(string eventName, params string[] keyValues)
    {
        if (AssetBundleHotUpdateManager.Instance.isGateCloseAppsflyer())
        {
            return;
        }

        if (!s_started)
        {
            s_started = true;
            AppsFlyer.setAppsFlyerKey(devKey);
            AppsFlyer.setAppID(UnityEngine.Application.identifier);
            AppsFlyer.trackAppLaunch();
        }

        Dictionary<string, string> values = new Dictionary<string, string>();
        // The bound i + 1 < Length drops an unpaired last name; three strings give one pair. A
        // repeated name keeps its last value.
        for (int i = 0; i + 1 < keyValues.Length; i += 2)
        {
            // A null value is sent as an empty string.
            values[keyValues[i]] = keyValues[i + 1] ?? string.Empty;
        }
        AppsFlyer.trackRichEvent(eventName, values);
    }
}
