// Stands in for xLua's ObjectTranslator and ObjectTranslatorPool: C# objects as Lua userdata with
// one metatable per type, the generated wrappers found by name, a reflection wrapper for every
// other type, and value conversion both ways. Every C# function reaches Lua through one native
// entry (Dispatch) and a small Lua closure that raises the error a C# function reports, so no Lua
// error ever unwinds through a C# frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using KeraLua;
using KLua = KeraLua.Lua;
using static XLua.LuaDLL.Lua;

namespace XLua
{
	public class ObjectTranslatorPool
	{
		public static ObjectTranslatorPool Instance { get; } = new ObjectTranslatorPool();

		readonly Dictionary<IntPtr, ObjectTranslator> translators = new Dictionary<IntPtr, ObjectTranslator>();

		internal void Add(IntPtr L, ObjectTranslator translator)
		{
			lock (translators)
				translators[L] = translator;
		}

		internal void Remove(IntPtr L)
		{
			lock (translators)
				translators.Remove(L);
		}

		// A coroutine's state maps to its main state (registry slot LUA_RIDX_MAINTHREAD).
		public ObjectTranslator Find(IntPtr L)
		{
			ObjectTranslator translator;
			lock (translators)
				if (translators.TryGetValue(L, out translator))
					return translator;
			KLua l = KLua.FromIntPtr(L);
			l.RawGetInteger(LuaRegistry.Index, 1);
			IntPtr main = l.ToPointer(-1);
			l.Pop(1);
			lock (translators)
				translators.TryGetValue(main, out translator);
			return translator;
		}
	}

	public partial class ObjectTranslator
	{
		const string Bootstrap = @"
local M = ...
local error, select, type, tostring, rawset, setmetatable = error, select, type, tostring, rawset, setmetatable
local function pass(...)
	if (...) == M then error((select(2, ...)), 2) end
	return ...
end
local H = {cache = setmetatable({}, {__mode = 'v'})}
function H.wrap(f) return function(...) return pass(f(...)) end end
function H.err(e) return e end
function H.get(t, k) return t[k] end
function H.set(t, k, v) t[k] = v end
function H.index(methods, getters, resolve, base)
	return function(o, k)
		local v = methods[k]
		if v ~= nil then return v end
		v = getters[k]
		if v ~= nil then return v(o) end
		if resolve then
			local kind, f = resolve(k, o)
			if kind == 1 then methods[k] = f return f end
			if kind == 2 then getters[k] = f return f(o) end
			if kind == 4 then return f end
		end
		if base then return base(o, k) end
	end
end
function H.newindex(setters, resolve, base)
	return function(o, k, v)
		local s = setters[k]
		if s == nil and resolve then
			local kind, f = resolve(k, o, true)
			if kind == 3 then setters[k] = f s = f end
		end
		if s ~= nil then return s(o, v) end
		if base then return base(o, k, v) end
		error('cannot set ' .. tostring(k), 2)
	end
end
function H.cls(cls, meta, getters, setters, resolve, creator)
	meta.__index = function(t, k)
		local g = getters[k]
		if g ~= nil then return g() end
		if resolve then
			local kind, f = resolve(k)
			if kind == 1 then rawset(t, k, f) return f end
			if kind == 2 then getters[k] = f return f() end
		end
	end
	meta.__newindex = function(t, k, v)
		local s = setters[k]
		if s == nil and resolve then
			local kind, f = resolve(k, nil, true)
			if kind == 3 then setters[k] = f s = f end
		end
		if s == nil then error('cannot set ' .. tostring(k), 2) end
		s(v)
	end
	meta.__call = creator
	return setmetatable(cls, meta)
end
function H.install(find, log, searcher)
	local function ns(path)
		return setmetatable({}, {__index = function(t, k)
			if type(k) ~= 'string' then return nil end
			local full = path and (path .. '.' .. k) or k
			local c = find(full)
			if c == nil then c = ns(full) end
			rawset(t, k, c)
			return c
		end})
	end
	CS = ns(nil)
	typeof = function(t) return t.UnderlyingSystemType end
	print = function(...)
		local t = {}
		for i = 1, select('#', ...) do t[i] = tostring((select(i, ...))) end
		log(table.concat(t, '\t'))
	end
	table.insert(package.searchers, 2, searcher)
end
return H
";

		// The one native entry: the closure's upvalue is the index of the C# function to run.
		static readonly KeraLua.LuaFunction dispatch = Dispatch;
		static bool assembliesLoaded;

