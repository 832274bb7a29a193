/*
 * Drives game components from Lua after a boot and checks what they do to the engine host and to
 * the ad, attribution and analytics classes that record their calls. Each test first calls Start,
 * which clears the static state of the host and those classes and then boots a fresh LuaEnv, so
 * records from one test do not leak into the next. Lua runs each chunk and hands back its first
 * result. The test then advances host frames before it asserts, because some of the work is done
 * only once frames run.
 */
using System.Globalization;
using System.Reflection;
using GoogleMobileAds.Api;
using HotUpdate;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using XLua;
using Xunit;

// The components that only the wrappers name, each run from Lua through its wrapper after the start.
public class ComponentTests
{
	/// <summary>
	/// The resets come before Boot.Start, so each test begins with empty event lists and a fresh
	/// environment. The boot chunk itself only prints.
	/// </summary>
	static LuaEnv Start()
	{
		Host.Reset();
		RewardBasedVideoAd.Reset();
		Advertisement.Reset();
		AppsFlyer.Reset();
		TalkingDataGA.Reset();
		return Boot.Start("print('boot')");
	}

	/// <summary>
	/// Returns null when the chunk returns nothing, so a caller that casts the result must run a
	/// chunk that ends in return. "test" is the chunk name that Lua errors show.
	/// </summary>
	static object Lua(LuaEnv env, string chunk)
	{
		object[] ret = env.DoString(chunk, "test", null);
		return ret != null && ret.Length > 0 ? ret[0] : null;
	}

	[Fact]
	public void AdsGoogleLoadsShowsRewardsAndRequestsTheNext()
	{
		LuaEnv env = Start();
		Lua(env, "ads = CS.UnityEngine.GameObject('Ads'):AddComponent(typeof(CS.AdsGoogle))");
		// The loaded message is expected only after two frames have passed, not straight after
		// AddComponent.
		Host.Frame();
		Host.Frame();
		Assert.Equal("HandleRewardBasedVideoLoaded event received", AdsGoogle.OutputMessage);
		Lua(env, "ads:ShowVideoAds()");
		Host.Frame();
		Assert.Equal("HandleRewardBasedVideoStarted event received", AdsGoogle.OutputMessage);
		// The ad reports 5 coins. The message text carries both the amount and the currency.
		RewardBasedVideoAd.Instance.Reward("coins", 5);
		Host.Frame();
		Assert.Equal("HandleRewardBasedVideoRewarded event received for 5 coins", AdsGoogle.OutputMessage);
		// LoadError is set before Close, so the reload that follows the close fails with this
		// text. The second ShowVideoAds then finds no ad ready.
		RewardBasedVideoAd.Instance.LoadError = "No fill";
		RewardBasedVideoAd.Instance.Close();
		Lua(env, "ads:ShowVideoAds()");
		Assert.Equal("Reward based video ad is not ready yet", AdsGoogle.OutputMessage);
		Host.Frame();
		Host.Frame();
		// There are two requests: the first load, and the one made after the close.
		Assert.Equal(2, RewardBasedVideoAd.Instance.Requests.Count);
		Assert.Equal("HandleRewardBasedVideoFailedToLoad event received with message: No fill", AdsGoogle.OutputMessage);
	}

