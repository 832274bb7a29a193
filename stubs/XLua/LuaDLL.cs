// Stands in for xLua's native bridge (XLua.LuaDLL: the C API names the generated code calls and
// xLua's own xlua_* helpers), mapped onto the Lua 5.4 VM of the NuGet package KeraLua.
using System;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;
using KLua = KeraLua.Lua;

namespace XLua
{
	public enum LuaTypes
	{
		LUA_TNONE = -1,
		LUA_TNIL = 0,
		LUA_TBOOLEAN = 1,
		LUA_TLIGHTUSERDATA = 2,
		LUA_TNUMBER = 3,
		LUA_TSTRING = 4,
		LUA_TTABLE = 5,
		LUA_TFUNCTION = 6,
		LUA_TUSERDATA = 7,
		LUA_TTHREAD = 8
	}
}

namespace XLua.LuaDLL
{
	public delegate int lua_CSFunction(IntPtr L);

	public static class Lua
	{
		// luaL_error never raises (a longjmp must not cross a managed frame): it leaves this marker and
		// the message as the C# function's results, and the Lua closure around every C# function raises.
		internal static readonly IntPtr ErrorMarker = (IntPtr)0x58_4C_55_41;

		internal static KLua S(IntPtr L)
		{
			return KLua.FromIntPtr(L);
		}

		public static int lua_gettop(IntPtr L) { return S(L).GetTop(); }
		public static void lua_settop(IntPtr L, int top) { S(L).SetTop(top); }
		public static void lua_pop(IntPtr L, int n) { S(L).Pop(n); }
		public static void lua_pushvalue(IntPtr L, int idx) { S(L).PushCopy(idx); }
		public static void lua_remove(IntPtr L, int idx) { S(L).Remove(idx); }
		public static void lua_getref(IntPtr L, int reference) { S(L).RawGetInteger(LuaRegistry.Index, reference); }

		public static int load_error_func(IntPtr L, int reference)
		{
			KLua l = S(L);
			if (reference == -1)
				l.PushNil();
			else
				l.RawGetInteger(LuaRegistry.Index, reference);
			return l.GetTop();
		}

		public static int lua_pcall(IntPtr L, int nArgs, int nResults, int errfunc)
		{
			return (int)S(L).PCall(nArgs, nResults, errfunc);
		}

		public static int luaL_error(IntPtr L, string message)
		{
			KLua l = S(L);
			l.PushLightUserData(ErrorMarker);
			lua_pushstring(L, message);
			return 2;
		}

		public static LuaTypes lua_type(IntPtr L, int idx) { return (LuaTypes)(int)S(L).Type(idx); }
		public static bool lua_isfunction(IntPtr L, int idx) { return S(L).IsFunction(idx); }
		public static bool lua_toboolean(IntPtr L, int idx) { return S(L).ToBoolean(idx); }
		public static double lua_tonumber(IntPtr L, int idx) { return S(L).ToNumber(idx); }

		public static int xlua_tointeger(IntPtr L, int idx)
		{
			KLua l = S(L);
			return l.IsInteger(idx) ? (int)l.ToInteger(idx) : (int)l.ToNumber(idx);
		}

		public static string lua_tostring(IntPtr L, int idx)
		{
			KLua l = S(L);
			LuaType t = l.Type(idx);
			if (t != LuaType.String && t != LuaType.Number)
				return null;
			byte[] b = l.ToBuffer(idx, false);
			return b == null ? null : Encoding.UTF8.GetString(b);
		}

		public static void lua_pushboolean(IntPtr L, bool value) { S(L).PushBoolean(value); }
		public static void lua_pushnumber(IntPtr L, double value) { S(L).PushNumber(value); }
		public static void xlua_pushinteger(IntPtr L, int value) { S(L).PushInteger(value); }

		public static void lua_pushstring(IntPtr L, string value)
		{
			if (value == null)
				S(L).PushNil();
			else
				S(L).PushBuffer(Encoding.UTF8.GetBytes(value));
		}

		public static void xlua_pushasciistring(IntPtr L, string value) { lua_pushstring(L, value); }

		// t[k] with the key on top and the table at idx, through a protected call; on success the value
		// replaces the key, on failure the error message is left on top and the status returned.
		public static int xlua_pgettable(IntPtr L, int idx)
		{
			KLua l = S(L);
			int t = l.AbsIndex(idx);
			l.RawGetInteger(LuaRegistry.Index, ObjectTranslatorPool.Instance.Find(L).getRef);
			l.PushCopy(t);
			l.PushCopy(-3);
			int status = (int)l.PCall(2, 1, 0);
			if (status == 0)
				l.Remove(-2);
			return status;
		}