		readonly LuaEnv luaEnv;
		readonly KLua lua;
		readonly List<LuaDLL.lua_CSFunction> funcs = new List<LuaDLL.lua_CSFunction>();
		readonly Dictionary<LuaDLL.lua_CSFunction, int> funcIds = new Dictionary<LuaDLL.lua_CSFunction, int>();
		readonly Dictionary<IntPtr, object> objects = new Dictionary<IntPtr, object>();
		readonly Dictionary<IntPtr, Type> blockTypes = new Dictionary<IntPtr, Type>();
		readonly Dictionary<Type, MethodInfo[]> copiers = new Dictionary<Type, MethodInfo[]>();
		readonly Dictionary<object, IntPtr> userdatas = new Dictionary<object, IntPtr>(ReferenceEqualityComparer.Instance);
		readonly Dictionary<Type, int> metaRefs = new Dictionary<Type, int>();
		readonly Dictionary<Type, int> classRefs = new Dictionary<Type, int>();
		readonly Dictionary<string, int> helpers = new Dictionary<string, int>();
		readonly LuaDLL.lua_CSFunction gcFunc, toStringFunc, eqFunc;
		internal int getRef, setRef;
		internal LuaDLL.lua_CSFunction pendingCreator;

		internal ObjectTranslator(LuaEnv env, KLua state)
		{
			luaEnv = env;
			lua = state;
			gcFunc = Collect;
			toStringFunc = ObjToString;
			eqFunc = ObjEquals;
		}

		static int Dispatch(IntPtr L)
		{
			try
			{
				KLua l = KLua.FromIntPtr(L);
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				return translator.funcs[(int)l.ToInteger(KLua.UpValueIndex(1))](L);
			}
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
			}
		}

		internal void Init(IntPtr L, LuaDLL.lua_CSFunction searcher)
		{
			KLua l = S(L);
			if (l.LoadBuffer(Encoding.UTF8.GetBytes(Bootstrap), "=xlua") != LuaStatus.OK)
				throw new LuaException(LuaDLL.Lua.lua_tostring(L, -1));
			l.PushLightUserData(LuaDLL.Lua.ErrorMarker);
			Call(L, 1, 1);
			foreach (string name in new[] { "wrap", "index", "newindex", "cls", "get", "set", "err", "install", "cache" })
			{
				l.GetField(-1, name);
				helpers[name] = l.Ref(LuaRegistry.Index);
			}
			l.Pop(1);
			getRef = helpers["get"];
			setRef = helpers["set"];
			PushHelper(L, "install");
			PushFunc(L, FindType);
			PushFunc(L, Log);
			PushFunc(L, searcher);
			Call(L, 3, 0);
		}

		internal int HelperRef(string name)
		{
			return helpers[name];
		}

		void PushHelper(IntPtr L, string name)
		{
			S(L).RawGetInteger(LuaRegistry.Index, helpers[name]);
		}

		static void Call(IntPtr L, int nArgs, int nResults)
		{
			if (S(L).PCall(nArgs, nResults, 0) != LuaStatus.OK)
				throw new LuaException(LuaDLL.Lua.lua_tostring(L, -1));
		}

		// Pushes a C# function as a Lua closure that raises the error the function reports.
		internal void PushFunc(IntPtr L, LuaDLL.lua_CSFunction func)
		{
			int id;
			if (!funcIds.TryGetValue(func, out id))
			{
				id = funcs.Count;
				funcs.Add(func);
				funcIds[func] = id;
			}
			KLua l = S(L);
			PushHelper(L, "wrap");
			l.PushInteger(id);
			l.PushCClosure(dispatch, 1);
			Call(L, 1, 1);
		}

		int Log(IntPtr L)
		{
			UnityEngine.Debug.Log("LUA: " + LuaDLL.Lua.lua_tostring(L, 1));
			return 0;
		}

		int FindType(IntPtr L)
		{
			Type type = FindTypeByName(LuaDLL.Lua.lua_tostring(L, 1));
			if (type == null)
				return 0;
			PushClass(L, type);
			return 1;
		}

