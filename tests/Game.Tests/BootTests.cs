/*
 * Each test boots GameEngine through Boot with a given AutoUpdateInit script and checks the result
 * through the Lua state it returns. Handlers defines global Lua callbacks that append to log, and
 * Log reads that log and clears it, so each assertion sees only the events since the previous
 * read. Host.Frame(dt) runs one frame with that delta, which reaches Lua as update in
 * milliseconds.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using XLua;
using Xunit;

// GameEngine hosting the encrypted boot script, through the start.
public class BootTests
{
	/// <summary>
	/// rec joins its arguments with spaces and ends the record with ';'. The four touch handlers
	/// are generated in a loop, and a missing hit object prints as '-'.
	/// </summary>
	const string Handlers = @"function rec(...) log = (log or '') .. table.concat({...}, ' ') .. ';' end
function update(dt) rec('update', math.floor(dt * 1000 + 0.5)) end
for _, n in ipairs({'Press', 'Move', 'Hold', 'Release'}) do _G['OnTouch' .. n] = function(x, y, z, h) rec(n, x, y, z, h and h.name or '-') end end
function GetText(k) return 'text:' .. k end
function OnBackKey() rec('back') end
function OnNetworkMsg(m, c, r) rec('net', m, c, tostring(r)) end";

	static string Log(LuaEnv env)
	{
		string log = env.Global.Get<string>("log");
		env.DoString("log = ''");
		return log;
	}

	[Fact]
	public void BootRunsEncryptedScriptAndReportsBadOnes()
	{
		Host.Reset();
		LuaEnv env = Boot.Start("booted = 'yes'", ("other", "return 1"));
		Assert.Equal("yes", env.Global.Get<string>("booted"));
		string stored = File.ReadAllText(Application.dataPath + "/StreamingAssets/lua/other.lua");
		Assert.Equal("return 1", LuaCrypt.LuaDecrypt(stored));
		// Console output is captured because the load failures are reported by printing rather
		// than by throwing.
		TextWriter stdout = Console.Out, stderr = Console.Error;
		StringWriter caught = new StringWriter();
		Console.SetOut(caught);
		Console.SetError(caught);
		Boot.Start(null);
		Boot.Start("local x = = 1");
		Console.SetOut(stdout);
		Console.SetError(stderr);
		Assert.Contains("loadFailed:file:////", caught.ToString());
		Assert.Contains("LuaException: AutoUpdateInit:1:", caught.ToString());
	}

	[Fact]
	public void FrameTouchTextAndBackKeyReachLua()
	{
		Host.Reset();
		LuaEnv env = Boot.Start(Handlers);
		// This drops the record of the boot frame's update.
		Log(env);
		GameObject hit = new GameObject("Hit");
		GameEngine.HandleTouchPress(1.5f, 2.5f, 3.5f, hit);
		GameEngine.HandleTouchMove(1.5f, 2.5f, 3.5f);
		GameEngine.HandleTouchHold(1.5f, 2.5f, 3.5f, hit);
		GameEngine.HandleTouchRelease(1.5f, 2.5f, 3.5f, hit);
		// HandleTouchMove takes no hit object, so Move records '-'.
		Assert.Equal("Press 1.5 2.5 3.5 Hit;Move 1.5 2.5 3.5 -;Hold 1.5 2.5 3.5 Hit;Release 1.5 2.5 3.5 Hit;", Log(env));
		Assert.Equal("text:k", GameEngine.GetText("k"));
		Host.PressKey(KeyCode.Escape);
		Host.Frame(0.5f);
		Host.Frame(0.25f);
		Host.SetPlatform(RuntimePlatform.Android);
		Host.PressKey(KeyCode.Escape);
		Host.Frame(0.5f);
		// Escape gives no back call until the platform is Android, and then back is recorded after
		// that frame's update.
		Assert.Equal("update 500;update 250;update 500;back;", Log(env));
		FieldInfo lastTick = typeof(GameEngine).GetField("m_lastGCTime", BindingFlags.NonPublic | BindingFlags.Static);
		for (int i = 0; i < 59; i++) Host.Frame(1f);
		// With a precision of 3, the values are compared rounded to three decimals, so small float
		// drift across the summed frames does not fail the test.
		Assert.Equal(30.267f, (float)lastTick.GetValue(null), 3);
		Host.Frame(1f);
		Assert.Equal(61.267f, (float)lastTick.GetValue(null), 3);
	}

	[Fact]
	public void RestartClearsAtOnceAndRebuildsOnSixthFrame()
	{
		Host.Reset();
		LuaEnv env = Boot.Start(Handlers);
		GameEngine.OnNetworkMsg("hello", 7, true);
		Camera.main.orthographicSize = 9f;
		GameEngine.RestartGame();
		Assert.Null(GameEngine.GetLuaEnv());
		Assert.Equal(string.Empty, GameEngine.GetText("k"));
		GameEngine.OnNetworkMsg("lost", 1, false);
		// update 0 comes from the boot frame. The message sent after RestartGame is not recorded,
		// because Lua is gone at once.
		Assert.Equal("update 0;net hello 7 true;", Log(env));
		for (int i = 0; i < 5; i++) Host.Frame();
		Assert.Null(GameEngine.GetLuaEnv());
		Assert.Equal(IntPtr.Zero, env.L); // the old state is closed
		Host.Frame();
		LuaEnv again = GameEngine.GetLuaEnv();
		// The rebuilt scene brings back the camera size of 3.6, replacing the 9 that was set
		// before the restart.
		Assert.Equal(3.6f, Camera.main.orthographicSize, 3);
		Assert.Equal("text:k", GameEngine.GetText("k"));
		GameEngine.OnNetworkMsg("again", 2, false);
		Assert.Equal("net again 2 false;", Log(again));
		// Destroying the Game object also drops the engine's Lua state.
		UnityEngine.Object.Destroy(GameObject.Find("Game"));
		Assert.Null(GameEngine.GetLuaEnv());
		Assert.Equal(string.Empty, GameEngine.GetText("k"));
		// No handler bound: nothing happens.
		GameEngine.HandleTouchPress(1, 2, 3);
		Assert.Equal(string.Empty, Log(again));
	}
}
