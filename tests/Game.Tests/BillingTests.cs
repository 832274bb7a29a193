/*
 * Each test resets the host and the store imitation, boots a Lua state whose script defines a
 * gameIap listener and a cfg catalog, attaches a store component and calls InitData on it. Both
 * listener callbacks append one record to the global log, so a test asserts on the calls Lua
 * received and their arguments. Host.Frame advances the simulated frames: store callbacks arrive
 * only on a later frame, and the tests assert how many frames each one waits.
 */
using System;
using System.IO;
using System.Text;
using BazaarPlugin;
using UnityEngine;
using UnityEngine.Purchasing;
using XLua;
using Xunit;

// Billing through SDKMgr/IAPUnity, IAPBazaar and XiaomiLogin.ConfigureIAP, driven from Lua through the start.
public class BillingTests
{
	/// <summary>
	/// note writes one record, with fields joined by '|' and ended by ';'. Using select('#', ...)
	/// counts trailing nils as well, so a nil argument shows up as 'nil' rather than being dropped.
	/// info fills a fresh table through GetProductInfo and notes five of its fields.
	/// </summary>
	const string Shop = @"log = ''
function note(...) local t = {...} for i = 1, select('#', ...) do t[i] = tostring(t[i]) end log = log .. table.concat(t, '|') .. ';' end
gameIap = {
	OnInitSuccess = function(self, products) note('init', self == gameIap, products and products:WithID('gems_1').definition.id) end,
	OnStorePurchaseEvent = function(self, key, t, q, rt, sig) note(key, t, q, rt, sig) end,
}
cfg = { { productID = 1, productKey = 'gems_1', type = 'gem', baseNum = 100, firstExtraNum = 20, slot = 1, price = 0.99 },
	{ productID = 2, productKey = 'gems_1', type = 'gem', baseNum = 100, firstExtraNum = 0, slot = 2, price = 0.99 },
	{ productID = 3, productKey = 'gems_2', type = 'gem', baseNum = 500, firstExtraNum = 50, slot = 3, price = 4.99 } }
function info(key) local t = {} iap:GetProductInfo(key, t) note(t.localTitle, t.localDesc, t.localPrice, t.price, t.isValid) end
";

	/// <summary>
	/// Run clears the log first, so the string it returns holds only what this snippet and the
	/// following frames noted. With frames = 0, it reads calls that happen at once.
	/// </summary>
	static string Run(LuaEnv env, string lua, int frames = 1)
	{
		env.DoString("log = ''\n" + lua);
		for (int i = 0; i < frames; i++)
		{
			Host.Frame();
		}
		return env.Global.Get<string>("log");
	}

	[Fact]
	public void UnityIapInitialisesAndGivesProductInfo()
	{
		Host.Reset();
		UnityPurchasing.HostReset();
		UnityPurchasing.SetStoreProduct("gems_2", "500 Gems", "A chest", "$4.99", 4.99m);
		LuaEnv env = Boot.Start(Shop + "iap = CS.UnityEngine.GameObject('Sdk'):AddComponent(typeof(CS.SDKMgr))\niap:InitData(gameIap, cfg)");
		// Right after InitData, nothing has been noted yet, because the init callback waits for
		// the next frame.
		Assert.Equal("", env.Global.Get<string>("log"));
		Host.Frame();
		Assert.Equal("init|true|gems_1;", env.Global.Get<string>("log"));
		// cfg lists gems_1 twice, yet the reported catalog holds each key only once.
		Assert.Equal(new[] { "gems_1", "gems_2" }, Array.ConvertAll(UnityPurchasing.ReportedProducts.all, p => p.definition.id));
		// gems_1 has no store product set, so it gives empty texts, price 0.0 and isValid true. An
		// unknown key leaves the table untouched, which gives five nils.
		Assert.Equal("500 Gems|A chest|$4.99|4.99|true;|||0.0|true;nil|nil|nil|nil|nil;", Run(env, "info('gems_2') info('gems_1') info('none')", 0));
	}