	[Fact]
	public void AdsUnityCoversTheScreenWhileTheVideoPlays()
	{
		LuaEnv env = Start();
		// The block starts inactive, so activeSelf turning true can only come from ShowVideoAds.
		Lua(env, @"block = CS.UnityEngine.GameObject('Block') block:SetActive(false)
			u = CS.UnityEngine.GameObject('Ads'):AddComponent(typeof(CS.AdsUnity))
			u.adsBlock = block u.placementId = 'video'");
		Host.Frame();
		Assert.True((bool)Lua(env, "u:ShowVideoAds() return block.activeSelf"));
		Assert.Equal(new[] { "video" }, Advertisement.Shown);
		// A skipped video also ends the block: after one frame it is hidden again.
		Advertisement.Finish(ShowResult.Skipped);
		Host.Frame();
		Assert.False((bool)Lua(env, "return block.activeSelf"));
	}

	[Fact]
	public void AppsFlyerMgrSendsEventsUnlessTheGateClosesIt()
	{
		LuaEnv env = Start();
		// The same five calls are sent twice. The count is still 5 after the gate is set, so the
		// second batch records nothing.
		string send = "local m = CS.AppsFlyerMgr() m:Login() m:LevelAchieved(3) m:Purchase('n1', 'o1', 1.5, 2, 'on') m:GuideStep(5) m:ObtainChef(7)";
		Lua(env, send);
		Assert.Equal(new[] { "af_login", "af_level_achieved", "af_purchase", "guide_step", "obtain_chef" }, AppsFlyer.Events.ConvertAll(e => e.Key));
		// Event values are stored as strings: level 3 becomes "3" and revenue 1.5 becomes "1.5".
		Assert.Equal("3", AppsFlyer.Events[1].Value["af_level"]);
		Assert.Equal("1.5", AppsFlyer.Events[2].Value["af_revenue"]);
		Assert.Equal("o1", AppsFlyer.Events[2].Value["af_order_id"]);
		ServerGateInfo gate = new ServerGateInfo { XiaoMiTest = new ServerVersionInfo { gateCloseAppflyer = 1 } };
		// m_serverInfo is private, so reflection writes the gate into the manager's instance.
		// gateCloseAppflyer = 1 under XiaoMiTest is what stops the sends.
		typeof(AssetBundleHotUpdateManager).GetField("m_serverInfo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(AssetBundleHotUpdateManager.Instance, gate);
		Lua(env, send);
		Assert.Equal(5, AppsFlyer.Events.Count);
	}

	[Fact]
	public void ButtonBatchColorGreysAndRestoresEveryGraphic()
	{
		LuaEnv env = Start();
		GameObject button = new GameObject("Button");
		button.AddComponent<ButtonBatchColor>();
		Image image = button.AddComponent<Image>();
		// The image is pure red with alpha 0.5, so the grey result can be told apart from the
		// original and the alpha can be checked on its own.
		image.color = new Color { r = 1, g = 0, b = 0, a = 0.5f };
		GameObject label = new GameObject("Label");
		// Label is a child of the button, so the text checks show that Gray also reaches graphics
		// below the component's own object.
		label.transform.parent = button.transform;
		Text text = label.AddComponent<Text>();
		text.color = new Color { r = 0, g = 0, b = 1, a = 1 };
		Lua(env, "CS.UnityEngine.GameObject.Find('Button'):GetComponent(typeof(CS.ButtonBatchColor)):Gray()");
		// The grey level of pure red with weights 0.299, 0.587 and 0.114 is 0.299, checked here in
		// the green channel. For the blue text it is 0.114. Alpha stays 0.5.
		Assert.Equal(0.299f, image.color.g, 4);
		Assert.Equal(0.5f, image.color.a);
		Assert.Equal(0.114f, text.color.r, 4);
		// Normal brings back the colours held before Gray, so the image is red again with green 0.
		Lua(env, "CS.UnityEngine.GameObject.Find('Button'):GetComponent(typeof(CS.ButtonBatchColor)):Normal()");
		Assert.Equal(1f, image.color.r);
		Assert.Equal(0f, image.color.g);
	}

	[Fact]
	public void PanelLoadingTipShowsTheTipAndHidesTheList()
	{
		LuaEnv env = Start();
		PanelLoadingTip panel = new GameObject("Panel").AddComponent<PanelLoadingTip>();
		panel.tipPrefeb = new GameObject("Tip");
		// The tip starts inactive and the list active, so BeginLoading has to swap both.
		panel.tipPrefeb.SetActive(false);
		GameObject label = new GameObject("Label");
		label.transform.parent = panel.tipPrefeb.transform;
		Text text = label.AddComponent<Text>();
		GameObject list = new GameObject("List");
		panel.hideObjectList.Add(list);
		Lua(env, "p = CS.UnityEngine.GameObject.Find('Panel'):GetComponent(typeof(CS.PanelLoadingTip)) p.loadingText = 'Loading' p:BeginLoading()");
		Assert.True(panel.tipPrefeb.activeSelf);
		Assert.False(list.activeSelf);
		Assert.Equal("Loading", text.text);
		// SetText updates both the loadingText field and the label under the tip.
		Assert.Equal("50%", Lua(env, "p:SetText('50%') return p.loadingText"));
		Assert.Equal("50%", text.text);
		Lua(env, "p:EndLoading()");
		Assert.False(panel.tipPrefeb.activeSelf);
		Assert.True(list.activeSelf);
	}

	[Fact]
	public void SpriteWhitingFlashesUntilStopped()
	{
		LuaEnv env = Start();
		SpriteWhiting sprite = new GameObject("Sprite").AddComponent<SpriteWhiting>();
		Material material = sprite.GetComponent<MeshRenderer>().material;
		// The starting colour has r 0, g 0.5 and b 1.
		material.color = new Color { r = 0, g = 0.5f, b = 1, a = 1 };
		Lua(env, "s = CS.UnityEngine.GameObject.Find('Sprite'):GetComponent(typeof(CS.SpriteWhiting)) s:ChangeWhite(0.5)");
		// ChangeWhite(0.5) moves each channel halfway to white: r goes from 0 to 0.5, and g goes
		// from 0.5 to 0.75.
		Assert.Equal(0.5f, material.color.r);
		Assert.Equal(0.75f, material.color.g);
		Lua(env, "s:Play()");
		// Play starts at full white, so r is 1 right after the call.
		Assert.Equal(1f, material.color.r);
		// Nine frames of 0.02 s, 0.18 s in all, bring r down to 0.
		for (int i = 0; i < 9; i++)
		{
			Host.Frame(0.02f);
		}
		Assert.Equal(0f, material.color.r);
		Lua(env, "s:Stop()");
		// After Stop, one more frame leaves the original colour, with g back at 0.5.
		Host.Frame(0.1f);
		Assert.Equal(0.5f, material.color.g);
	}

	[Fact]
	public void AnimationEventExportForwardsEventsToLua()
	{
		LuaEnv env = Start();
		// The handler receives the name given to EventProxy, and Disappear deactivates the object,
		// so the chunk returns "attack false".
		Assert.Equal("attack false", Lua(env, @"local go = CS.UnityEngine.GameObject('Chef')
			local e = go:AddComponent(typeof(CS.AnimationEventExport))
			local got
			e:SetHander(function(name) got = name end)
			e:EventProxy('attack') e:Disappear()
			return got .. ' ' .. tostring(go.activeSelf)"));
	}

	[Fact]
	public void UnityLuaExtensionHelpers()
	{
		LuaEnv env = Start();
		GameObject panel = new GameObject("Panel");
		GameObject ok = new GameObject("btnOk");
		ok.transform.parent = panel.transform;
		new GameObject("label").transform.parent = ok.transform;
		Text text = ok.AddComponent<Text>();
		// ExportChildren stores every descendant in the table by name, so label, two levels down,
		// is reachable as t.label. Atan2(1, 1) is pi/4, printed as 0.785. SubUtfString keeps the
		// first 4 characters of the text. SetTextEx writes into the Text on btnOk.
		Assert.Equal("label 0.785 سلام 1.1.0 3 Hi", Lua(env, @"local X = CS.UnityLuaExtension
			local t = {}
			X.ExportChildren(CS.UnityEngine.GameObject.Find('Panel').transform, t)
			X.SetTextEx(t.btnOk, 'Hi')
			return t.label.name .. string.format(' %.3f ', X.Atan2(1, 1)) .. X.SubUtfString('سلام دنیا', 4) .. ' '
				.. X.QuereyAPPInfo('version') .. ' ' .. X.QuereyAPPInfo('channel') .. ' ' .. t.btnOk:GetComponent(typeof(CS.UnityEngine.UI.Text)).text"));
		Assert.Equal("Hi", text.text);
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try
		{
			// GetDeviceLanguageCode follows the current UI culture, and fa-IR gives 41. The old
			// culture is restored in finally so that other tests keep theirs.
			CultureInfo.CurrentUICulture = new CultureInfo("fa-IR");
			Assert.Equal("41", Lua(env, "return tostring(CS.UnityLuaExtension.GetDeviceLanguageCode())"));
		}
		finally
		{
			CultureInfo.CurrentUICulture = culture;
		}
		// Only the type is checked, because reachability depends on the machine running the test.
		Assert.IsType<bool>(Lua(env, "return CS.UnityLuaExtension.IsNetworkReachble()"));
	}

	[Fact]
	public void TalkingDataMgrStartsTheSessionOnStart()
	{
		LuaEnv env = Start();
		Lua(env, "CS.UnityEngine.GameObject('TD'):AddComponent(typeof(CS.TalkingDataMgr))");
		// Adding the component sets nothing. Only after a frame has run is the session started
		// with channel TalkingData.
		Assert.Null(TalkingDataGA.AppId);
		Host.Frame();
		Assert.Equal("TalkingData", TalkingDataGA.ChannelId);
	}
}
