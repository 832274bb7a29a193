/*
 * Exercises the xLua bridge on fresh LuaEnv instances without a boot: calls through generated
 * wrappers and by reflection, C# calling Lua functions and tables, errors crossing both ways, and
 * custom require loaders. The two tests that store the environment in GameEngine.m_luaEnv call
 * RegistAllEvent after loading their Lua and ClearAll once the calls are done.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;
using XLua;
using Xunit;

public class XLuaTests
{
	/// <summary>
	/// GameEngine.GetText forwards to the Lua global GetText, so that function is defined before
	/// the chunk runs. isCrypt reads back the false Lua wrote, and GetLuaEnv returns the env stored
	/// in m_luaEnv.
	/// </summary>
	[Fact]
	public void LuaCallsGeneratedWrappers()
	{
		Host.Reset();
		LuaEnv env = new LuaEnv();
		GameEngine.m_luaEnv = env;
		GameObject go = new GameObject("Chef");
		go.AddComponent<Animation>().AddClip(new AnimationClip(), "idle");
		go.AddComponent<AnimationHelperChef>();
		env.DoString("function GetText(k) return 'T:' .. k end", "chunk", null);
		GameEngine.RegistAllEvent();
		object[] r = env.DoString(@"
			local chef = CS.UnityEngine.GameObject.Find('Chef'):GetComponent(typeof(CS.AnimationHelperChef))
			chef:Play('idle')
			local engine = chef.gameObject:AddComponent(typeof(CS.GameEngine))
			engine.isCrypt = false
			return CS.GameEngine.GetText('k'), CS.UnityEngine.WaitForSeconds(1), engine.isCrypt,
				CS.GameEngine.m_luaEnv == CS.GameEngine.GetLuaEnv()", "chunk", null);
		GameEngine.ClearAll();
		Assert.Equal("T:k", r[0]);
		Assert.IsType<WaitForSeconds>(r[1]);
		Assert.Equal(false, r[2]);
		Assert.Equal(true, r[3]);
		Assert.True(go.GetComponent<Animation>().IsPlaying("idle"));
	}

	/// <summary>
	/// An int result from C# arrives as a Lua integer and reads back as long. Float results arrive
	/// as doubles, and an enum arrives as its integer value. Names with no matching member read as
	/// nil. _scale is static, so it is restored before later tests read it.
	/// </summary>
	[Fact]
	public void LuaCallsOtherTypesByReflection()
	{
		Host.Reset();
		float scale = TouchMgr._scale;
		LuaEnv env = new LuaEnv();
		object[] r = env.DoString(@"
			local go = CS.UnityEngine.GameObject('Game')
			go.transform.position = CS.UnityEngine.Vector3(1, 2, 3)
			CS.TouchMgr._scale = 2
			return go.transform.position.y, CS.UnityEngine.GameObject.Find('Game') == go,
				CS.UnityEngine.Mathf.Max(3, 7), CS.UnityEngine.Mathf.Max(1.5, 2), CS.UnityEngine.Mathf.Abs(-2.5),
				CS.Network.CConnectionMgr_connectToServer, CS.Network.NetworkCallbackFunc, CS.XLuaTest.MyEnum.E2", "chunk", null);
		Assert.Equal(2f, GameObject.Find("Game").transform.position.y);
		Assert.Equal(2f, TouchMgr._scale);
		TouchMgr._scale = scale;
		Assert.Equal(new object[] { 2.0, true, 7L, 2.0, 2.5, null, null, 1L }, r);

		// Covered structs cross as CopyByValue blocks: Lua sets a field on its own copy only.
		r = env.DoString(@"
			local t = CS.UnityEngine.GameObject.Find('Game').transform
			t.position = {x = 4, y = 5, z = 6}
			p = t.position
			p.y = 7
			local y = t.position.y
			t.position = p
			glow = t.gameObject:AddComponent(typeof(CS.SpriteGlow))
			glow.GlowColor = {r = 0.5, g = 1, b = 0, a = 1}
			color = glow.GlowColor
			return y, t.position.x, t.position.y, color.r, color.a", "chunk", null);
		Assert.Equal(new object[] { 5.0, 4.0, 7.0, 0.5, 1.0 }, r);
		// The Vector3 block is 12 bytes, three floats, and the Color block 16, four floats. Offset
		// 4 of p holds its y, 7, and offset 0 of color holds its r, 0.5.
		KeraLua.Lua l = KeraLua.Lua.FromIntPtr(env.L);
		l.GetGlobal("p");
		l.GetGlobal("color");
		Assert.Equal((12, 16), ((int)l.RawLen(-2), (int)l.RawLen(-1)));
		Assert.Equal((7f, 0.5f), (BitConverter.Int32BitsToSingle(Marshal.ReadInt32(l.ToUserData(-2), 4)), BitConverter.Int32BitsToSingle(Marshal.ReadInt32(l.ToUserData(-1), 0))));
		l.Pop(2);
	}

	/// <summary>
	/// The log shows varargs passed one to one and a table arriving as a table. Floats print with a
	/// decimal point, and a missing hit arrives as nil. ItfD binds to the Lua table, so writing f2
	/// is seen by Lua, and add(2, 3) uses self.f1: 2 + 3 + 1 = 6. The v3 delegate doubles x, from 1
	/// to 2.
	/// </summary>
	[Fact]
	public void CSharpCallsLua()
	{
		Host.Reset();
		LuaEnv env = new LuaEnv();
		GameEngine.m_luaEnv = env;
		env.DoString(@"
			t = {name = 'x', n = 3, f = 2.5, list = {{id = 'a'}, {id = 'b'}}}
			log = {}
			function rec(...)
				local s = {}
				for i = 1, select('#', ...) do s[i] = tostring((select(i, ...))) end
				log[#log + 1] = table.concat(s, ',')
			end
			OnTouchPress = function(x, y, z, hit) rec(x, y, z, hit and hit.name) end
			OnNetworkMsg = rec
			calc = {f1 = 1, f2 = 2, add = function(self, a, b) return a + b + self.f1 end}
			function v3(v) return CS.UnityEngine.Vector3(v.x * 2, v.y, v.z) end
			function en(e) return e end", "chunk", null);
		LuaTable t = env.Global.Get<LuaTable>("t");
		Assert.Equal("x", t.Get<string, string>("name"));
		Assert.Equal(3, t.Get<string, int>("n"));
		Assert.Equal(2.5f, t.Get<string, float>("f"));
		t.Set("name", "y");
		t.Set("ok", true);
		var ids = new List<string>();
		t.Get<string, LuaTable>("list").ForEach<int, LuaTable>((i, e) => ids.Add(i + e.Get<string, string>("id")));
		Assert.Equal(new[] { "1a", "2b" }, ids);

		LuaFunction rec = env.Global.Get<LuaFunction>("rec");
		rec.Action("a");
		rec.Action("a", 2);
		rec.Action("a", 2, 3);
		rec.Action(t, "s", 1, 2, "x", "y");
		GameEngine.RegistAllEvent();
		GameEngine.HandleTouchPress(1, 2, 3);
		GameEngine.HandleTouchPress(1, 2, 3, new GameObject("Hit"));
		GameEngine.OnNetworkMsg("m", 7, true);
		GameEngine.ClearAll();
		object[] log = env.DoString("return t.name, t.ok, table.concat(log, '|')", "chunk", null);
		Assert.Equal("y", log[0]);
		Assert.Equal(true, log[1]);
		Assert.Matches(@"^a\|a,2\|a,2,3\|table: \w+,s,1,2,x,y\|1.0,2.0,3.0,nil\|1.0,2.0,3.0,Hit\|m,7,true$", (string)log[2]);

		CSCallLua.ItfD calc = env.Global.Get<CSCallLua.ItfD>("calc");
		calc.f2 = 5;
		Assert.Equal(5L, env.DoString("return calc.f2", "chunk", null)[0]);
		Assert.Equal(6, calc.add(2, 3));
		Assert.Equal(2f, env.Global.Get<XLuaTest.Vector3Param>("v3")(new Vector3(1, 2, 3)).x);
		Assert.Equal(XLuaTest.MyEnum.E2, env.Global.Get<XLuaTest.EnumParam>("en")(XLuaTest.MyEnum.E2));
	}

	/// <summary>
	/// In each of 200 rounds, two C# calls fail with NullReferenceException and pcall catches it;
	/// all 200 rounds must count. Errors raised by DoString, by a syntax error and by a called
	/// function surface as LuaException with the message. The final sum shows the environment still
	/// runs after them.
	/// </summary>
	[Fact]
	public void ErrorsCrossAsLuaErrorsAndExceptions()
	{
		Host.Reset();
		LuaEnv env = new LuaEnv();
		object[] r = env.DoString(@"
			local n = 0
			for i = 1, 200 do
				local ok1, e1 = pcall(CS.TouchMgr.GetCurScreenCenterPostionInWorld)
				local ok2, e2 = pcall(function() CS.AnimationHelperChef():Play('idle') end)
				if not ok1 and e1:find('NullReferenceException') and not ok2 and e2:find('NullReferenceException') then n = n + 1 end
			end
			return n", "chunk", null);
		Assert.Equal(200L, r[0]);

		LuaException e = Assert.Throws<LuaException>(() => env.DoString("error('boom')", "chunk", null));
		Assert.Contains("boom", e.Message);
		Assert.Throws<LuaException>(() => env.DoString("this is not lua", "chunk", null));
		env.DoString("function bad(x) error('bad ' .. x) end", "chunk", null);
		for (int i = 0; i < 50; i++)
		{
			e = Assert.Throws<LuaException>(() => env.Global.Get<LuaFunction>("bad").Action(i));
			Assert.Contains("bad " + i, e.Message);
		}
		Assert.Equal(2L, env.DoString("return 1 + 1", "chunk", null)[0]);
	}

	/// <summary>
	/// The first added loader is asked before the second, and the second only when the first
	/// returns null. The repeated require('m1') asks no loader, since require caches loaded
	/// modules.
	/// </summary>
	[Fact]
	public void RequireAsksAddedLoadersFirstInOrder()
	{
		Host.Reset();
		LuaEnv env = new LuaEnv();
		var asked = new List<string>();
		env.AddLoader((ref string f) =>
		{
			asked.Add("A:" + f);
			return f == "m1" ? Encoding.UTF8.GetBytes("return 'fromA'") : null;
		});
		env.AddLoader((ref string f) =>
		{
			asked.Add("B:" + f);
			return Encoding.UTF8.GetBytes("return 'fromB:" + f + "'");
		});
		object[] r = env.DoString("return require('m1'), require('m2'), require('m1')", "chunk", null);
		Assert.Equal(new object[] { "fromA", "fromB:m2", "fromA" }, r);
		Assert.Equal(new[] { "A:m1", "A:m2", "B:m2" }, asked);
	}
}
