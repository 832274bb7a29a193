// Stands in for xLua's attributes, Utils (the registration calls of the generated wrappers),
// TypeExtensions and the runtime half of the partial CopyByValue.
using System;
using KeraLua;
using KLua = KeraLua.Lua;

namespace XLua
{
	public enum GenFlag
	{
		No = 0
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public class LuaCallCSharpAttribute : Attribute
	{
		public LuaCallCSharpAttribute()
		{
		}

		public LuaCallCSharpAttribute(GenFlag flag)
		{
		}
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public class CSharpCallLuaAttribute : Attribute
	{
	}

	// A member marked so is hidden from Lua.
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public class BlackListAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}

	public static class TypeExtensions
	{
		public static bool IsValueType(this Type type) { return type.IsValueType; }
		public static bool IsEnum(this Type type) { return type.IsEnum; }
		public static bool IsPrimitive(this Type type) { return type.IsPrimitive; }
	}

	public static partial class CopyByValue
	{
		public static bool UnPack(IntPtr buff, int offset, out decimal field)
		{
			return LuaDLL.Lua.xlua_unpack_decimal(buff, offset, out field);
		}
	}

	// Registration calls of the generated wrappers. Begin*Register pushes four tables, the
	// Register* calls fill them by relative index, End*Register builds the metatable or the class.
	public static class Utils
	{
		public const int OBJ_META_IDX = -4;
		public const int METHOD_IDX = -3;
		public const int GETTER_IDX = -2;
		public const int SETTER_IDX = -1;
		public const int CLS_IDX = -4;
		public const int CLS_GETTER_IDX = -2;
		public const int CLS_SETTER_IDX = -1;

		public static bool LoadField(IntPtr L, int idx, string field)
		{
			KLua l = KLua.FromIntPtr(L);
			idx = l.AbsIndex(idx);
			LuaDLL.Lua.lua_pushstring(L, field);
			return l.RawGet(idx) != LuaType.Nil;
		}

		/// <summary>
		/// The four counts and type_id are ignored, and the tables are made without size hints,
		/// unlike xLua, which uses the counts to size the tables it creates.
		/// </summary>
		public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count,
			int getter_count, int setter_count, int type_id = -1)
		{
			PushTables(L);
		}

		/// <summary>
		/// csIndexer, csNewIndexer, base_type and both array indexers are ignored here, unlike
		/// xLua's EndObjectRegister, which builds the object's __index and __newindex from them.
		/// </summary>
		public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, LuaDLL.lua_CSFunction csIndexer,
			LuaDLL.lua_CSFunction csNewIndexer, Type base_type, LuaDLL.lua_CSFunction arrayIndexer, LuaDLL.lua_CSFunction arrayNewIndexer)
		{
			translator.EndObjectMeta(L, type, false);
		}

		public static void BeginClassRegister(Type type, IntPtr L, LuaDLL.lua_CSFunction creator, int class_field_count,
			int static_getter_count, int static_setter_count)
		{
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			translator.pendingCreator = creator;
			PushTables(L);
		}

		public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
		{
			LuaDLL.lua_CSFunction creator = translator.pendingCreator;
			translator.pendingCreator = null;
			translator.EndClass(L, type, creator, false);
		}

		public static void RegisterFunc(IntPtr L, int idx, string name, LuaDLL.lua_CSFunction func)
		{
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			KLua l = KLua.FromIntPtr(L);
			idx = l.AbsIndex(idx);
			LuaDLL.Lua.lua_pushstring(L, name);
			translator.PushFunc(L, func);
			l.RawSet(idx);
		}

		public static void RegisterObject(IntPtr L, ObjectTranslator translator, int idx, string name, object obj)
		{
			KLua l = KLua.FromIntPtr(L);
			idx = l.AbsIndex(idx);
			LuaDLL.Lua.lua_pushstring(L, name);
			translator.PushAny(L, obj);
			l.RawSet(idx);
		}

		internal static void PushTables(IntPtr L)
		{
			KLua l = KLua.FromIntPtr(L);
			for (int i = 0; i < 4; i++)
				l.NewTable();
		}
	}
}
