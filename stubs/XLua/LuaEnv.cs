// Stands in for xLua's LuaEnv, LuaBase, LuaTable, LuaFunction and DelegateBridgeBase: one Lua 5.4
// state (KeraLua) with the CS table, require through custom loaders, and C# calls into Lua that
// always go through a protected call.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using KeraLua;
using KLua = KeraLua.Lua;

namespace XLua
{
	public class LuaException : Exception
	{
		public LuaException(string message) : base(message)
		{
		}
	}

	public class LuaEnv
	{
		public delegate byte[] CustomLoader(ref string filepath);

		internal readonly KLua lua;
		internal readonly ConcurrentQueue<int> releaseQueue = new ConcurrentQueue<int>();
		readonly List<CustomLoader> loaders = new List<CustomLoader>();
		LuaTable global;

		public IntPtr L { get { return lua.Handle; } }
		public IntPtr rawL { get { return lua.Handle; } }
		public ObjectTranslator translator { get; private set; }
		public int errorFuncRef { get; private set; }

		public LuaEnv()
		{
			lua = new KLua(true);
			lua.Encoding = Encoding.UTF8;
			translator = new ObjectTranslator(this, lua);
			ObjectTranslatorPool.Instance.Add(L, translator);
			translator.Init(L, Loader);
			errorFuncRef = translator.HelperRef("err");
		}

		public LuaTable Global
		{
			get
			{
				if (global == null)
				{
					lua.RawGetInteger(LuaRegistry.Index, 2);
					global = new LuaTable(lua.Ref(LuaRegistry.Index), this);
				}
				return global;
			}
		}

		public void AddLoader(CustomLoader loader)
		{
			loaders.Add(loader);
		}

		// The package searcher: asks the custom loaders in the order added; a chunk that does not
		// compile is a Lua error of require.
		int Loader(IntPtr L)
		{
			string name = LuaDLL.Lua.lua_tostring(L, 1);
			foreach (CustomLoader loader in loaders)
			{
				string path = name;
				byte[] bytes = loader(ref path);
				if (bytes == null)
					continue;
				KLua l = KLua.FromIntPtr(L);
				if (l.LoadBuffer(bytes, "@" + path) != LuaStatus.OK)
					return LuaDLL.Lua.luaL_error(L, LuaDLL.Lua.lua_tostring(L, -1));
				LuaDLL.Lua.lua_pushstring(L, path);
				return 2;
			}
			LuaDLL.Lua.lua_pushstring(L, "\n\tno custom loader found '" + name + "'");
			return 1;
		}

		public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
		{
			return DoString(Encoding.UTF8.GetBytes(chunk), chunkName, env);
		}

		public object[] DoString(byte[] chunk, string chunkName = "chunk", LuaTable env = null)
		{
			int oldTop = lua.GetTop();
			int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
			if (lua.LoadBuffer(chunk, chunkName) != LuaStatus.OK)
				ThrowExceptionFromError(oldTop);
			if (env != null)
			{
				translator.PushAny(L, env);
				lua.SetUpValue(-2, 1);
			}
			if (lua.PCall(0, -1, errFunc) != LuaStatus.OK)
				ThrowExceptionFromError(oldTop);
			object[] results = new object[lua.GetTop() - errFunc];
			for (int i = 0; i < results.Length; i++)
				results[i] = translator.GetObject(L, errFunc + 1 + i, typeof(object));
			lua.SetTop(oldTop);
			return results;
		}

		/// <summary>
		/// Every Lua error becomes a LuaException carrying the error value's text, unlike xLua,
		/// which rethrows the error value itself when it is a C# Exception.
		/// </summary>
		public void ThrowExceptionFromError(int oldTop)
		{
			object err = translator.GetObject(L, -1, typeof(object));
			lua.SetTop(oldTop);
			throw new LuaException(err == null ? "unknown Lua error" : err.ToString());
		}

		// Closes the state (its userdata are collected first) and takes its translator out of the
		// pool. Not to be called from a C# function that this state's Lua is running.
		public void Dispose()
		{
			// Unlike xLua's Dispose, this one keeps no disposed flag and does not throw when
			// delegates bound to Lua functions are still alive.
			IntPtr state = L;
			lua.Dispose();
			ObjectTranslatorPool.Instance.Remove(state);
		}

		// One step of the incremental collector; references dropped by collected LuaBase objects are
		// released here, on the Lua thread.
		public void Tick()
		{
			int reference;
			while (releaseQueue.TryDequeue(out reference))
				lua.Unref(LuaRegistry.Index, reference);
			lua.GarbageCollector(LuaGC.Step, 0);
		}
	}

	public abstract class LuaBase
	{
		protected int luaReference;
		protected LuaEnv luaEnv;

		protected LuaBase(int reference, LuaEnv luaenv)
		{
			luaReference = reference;
			luaEnv = luaenv;
		}

		~LuaBase()
		{
			if (luaEnv != null)
				luaEnv.releaseQueue.Enqueue(luaReference);
		}

		internal int Reference { get { return luaReference; } }

		internal void Push(IntPtr L)
		{
			LuaDLL.Lua.lua_getref(L, luaReference);
		}
	}

	public class LuaTable : LuaBase
	{
		public LuaTable(int reference, LuaEnv luaenv) : base(reference, luaenv)
		{
		}

		public TValue Get<TValue>(string key)
		{
			return Get<string, TValue>(key);
		}