	[Fact]
	public void UnityIapBuyIsUnpaidUnlessMarkedPaidAndStaysPendingUntilConfirmed()
	{
		Host.Reset();
		UnityPurchasing.HostReset();
		LuaEnv env = Boot.Start(Shop + "iap = CS.UnityEngine.GameObject('Sdk'):AddComponent(typeof(CS.SDKMgr))\niap:InitData(gameIap, cfg)");
		Host.Frame();
		// A buy that is not marked paid reports t = 2 with an empty receipt and signature.
		Assert.Equal("gems_1|2|1||;", Run(env, "iap:Buy('gems_1')"));
		UnityPurchasing.FailureReason = PurchaseFailureReason.UserCancelled;
		Assert.Equal("gems_1|4|1||;", Run(env, "iap:Buy('gems_1')"));
		string json = "{\"orderId\":\"o-1\",\"productId\":\"gems_1\"}";
		UnityPurchasing.MarkPaid("gems_1", json, "sig-1");
		string b64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
		// Once marked paid, the buy reports t = 1, with the receipt as the Base64 of the UTF-8
		// JSON and the marked signature.
		Assert.Equal("gems_1|1|1|" + b64 + "|sig-1;", Run(env, "iap:Buy('gems_1')"));
		UnityPurchasing.MarkPaid("gems_1", json, "sig-2");
		// A second paid mark still reports 2 while the earlier purchase has not been confirmed.
		Assert.Equal("gems_1|2|1||;", Run(env, "iap:Buy('gems_1')"));
		// Once gems_1 is confirmed, the next buy delivers the second signature.
		Assert.Equal("gems_1|1|1|" + b64 + "|sig-2;", Run(env, "iap:ConfirmPendingPurchase('gems_1') iap:Buy('gems_1')"));
	}

	[Fact]
	public void BazaarInitialisesOnceBuysUnpaidAndConsumes()
	{
		Host.Reset();
		BazaarIAB.HostReset();
		BazaarIAB.SetPrice("gems_1", "10,000 IRR");
		LuaEnv env = Boot.Start(Shop + "iap = CS.UnityEngine.GameObject('Bazaar'):AddComponent(typeof(CS.IAPBazaar))\niap:InitData(gameIap, cfg)");
		Host.Frame();
		Assert.Equal("", env.Global.Get<string>("log"));
		Host.Frame();
		// Bazaar's init callback comes on the second frame, not the first, and passes no product
		// collection, so the products field is nil.
		Assert.Equal("init|true|nil;", env.Global.Get<string>("log"));
		// A repeated InitData reports init at once, without waiting for frames. Only the price
		// that SetPrice gave shows, and gems_2 gets an empty localPrice.
		Assert.Equal("init|true|nil;nil|nil|10,000 IRR|nil|true;nil|nil||nil|true;", Run(env, "iap:InitData(gameIap, cfg) info('gems_1') info('gems_2')", 0));
		Assert.Equal("|2|1||;", Run(env, "iap:Buy('gems_2')"));
		BazaarIAB.MarkPaid("gems_2", "token-1", "sig-1");
		Assert.Equal("gems_2|1|1|token-1|sig-1;", Run(env, "iap:Buy('gems_2')"));
		BazaarIAB.MarkPaid("gems_2", "token-2", "sig-2");
		Assert.Equal("|2|1||;", Run(env, "iap:Buy('gems_2')"));
		// The confirm step notes nothing, so the joined string is only the buy record after it.
		Assert.Equal("gems_2|1|1|token-2|sig-2;", Run(env, "iap:ConfirmPendingPurchase('gems_2')", 1) + Run(env, "iap:Buy('gems_2')"));
	}

	[Fact]
	public void ConfigureIapAddsTheDefaultCatalog()
	{
		Host.Reset();
		UnityPurchasing.HostReset();
		LuaEnv env = Boot.Start("function configure() CS.UnityEngine.GameObject('Mi'):AddComponent(typeof(CS.XiaomiLogin)):ConfigureIAP() end");
		Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources"));
		// The catalog is written after boot but before configure() runs, which is when
		// ConfigureIAP reads it.
		File.WriteAllText(Path.Combine(Application.dataPath, "Resources", "IAPProductCatalog.json"), "{\"products\":["
			+ "{\"id\":\"gems_1\",\"type\":\"Consumable\",\"storeIDs\":[{\"store\":\"GooglePlay\",\"id\":\"gp.gems1\"},{\"store\":\"XiaomiMiPay\",\"id\":\"mi.gems1\"}]},"
			+ "{\"id\":\"gems_2\",\"type\":\"Consumable\",\"storeIDs\":[]}]}");
		Run(env, "configure()");
		Product[] all = UnityPurchasing.ReportedProducts.all;
		// gems_1 takes its XiaomiMiPay id over GooglePlay's, and gems_2, which has no store ids,
		// keeps its own id.
		Assert.Equal(new[] { "gems_1:mi.gems1", "gems_2:gems_2" }, Array.ConvertAll(all, p => p.definition.id + ":" + p.definition.storeSpecificId));
	}
}
