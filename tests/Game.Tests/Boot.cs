using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using HotUpdate;
using UnityEngine;
using XLua;

// Shared test helper: boots as a new process would, through example/Program.cs.
public static class Boot
{
	static string s_root;

	// Folder, then StartFolder.
	public static LuaEnv Start(string autoUpdateInitLua, params (string name, string text)[] moreLuaFiles)
	{
		return StartFolder(Folder(autoUpdateInitLua, moreLuaFiles));
	}

	// A fresh streaming folder: the shipped version.xml, lua/AutoUpdateInit.lua (left out when null), lua/<name>.lua.
	public static string Folder(string autoUpdateInitLua, params (string name, string text)[] moreLuaFiles)
	{
		if (s_root != null && Directory.Exists(s_root))
			Directory.Delete(s_root, true);
		s_root = Path.GetTempPath() + "h3boot-" + Guid.NewGuid().ToString("N");
		Directory.CreateDirectory(s_root + "/src/lua");
		File.Copy(Shipped(), s_root + "/src/version.xml");
		if (autoUpdateInitLua != null)
			File.WriteAllText(s_root + "/src/lua/AutoUpdateInit.lua", autoUpdateInitLua);
		foreach ((string name, string text) in moreLuaFiles)
			File.WriteAllText(s_root + "/src/lua/" + name + ".lua", text);
		return s_root + "/src";
	}

	static string Shipped([CallerFilePath] string here = null)
	{
		return Path.GetDirectoryName(here) + "/../../src/StreamingAssets/version.xml";
	}

	// Host.Reset, game statics as new, Program.Prepare and BuildScene, one frame; GameEngine's Lua state.
	public static LuaEnv StartFolder(string streaming)
	{
		Host.Reset();
		GameEngine.ClearAll();
		const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		typeof(GameEngine).GetField("m_restartFrame", all).SetValue(null, -1);
		typeof(GameEngine).GetField("m_lastGCTime", all).SetValue(null, 0f);
		typeof(Singleton<HotUpdateConfig>).GetField("s_instance", all).SetValue(null, null);
		typeof(Singleton<AssetBundleHotUpdateManager>).GetField("s_instance", all).SetValue(null, null);
		typeof(AssetBundleManager).GetField("m_useExternalStore", all).SetValue(null, false);
		Program.Prepare(streaming, s_root + "/work");
		Program.BuildScene();
		Host.Frame();
		return GameEngine.m_luaEnv;
	}

	// Of the last boot.
	public static string Persistent
	{
		get { return s_root + "/work/persistent"; }
	}
}