		public TValue Get<TKey, TValue>(TKey key)
		{
			IntPtr L = luaEnv.L;
			int oldTop = LuaDLL.Lua.lua_gettop(L);
			Push(L);
			luaEnv.translator.PushAny(L, key);
			if (LuaDLL.Lua.xlua_pgettable(L, -2) != 0)
				luaEnv.ThrowExceptionFromError(oldTop);
			object value = luaEnv.translator.GetObject(L, -1, typeof(TValue));
			LuaDLL.Lua.lua_settop(L, oldTop);
			return value == null ? default(TValue) : (TValue)value;
		}

		public void Set<TKey, TValue>(TKey key, TValue value)
		{
			IntPtr L = luaEnv.L;
			int oldTop = LuaDLL.Lua.lua_gettop(L);
			Push(L);
			luaEnv.translator.PushAny(L, key);
			luaEnv.translator.PushAny(L, value);
			if (LuaDLL.Lua.xlua_psettable(L, -3) != 0)
				luaEnv.ThrowExceptionFromError(oldTop);
			LuaDLL.Lua.lua_settop(L, oldTop);
		}

		// Calls the action for every pair whose key and value fit the types; pairs are read first, so
		// the action may change the table.
		public void ForEach<TKey, TValue>(Action<TKey, TValue> action)
		{
			// xLua's ForEach skips only pairs whose key does not fit TKey and calls the action
			// while it iterates; this stub also skips pairs whose value does not fit TValue and
			// calls the action only after reading all pairs.
			IntPtr L = luaEnv.L;
			KLua l = KLua.FromIntPtr(L);
			ObjectTranslator translator = luaEnv.translator;
			int oldTop = l.GetTop();
			var pairs = new List<KeyValuePair<TKey, TValue>>();
			Push(L);
			l.PushNil();
			while (l.Next(oldTop + 1))
			{
				if (translator.Matches(L, -2, typeof(TKey)) && translator.Matches(L, -1, typeof(TValue)))
				{
					object k = translator.GetObject(L, -2, typeof(TKey));
					object v = translator.GetObject(L, -1, typeof(TValue));
					pairs.Add(new KeyValuePair<TKey, TValue>((TKey)k, v == null ? default(TValue) : (TValue)v));
				}
				l.Pop(1);
			}
			l.SetTop(oldTop);
			foreach (var pair in pairs)
				action(pair.Key, pair.Value);
		}

		public override string ToString()
		{
			return "table :" + luaReference;
		}
	}

	public class LuaFunction : LuaBase
	{
		public LuaFunction(int reference, LuaEnv luaenv) : base(reference, luaenv)
		{
		}

		public void Action<T>(T a)
		{
			Invoke(0, a);
		}

		public void Action<T1, T2>(T1 a1, T2 a2)
		{
			Invoke(0, a1, a2);
		}

		public void Action<T1, T2, T3>(T1 a1, T2 a2, T3 a3)
		{
			Invoke(0, a1, a2, a3);
		}

		public void Action<T1, T2, T3, T4, T5, T6>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6)
		{
			Invoke(0, a1, a2, a3, a4, a5, a6);
		}

		public object[] Call(params object[] args)
		{
			return Invoke(-1, args ?? new object[0]);
		}

		object[] Invoke(int nResults, params object[] args)
		{
			IntPtr L = luaEnv.L;
			ObjectTranslator translator = luaEnv.translator;
			int errFunc = LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
			Push(L);
			foreach (object arg in args)
				translator.PushAny(L, arg);
			if (LuaDLL.Lua.lua_pcall(L, args.Length, nResults, errFunc) != 0)
				luaEnv.ThrowExceptionFromError(errFunc - 1);
			object[] results = new object[LuaDLL.Lua.lua_gettop(L) - errFunc];
			for (int i = 0; i < results.Length; i++)
				results[i] = translator.GetObject(L, errFunc + 1 + i, typeof(object));
			LuaDLL.Lua.lua_settop(L, errFunc - 1);
			return results;
		}

		// A delegate type that the generated DelegateBridge does not know: the delegate calls this
		// function and converts the first result to the return type.
		internal Delegate MakeDelegate(Type type)
		{
			var invoke = type.GetMethod("Invoke");
			var ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
			Expression args = Expression.NewArrayInit(typeof(object), ps.Select(p => (Expression)Expression.Convert(p, typeof(object))));
			Expression call = Expression.Call(Expression.Constant(this), typeof(LuaFunction).GetMethod("CallFor",
				System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), args, Expression.Constant(invoke.ReturnType));
			Expression body = invoke.ReturnType == typeof(void) ? call : Expression.Convert(call, invoke.ReturnType);
			return Expression.Lambda(type, body, ps).Compile();
		}

		object CallFor(object[] args, Type returnType)
		{
			IntPtr L = luaEnv.L;
			int errFunc = LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
			Push(L);
			foreach (object arg in args)
				luaEnv.translator.PushAny(L, arg);
			if (LuaDLL.Lua.lua_pcall(L, args.Length, 1, errFunc) != 0)
				luaEnv.ThrowExceptionFromError(errFunc - 1);
			object result = returnType == typeof(void) ? null : luaEnv.translator.GetObject(L, errFunc + 1, returnType);
			LuaDLL.Lua.lua_settop(L, errFunc - 1);
			if (result == null && returnType.IsValueType && returnType != typeof(void))
				result = Activator.CreateInstance(returnType);
			return result;
		}
	}

	public abstract class DelegateBridgeBase : LuaBase
	{
		protected int errorFuncRef;

		protected DelegateBridgeBase(int reference, LuaEnv luaenv) : base(reference, luaenv)
		{
			errorFuncRef = luaenv.errorFuncRef;
		}

		public virtual Delegate GetDelegateByType(Type type)
		{
			return null;
		}
	}
}