		static Type FindTypeByName(string name)
		{
			if (!assembliesLoaded)
			{
				assembliesLoaded = true;
				foreach (AssemblyName reference in typeof(ObjectTranslator).Assembly.GetReferencedAssemblies())
				{
					try { Assembly.Load(reference); } catch (Exception) { }
				}
			}
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(name);
				if (type != null)
					return type;
			}
			return null;
		}

		static string WrapName(Type type)
		{
			return "XLua.CSObjectWrap." + type.FullName.Replace("+", "").Replace(".", "").Replace("`", "");
		}

		// Registers a type once: its generated wrapper (XLua.CSObjectWrap.<name>Wrap.__Register) if there
		// is one, a reflection wrapper otherwise.
		void Ensure(IntPtr L, Type type)
		{
			if (metaRefs.ContainsKey(type))
				return;
			Type wrap = type.FullName == null ? null : typeof(ObjectTranslator).Assembly.GetType(WrapName(type) + "Wrap");
			MethodInfo register = wrap == null ? null : wrap.GetMethod("__Register", BindingFlags.Public | BindingFlags.Static);
			if (register != null)
			{
				register.Invoke(null, new object[] { L });
				if (metaRefs.ContainsKey(type))
					return;
			}
			Utils.PushTables(L);
			EndObjectMeta(L, type, true);
			Utils.PushTables(L);
			EndClass(L, type, x => CallMethod(x, type.GetConstructors(), 2, type), true);
		}

		// Stack: meta, methods, getters, setters (as Utils.BeginObjectRegister left them); pops all four.
		internal void EndObjectMeta(IntPtr L, Type type, bool reflective)
		{
			KLua l = S(L);
			int setters = l.GetTop(), getters = setters - 1, methods = setters - 2, meta = setters - 3;
			LuaDLL.lua_CSFunction resolve = reflective ? x => Resolve(x, type, false) : (LuaDLL.lua_CSFunction)null;
			Type baseType = reflective ? null : type.BaseType;
			PushHelper(L, "index");
			l.PushCopy(methods);
			l.PushCopy(getters);
			PushFuncOrNil(L, resolve);
			PushBaseField(L, baseType, "__index");
			Call(L, 4, 1);
			l.SetField(meta, "__index");
			PushHelper(L, "newindex");
			l.PushCopy(setters);
			PushFuncOrNil(L, resolve);
			PushBaseField(L, baseType, "__newindex");
			Call(L, 3, 1);
			l.SetField(meta, "__newindex");
			PushFunc(L, gcFunc);
			l.SetField(meta, "__gc");
			PushFunc(L, toStringFunc);
			l.SetField(meta, "__tostring");
			PushFunc(L, eqFunc);
			l.SetField(meta, "__eq");
			l.PushCopy(meta);
			metaRefs[type] = l.Ref(LuaRegistry.Index);
			l.SetTop(meta - 1);
		}

		// Stack: class table, its metatable, static getters, static setters; pops all four.
		internal void EndClass(IntPtr L, Type type, LuaDLL.lua_CSFunction creator, bool reflective)
		{
			KLua l = S(L);
			int cls = l.GetTop() - 3;
			if (reflective)
			{
				LuaDLL.Lua.lua_pushstring(L, "UnderlyingSystemType");
				PushAny(L, type);
				l.RawSet(cls);
			}
			PushHelper(L, "cls");
			for (int i = 0; i < 4; i++)
				l.PushCopy(cls + i);
			PushFuncOrNil(L, reflective ? x => Resolve(x, type, true) : (LuaDLL.lua_CSFunction)null);
			PushFuncOrNil(L, creator);
			Call(L, 6, 1);
			classRefs[type] = l.Ref(LuaRegistry.Index);
			l.SetTop(cls - 1);
		}

		void PushFuncOrNil(IntPtr L, LuaDLL.lua_CSFunction func)
		{
			if (func == null)
				S(L).PushNil();
			else
				PushFunc(L, func);
		}

		void PushBaseField(IntPtr L, Type baseType, string field)
		{
			KLua l = S(L);
			if (baseType == null)
			{
				l.PushNil();
				return;
			}
			PushMeta(L, baseType);
			l.GetField(-1, field);
			l.Remove(-2);
		}

		void PushMeta(IntPtr L, Type type)
		{
			Ensure(L, type);
			S(L).RawGetInteger(LuaRegistry.Index, metaRefs[type]);
		}

		void PushClass(IntPtr L, Type type)
		{
			Ensure(L, type);
			S(L).RawGetInteger(LuaRegistry.Index, classRefs[type]);
		}

		int Collect(IntPtr L)
		{
			IntPtr block = S(L).ToUserData(1);
			object obj;
			IntPtr current;
			blockTypes.Remove(block);
			if (objects.Remove(block, out obj) && userdatas.TryGetValue(obj, out current) && current == block)
				userdatas.Remove(obj);
			return 0;
		}

		/// <summary>
		/// xLua's __tostring appends ": " and the object's hash code, and gives "&lt;invalid c#
		/// object&gt;" for a missing object; this stub gives only ToString() or "null".
		/// </summary>
		int ObjToString(IntPtr L)
		{
			object obj = FastGetCSObj(L, 1);
			LuaDLL.Lua.lua_pushstring(L, obj == null ? "null" : obj.ToString());
			return 1;
		}

		int ObjEquals(IntPtr L)
		{
			S(L).PushBoolean(Equals(FastGetCSObj(L, 1), FastGetCSObj(L, 2)));
			return 1;
		}
	}
}