		// t[k] = v with key and value on top and the table at idx, protected; pops key and value.
		public static int xlua_psettable(IntPtr L, int idx)
		{
			KLua l = S(L);
			int t = l.AbsIndex(idx);
			l.RawGetInteger(LuaRegistry.Index, ObjectTranslatorPool.Instance.Find(L).setRef);
			l.PushCopy(t);
			l.PushCopy(-4);
			l.PushCopy(-4);
			int status = (int)l.PCall(3, 0, 0);
			if (status == 0)
				l.Pop(2);
			return status;
		}

		// Pack/unpack of value-type fields in a raw memory block (CopyByValue).
		public static bool xlua_pack_int8_t(IntPtr buff, int offset, byte field) { Marshal.WriteByte(buff, offset, field); return true; }
		/// <summary>
		/// These pack and unpack helpers always return true and read or write at buff plus offset
		/// with no bounds check, unlike xLua's native ones, which treat buff as a struct block with
		/// a header and a stored length, address the data after that header, and return false when
		/// the field does not fit.
		/// </summary>
		public static bool xlua_unpack_int8_t(IntPtr buff, int offset, out byte field) { field = Marshal.ReadByte(buff, offset); return true; }
		public static bool xlua_pack_int16_t(IntPtr buff, int offset, short field) { Marshal.WriteInt16(buff, offset, field); return true; }
		public static bool xlua_unpack_int16_t(IntPtr buff, int offset, out short field) { field = Marshal.ReadInt16(buff, offset); return true; }
		public static bool xlua_pack_int32_t(IntPtr buff, int offset, int field) { Marshal.WriteInt32(buff, offset, field); return true; }
		public static bool xlua_unpack_int32_t(IntPtr buff, int offset, out int field) { field = Marshal.ReadInt32(buff, offset); return true; }
		public static bool xlua_pack_int64_t(IntPtr buff, int offset, long field) { Marshal.WriteInt64(buff, offset, field); return true; }
		public static bool xlua_unpack_int64_t(IntPtr buff, int offset, out long field) { field = Marshal.ReadInt64(buff, offset); return true; }
		public static bool xlua_pack_float(IntPtr buff, int offset, float field) { return xlua_pack_int32_t(buff, offset, BitConverter.SingleToInt32Bits(field)); }

		public static bool xlua_unpack_float(IntPtr buff, int offset, out float field)
		{
			field = BitConverter.Int32BitsToSingle(Marshal.ReadInt32(buff, offset));
			return true;
		}

		public static bool xlua_pack_double(IntPtr buff, int offset, double field) { return xlua_pack_int64_t(buff, offset, BitConverter.DoubleToInt64Bits(field)); }

		public static bool xlua_unpack_double(IntPtr buff, int offset, out double field)
		{
			field = BitConverter.Int64BitsToDouble(Marshal.ReadInt64(buff, offset));
			return true;
		}

		public static bool xlua_pack_decimal(IntPtr buff, int offset, ref decimal field)
		{
			int[] bits = decimal.GetBits(field);
			for (int i = 0; i < 4; i++)
				Marshal.WriteInt32(buff, offset + i * 4, bits[i]);
			return true;
		}

		public static bool xlua_unpack_decimal(IntPtr buff, int offset, out decimal field)
		{
			int[] bits = new int[4];
			for (int i = 0; i < 4; i++)
				bits[i] = Marshal.ReadInt32(buff, offset + i * 4);
			field = new decimal(bits);
			return true;
		}

		public static bool xlua_pack_float2(IntPtr buff, int offset, float f1, float f2)
		{
			return xlua_pack_float(buff, offset, f1) && xlua_pack_float(buff, offset + 4, f2);
		}

		public static bool xlua_unpack_float2(IntPtr buff, int offset, out float f1, out float f2)
		{
			xlua_unpack_float(buff, offset, out f1);
			return xlua_unpack_float(buff, offset + 4, out f2);
		}

		public static bool xlua_pack_float3(IntPtr buff, int offset, float f1, float f2, float f3)
		{
			return xlua_pack_float2(buff, offset, f1, f2) && xlua_pack_float(buff, offset + 8, f3);
		}

		public static bool xlua_unpack_float3(IntPtr buff, int offset, out float f1, out float f2, out float f3)
		{
			xlua_unpack_float2(buff, offset, out f1, out f2);
			return xlua_unpack_float(buff, offset + 8, out f3);
		}

		public static bool xlua_pack_float4(IntPtr buff, int offset, float f1, float f2, float f3, float f4)
		{
			return xlua_pack_float3(buff, offset, f1, f2, f3) && xlua_pack_float(buff, offset + 12, f4);
		}

		public static bool xlua_unpack_float4(IntPtr buff, int offset, out float f1, out float f2, out float f3, out float f4)
		{
			xlua_unpack_float3(buff, offset, out f1, out f2, out f3);
			return xlua_unpack_float(buff, offset + 12, out f4);
		}
	}
}
