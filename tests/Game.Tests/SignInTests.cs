/*
 * Tests FaceBookMgr, SocialProfileLoader and XiaomiLogin from Lua after a boot, with accounts,
 * friends and pictures set through FB and StoreService. The Lua chunk defines note, which turns
 * every argument to a string and appends them, joined by '|', to the global log. The same chunk
 * creates the fb manager. Run clears log, runs a chunk, advances a given number of frames and
 * returns log. Picture and Bytes carry a text label through a Texture2D, so a test can tell which
 * picture a manager holds.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Store;
using UnityEngine.UI;
using XLua;
using Xunit;

// FaceBookMgr, SocialProfileLoader and XiaomiLogin.InitLogin, driven from Lua through the start.
public class SignInTests
{
	const string Lua = @"log = ''
function note(...) local t = {...} for i = 1, select('#', ...) do t[i] = tostring(t[i]) end log = log .. table.concat(t, '|') .. ';' end
fb = CS.UnityEngine.GameObject('FB'):AddComponent(typeof(CS.FaceBookMgr))
function pic(mgr, id) note(mgr:GetFriendPicture(id) and 'sprite' or 'nil') end
";

	static string Run(LuaEnv env, string lua, int frames = 1)
	{
		// log is cleared first, so each call returns only what its own chunk and frames noted.
		env.DoString("log = ''\n" + lua);
		for (int i = 0; i < frames; i++)
		{
			Host.Frame();
		}
		return env.Global.Get<string>("log");
	}

	static Texture2D Picture(string bytes)
	{
		Texture2D t = new Texture2D(128, 128);
		// The ASCII text is loaded as image bytes, and Bytes reads it back through EncodeToJPG, so
		// a label such as JPEG-f1 identifies the picture.
		t.LoadImage(Encoding.ASCII.GetBytes(bytes));
		return t;
	}

	static string Bytes(FaceBookMgr mgr, string id)
	{
		return Encoding.ASCII.GetString(mgr.m_idResMap[id].texture.EncodeToJPG());
	}

	[Fact]
	public void FaceBookMgrStaysSwitchedOffEvenWithAnAccount()
	{
		Host.Reset();
		FB.SetLocalAccount("me-1", "token-1");
		LuaEnv env = Boot.Start(Lua);
		string log = Run(env, "fb:LoginIn({ OnLoginSuccess = function(id) note('in', id) end, OnLoginFailed = function(e) note('failed', e) end })\n"
			+ "fb:LoginOut() note(fb:GetCurrentToken(), fb:GetUserId(), fb:IsLoggedIn())", 2);
		// The token and user id come back empty, IsLoggedIn is false and no login callback runs.
		// FB itself stays logged in and is never initialised.
		Assert.Equal("||false;", log);
		Assert.True(FB.IsLoggedIn);
		Assert.False(FB.IsInitialized);
	}

	[Fact]
	public void FriendPictureIsFetchedCachedAndRefreshedAfterFiveHours()
	{
		Host.Reset();
		FB.SetLocalAccount("me-1", "token-1");
		FB.SetLocalPicture("f1", Picture("JPEG-f1"));
		LuaEnv env = Boot.Start(Lua);
		string file = Path.Combine(Boot.Persistent, "fbprofile", "f1");
		// Both calls return nil while the fetch runs. After that frame a third call returns the
		// sprite without further frames, and the picture has been written to fbprofile/f1.
		Assert.Equal("nil;nil;", Run(env, "pic(fb, 'f1') pic(fb, 'f1')"));
		Assert.Equal("sprite;", Run(env, "pic(fb, 'f1')", 0));
		Assert.Equal("JPEG-f1", File.ReadAllText(file));
		// An id with no picture stays nil. Once a picture is set, the next request fetches it, and
		// the call after that returns it.
		Assert.Equal("nil;", Run(env, "pic(fb, 'zz')"));
		FB.SetLocalPicture("zz", Picture("JPEG-zz"));
		Assert.Equal("nil;sprite;", Run(env, "pic(fb, 'zz')") + Run(env, "pic(fb, 'zz')", 0));

		FB.SetLocalPicture("f1", Picture("JPEG-new"));
		// A newer picture is set, but a fresh manager loads f1 from the file already written,
		// which still holds JPEG-f1.
		Assert.Equal("nil;", Run(env, "fb2 = CS.UnityEngine.GameObject('FB2'):AddComponent(typeof(CS.FaceBookMgr)) pic(fb2, 'f1')", 0));
		FaceBookMgr fb2 = GameObject.Find("FB2").GetComponent<FaceBookMgr>();
		// Waits up to 500 frames for the file load to fill the manager's entry.
		for (int i = 0; i < 500 && fb2.m_idResMap["f1"] == null; i++)
		{
			Thread.Sleep(10);
			Host.Frame();
		}
		Assert.Equal("JPEG-f1", Bytes(fb2, "f1"));

		// Ageing the file past five hours makes the next manager fetch again and overwrite the
		// file with JPEG-new.
		File.SetLastWriteTime(file, DateTime.Now.AddHours(-5.1));
		Assert.Equal("nil;", Run(env, "fb3 = CS.UnityEngine.GameObject('FB3'):AddComponent(typeof(CS.FaceBookMgr)) pic(fb3, 'f1')"));
		Assert.Equal("JPEG-new", Bytes(GameObject.Find("FB3").GetComponent<FaceBookMgr>(), "f1"));
		Assert.Equal("JPEG-new", File.ReadAllText(file));
	}

	[Fact]
	public void FriendsPlayingThisGameFillsTheTable()
	{
		Host.Reset();
		FB.SetLocalAccount("me-1", "token-1");
		FB.AddLocalFriend("f1", "Ann");
		FB.AddLocalFriend("f2", "Bob");
		LuaEnv env = Boot.Start(Lua + "function friends() rst = {} fb:GetFriendsPlayingThisGame(function(code) note(code, rst.f1, rst.f2) end, rst) end");
		// The callback gets code 0 and finds the table filled with each friend's name under its
		// id.
		Assert.Equal("0|Ann|Bob;", Run(env, "friends()"));
		FB.SetLocalAccount(null, null);
		// Without an account the callback is not called at all, so nothing is noted.
		Assert.Equal("", Run(env, "friends()"));
	}

	[Fact]
	public void GameRequestReportsSuccessAndFailure()
	{
		Host.Reset();
		FB.SetLocalAccount("me-1", "token-1");
		LuaEnv env = Boot.Start(Lua + "function request() fb:GameRequest('Come and cook', 'Invite', function(code, err) note(code, err) end) end");
		Assert.Equal("0|nil;", Run(env, "request()"));
		FB.SetLocalAccount(null, null);
		// A failed request gives code 1 and an error text, where a success gave a nil error.
		Assert.Equal("1|Not signed in;", Run(env, "request()"));
	}

	[Fact]
	public void SocialProfileShowsDefaultUntilTheLoaderHasThePicture()
	{
		Host.Reset();
		FB.SetLocalAccount("me-1", "token-1");
		FB.SetLocalPicture("f1", Picture("JPEG-f1"));
		LuaEnv env = Boot.Start(Lua + "av = CS.UnityEngine.GameObject('Avatar'):AddComponent(typeof(CS.SocialProfileLoader)) av:SetLoader(fb, 0.5)");
		Sprite defaultSprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
		env.Global.Set("defaultSprite", defaultSprite);
		Image image = GameObject.Find("Avatar").GetComponent<Image>();
		// With an empty id the default sprite stays for all 40 frames.
		Run(env, "av:SetSocialProfile(defaultSprite, '')", 40);
		Assert.Same(defaultSprite, image.overrideSprite);
		Run(env, "av:SetSocialProfile(defaultSprite, 'f1')", 20);
		Assert.Same(defaultSprite, image.overrideSprite);
		// After 20 frames with 'f1' the default sprite still shows. Within 12 more frames the
		// fetched picture replaces it.
		Run(env, "", 12);
		Assert.Equal("JPEG-f1", Encoding.ASCII.GetString(image.overrideSprite.texture.EncodeToJPG()));
	}

	[Fact]
	public void XiaomiLoginRetriesUntilAnAccountSignsIn()
	{
		Host.Reset();
		StoreService.HostReset();
		LuaEnv env = Boot.Start(Lua + "mi = CS.UnityEngine.GameObject('Mi'):AddComponent(typeof(CS.XiaomiLogin))");
		// With no account during 10 frames nothing is noted. Once an account is set, the success
		// callback gets its id within 5 frames without a second InitLogin.
		Assert.Equal("", Run(env, "mi:InitLogin({ OnLoginSuccess = function(id) note('login', id) end })", 10));
		StoreService.SetLocalAccount("mi-42", "XIAOMI");
		Assert.Equal("login|mi-42;", Run(env, "", 5));
	}
}
