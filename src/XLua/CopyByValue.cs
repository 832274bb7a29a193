/*
 * Moves value types between Lua and C# in two ways: reading a Lua table's named fields into a
 * fresh struct, and writing struct fields into or reading them out of a native buffer at fixed
 * byte offsets. The composite overloads are built from the one-field overloads at the end, which
 * forward to the native pack and unpack calls; unsigned types reuse the signed native calls
 * through casts. Table reading loads each field onto the stack slot just above the original top,
 * reads it, then pops it. Buffer methods stop at the first failed field and return false.
 */
using System;

namespace XLua
{
    public static partial class CopyByValue
    {
        /// <summary>
        /// Fills a Pedding from the Lua table at idx; a missing "c" field leaves c at its default
        /// of zero.
        /// </summary>
        public static void UnPack(ObjectTranslator translator, System.IntPtr L, int idx, out XLuaTest.Pedding val)
        {
            val = new XLuaTest.Pedding();
            // The stack height before any field is loaded; the loaded field value is then expected
            // at top + 1.
            int top = LuaDLL.Lua.lua_gettop(L);
            if (Utils.LoadField(L, idx, "c"))
            {
                // Reads the field as a byte from the slot LoadField filled, one above the saved
                // top.
                translator.Get<System.Byte>(L, top + 1, out val.c);
            }
            // The pop runs whatever LoadField returned, pairing each load with one pop so the
            // stack returns to its starting height.
            LuaDLL.Lua.lua_pop(L, 1);
        }
        /// <summary>
        /// Writes the single byte field at offset itself; the result is the primitive byte Pack's
        /// result.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, XLuaTest.Pedding field)
        {
            if (!Pack(buff, offset, field.c))
            {
                return false;
            }
            return true;
        }
        public static bool UnPack(System.IntPtr buff, int offset, out XLuaTest.Pedding field)
        {
            // The out parameter is set first, so a failed read still hands back a zeroed Pedding
            // alongside false.
            field = new XLuaTest.Pedding();
            if (!UnPack(buff, offset, out field.c))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads four named fields in order a, b, c, e; a and b go through the Int32 reader, while
        /// c and e use the Get overload picked by their declared types. Each field is optional and
        /// keeps its default when LoadField returns false.
        /// </summary>
        public static void UnPack(ObjectTranslator translator, System.IntPtr L, int idx, out XLuaTest.MyStruct val)
        {
            val = new XLuaTest.MyStruct();
            int top = LuaDLL.Lua.lua_gettop(L);
            if (Utils.LoadField(L, idx, "a"))
            {
                translator.Get<System.Int32>(L, top + 1, out val.a);
            }
            LuaDLL.Lua.lua_pop(L, 1);
            // Every field reuses slot top + 1, which works only because the previous field was
            // popped just before.
            if (Utils.LoadField(L, idx, "b"))
            {
                translator.Get<System.Int32>(L, top + 1, out val.b);
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "c"))
            {
                translator.Get(L, top + 1, out val.c);
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "e"))
            {
                translator.Get(L, top + 1, out val.e);
            }
            LuaDLL.Lua.lua_pop(L, 1);
        }
        /// <summary>
        /// Lays out a at offset+0 and b at offset+4 as 4-byte ints, then c at offset+8 and e at
        /// offset+24, so the span from 8 to 24 (16 bytes) is where c's packing goes; for offset 0
        /// the fields start at 0, 4, 8 and 24.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, XLuaTest.MyStruct field)
        {
            // A false from any field stops the method at once; later fields are not written.
            if (!Pack(buff, offset, field.a))
            {
                return false;
            }
            if (!Pack(buff, offset + 4, field.b))
            {
                return false;
            }
            if (!Pack(buff, offset + 8, field.c))
            {
                return false;
            }
            if (!Pack(buff, offset + 24, field.e))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads the same offsets Pack writes (0, 4, 8, 24 from offset), so both methods must
        /// change together if the layout changes.
        /// </summary>
        public static bool UnPack(System.IntPtr buff, int offset, out XLuaTest.MyStruct field)
        {
            field = new XLuaTest.MyStruct();
            // On failure the fields read so far stay set and the rest remain default, with false
            // returned.
            if (!UnPack(buff, offset, out field.a))
            {
                return false;
            }
            if (!UnPack(buff, offset + 4, out field.b))
            {
                return false;
            }
            if (!UnPack(buff, offset + 8, out field.c))
            {
                return false;
            }
            if (!UnPack(buff, offset + 24, out field.e))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads x and y as Int32 fields from the Lua table; absent fields stay zero.
        /// </summary>
        public static void UnPack(ObjectTranslator translator, System.IntPtr L, int idx, out PushAsTableStruct val)
        {
            val = new PushAsTableStruct();
            int top = LuaDLL.Lua.lua_gettop(L);
            if (Utils.LoadField(L, idx, "x"))
            {
                translator.Get<System.Int32>(L, top + 1, out val.x);
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "y"))
            {
                translator.Get<System.Int32>(L, top + 1, out val.y);
            }
            LuaDLL.Lua.lua_pop(L, 1);
        }
        /// <summary>
        /// x goes at offset and y at offset+4, one 4-byte int each; with offset 16, x lands at 16
        /// and y at 20.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, PushAsTableStruct field)
        {
            if (!Pack(buff, offset, field.x))
            {
                return false;
            }
            if (!Pack(buff, offset + 4, field.y))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Mirrors Pack: x from offset, y from offset+4; stops with false at the first failed read.
        /// </summary>
        public static bool UnPack(System.IntPtr buff, int offset, out PushAsTableStruct field)
        {
            field = new PushAsTableStruct();
            if (!UnPack(buff, offset, out field.x))
            {
                return false;
            }
            if (!UnPack(buff, offset + 4, out field.y))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads x and y as Single from the table at idx; a table lacking y yields a vector with y
        /// = 0.
        /// </summary>
        public static void UnPack(ObjectTranslator translator, System.IntPtr L, int idx, out UnityEngine.Vector2 val)
        {
            val = new UnityEngine.Vector2();
            int top = LuaDLL.Lua.lua_gettop(L);
            if (Utils.LoadField(L, idx, "x"))
            {
                translator.Get<System.Single>(L, top + 1, out val.x);
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "y"))
            {
                translator.Get<System.Single>(L, top + 1, out val.y);
            }
            LuaDLL.Lua.lua_pop(L, 1);
        }
        /// <summary>
        /// Writes both components in one native call instead of two float packs, in x then y order.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, UnityEngine.Vector2 field)
        {
            if (!LuaDLL.Lua.xlua_pack_float2(buff, offset, field.x, field.y))
            {
                return false;
            }
            return true;
        }
        public static bool UnPack(System.IntPtr buff, int offset, out UnityEngine.Vector2 field)
        {
            field = new UnityEngine.Vector2();
            // Locals receive the native results; the struct is touched only after the call reports
            // success.
            float x = 0;
            float y = 0;
            // On failure the method returns false and field stays the zero vector set above.
            if (!LuaDLL.Lua.xlua_unpack_float2(buff, offset, out x, out y))
            {
                return false;
            }
            field.x = x;
            field.y = y;
            return true;
        }
        /// <summary>
        /// Same field-by-field table read as Vector2, extended with z; each missing component keeps
        /// zero.
        /// </summary>
        public static void UnPack(ObjectTranslator translator, System.IntPtr L, int idx, out UnityEngine.Vector3 val)
        {
            val = new UnityEngine.Vector3();
            int top = LuaDLL.Lua.lua_gettop(L);
            if (Utils.LoadField(L, idx, "x"))
            {
                translator.Get<System.Single>(L, top + 1, out val.x);
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "y"))
            {
                translator.Get<System.Single>(L, top + 1, out val.y);
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "z"))
            {
                translator.Get<System.Single>(L, top + 1, out val.z);
            }
            LuaDLL.Lua.lua_pop(L, 1);
        }
        /// <summary>
        /// One native call writes x, y, z in that order, which is the 12-byte layout the Ray and
        /// Bounds overloads rely on.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, UnityEngine.Vector3 field)
        {
            if (!LuaDLL.Lua.xlua_pack_float3(buff, offset, field.x, field.y, field.z))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads three floats in x, y, z order and copies them in only when the native read
        /// succeeds.
        /// </summary>
        public static bool UnPack(System.IntPtr buff, int offset, out UnityEngine.Vector3 field)
        {
            field = new UnityEngine.Vector3();
            float x = 0;
            float y = 0;
            float z = 0;
            if (!LuaDLL.Lua.xlua_unpack_float3(buff, offset, out x, out y, out z))
            {
                return false;
            }
            field.x = x;
            field.y = y;
            field.z = z;
            return true;
        }
        /// <summary>
        /// Reads x, y, z, w as Single; missing entries keep zero, so a table holding only x gives
        /// (x, 0, 0, 0).
        /// </summary>
        public static void UnPack(ObjectTranslator translator, System.IntPtr L, int idx, out UnityEngine.Vector4 val)
        {
            val = new UnityEngine.Vector4();
            int top = LuaDLL.Lua.lua_gettop(L);
            if (Utils.LoadField(L, idx, "x"))
            {
                translator.Get<System.Single>(L, top + 1, out val.x);
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "y"))
            {
                translator.Get<System.Single>(L, top + 1, out val.y);
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "z"))
            {
                translator.Get<System.Single>(L, top + 1, out val.z);
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "w"))
            {
                translator.Get<System.Single>(L, top + 1, out val.w);
            }
            LuaDLL.Lua.lua_pop(L, 1);
        }
        /// <summary>
        /// Writes the four components with the native four-float call in x, y, z, w order.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, UnityEngine.Vector4 field)
        {
            if (!LuaDLL.Lua.xlua_pack_float4(buff, offset, field.x, field.y, field.z, field.w))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Unpacks four floats and assigns them only after success; a failed read returns false
        /// with a zero Vector4.
        /// </summary>
        public static bool UnPack(System.IntPtr buff, int offset, out UnityEngine.Vector4 field)
        {
            field = new UnityEngine.Vector4();
            float x = 0;
            float y = 0;
            float z = 0;
            float w = 0;
            if (!LuaDLL.Lua.xlua_unpack_float4(buff, offset, out x, out y, out z, out w))
            {
                return false;
            }
            field.x = x;
            field.y = y;
            field.z = z;
            field.w = w;
            return true;
        }
        /// <summary>
        /// The Lua table uses the keys r, g, b and a, not x, y, z, w; an absent a leaves alpha at
        /// zero rather than one.
        /// </summary>
        public static void UnPack(ObjectTranslator translator, System.IntPtr L, int idx, out UnityEngine.Color val)
        {
            val = new UnityEngine.Color();
            int top = LuaDLL.Lua.lua_gettop(L);
            if (Utils.LoadField(L, idx, "r"))
            {
                translator.Get<System.Single>(L, top + 1, out val.r);
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "g"))
            {
                translator.Get<System.Single>(L, top + 1, out val.g);
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "b"))
            {
                translator.Get<System.Single>(L, top + 1, out val.b);
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "a"))
            {
                translator.Get<System.Single>(L, top + 1, out val.a);
            }
            LuaDLL.Lua.lua_pop(L, 1);
        }
        /// <summary>
        /// Colour channels go through the same four-float call as Vector4, in r, g, b, a order, so
        /// the buffer layout matches a Vector4 of those values.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, UnityEngine.Color field)
        {
            if (!LuaDLL.Lua.xlua_pack_float4(buff, offset, field.r, field.g, field.b, field.a))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads four floats and maps them to r, g, b, a in that order, mirroring Pack.
        /// </summary>
        public static bool UnPack(System.IntPtr buff, int offset, out UnityEngine.Color field)
        {
            field = new UnityEngine.Color();
            float r = 0;
            float g = 0;
            float b = 0;
            float a = 0;
            if (!LuaDLL.Lua.xlua_unpack_float4(buff, offset, out r, out g, out b, out a))
            {
                return false;
            }
            field.r = r;
            field.g = g;
            field.b = b;
            field.a = a;
            return true;
        }
        /// <summary>
        /// Reads x, y, z, w as Single; a table missing w leaves w at zero, so the result is not the
        /// identity rotation unless w is given.
        /// </summary>
        public static void UnPack(ObjectTranslator translator, System.IntPtr L, int idx, out UnityEngine.Quaternion val)
        {
            val = new UnityEngine.Quaternion();
            int top = LuaDLL.Lua.lua_gettop(L);
            if (Utils.LoadField(L, idx, "x"))
            {
                translator.Get<System.Single>(L, top + 1, out val.x);
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "y"))
            {
                translator.Get<System.Single>(L, top + 1, out val.y);
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "z"))
            {
                translator.Get<System.Single>(L, top + 1, out val.z);
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "w"))
            {
                translator.Get<System.Single>(L, top + 1, out val.w);
            }
            LuaDLL.Lua.lua_pop(L, 1);
        }
        /// <summary>
        /// Packs the quaternion components in x, y, z, w order through the four-float call.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, UnityEngine.Quaternion field)
        {
            if (!LuaDLL.Lua.xlua_pack_float4(buff, offset, field.x, field.y, field.z, field.w))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Mirrors Pack; on failure field stays all zero, which is not the identity quaternion.
        /// </summary>
        public static bool UnPack(System.IntPtr buff, int offset, out UnityEngine.Quaternion field)
        {
            field = new UnityEngine.Quaternion();
            float x = 0;
            float y = 0;
            float z = 0;
            float w = 0;
            if (!LuaDLL.Lua.xlua_unpack_float4(buff, offset, out x, out y, out z, out w))
            {
                return false;
            }
            field.x = x;
            field.y = y;
            field.z = z;
            field.w = w;
            return true;
        }
        /// <summary>
        /// origin and direction are properties, so each is read into a local and assigned back
        /// afterwards.
        /// </summary>
        public static void UnPack(ObjectTranslator translator, System.IntPtr L, int idx, out UnityEngine.Ray val)
        {
            val = new UnityEngine.Ray();
            int top = LuaDLL.Lua.lua_gettop(L);
            if (Utils.LoadField(L, idx, "origin"))
            {
                // A property cannot be passed as an out argument, hence the copy, fill and
                // write-back.
                var temp71 = val.origin;
                translator.Get(L, top + 1, out temp71);
                val.origin = temp71;
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "direction"))
            {
                var temp116 = val.direction;
                translator.Get(L, top + 1, out temp116);
                val.direction = temp116;
            }
            LuaDLL.Lua.lua_pop(L, 1);
        }
        /// <summary>
        /// origin takes three 4-byte floats at offset, so direction starts at offset+12; for offset
        /// 0 direction occupies bytes 12 to 23.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, UnityEngine.Ray field)
        {
            if (!Pack(buff, offset, field.origin))
            {
                return false;
            }
            if (!Pack(buff, offset + 12, field.direction))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads origin then direction from the same offsets Pack uses, routing each through a
        /// local because both are properties.
        /// </summary>
        public static bool UnPack(System.IntPtr buff, int offset, out UnityEngine.Ray field)
        {
            field = new UnityEngine.Ray();
            var temp599 = field.origin;
            if (!UnPack(buff, offset, out temp599))
            {
                return false;
            }
            // Assigned only after a successful read; a failed origin read returns with origin
            // still at its default.
            field.origin = temp599;
            var temp619 = field.direction;
            if (!UnPack(buff, offset + 12, out temp619))
            {
                return false;
            }
            field.direction = temp619;
            return true;
        }
        /// <summary>
        /// Reads the table keys center and extents, each as a Vector3, through locals because both
        /// are properties.
        /// </summary>
        public static void UnPack(ObjectTranslator translator, System.IntPtr L, int idx, out UnityEngine.Bounds val)
        {
            val = new UnityEngine.Bounds();
            int top = LuaDLL.Lua.lua_gettop(L);
            if (Utils.LoadField(L, idx, "center"))
            {
                var temp106 = val.center;
                translator.Get(L, top + 1, out temp106);
                val.center = temp106;
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "extents"))
            {
                var temp153 = val.extents;
                translator.Get(L, top + 1, out temp153);
                val.extents = temp153;
            }
            LuaDLL.Lua.lua_pop(L, 1);
        }
        /// <summary>
        /// center fills 12 bytes from offset, so extents begins at offset+12.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, UnityEngine.Bounds field)
        {
            if (!Pack(buff, offset, field.center))
            {
                return false;
            }
            if (!Pack(buff, offset + 12, field.extents))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Mirrors Pack with center at offset and extents at offset+12, stopping with false on the
        /// first failed read.
        /// </summary>
        public static bool UnPack(System.IntPtr buff, int offset, out UnityEngine.Bounds field)
        {
            field = new UnityEngine.Bounds();
            var temp604 = field.center;
            if (!UnPack(buff, offset, out temp604))
            {
                return false;
            }
            field.center = temp604;
            var temp624 = field.extents;
            if (!UnPack(buff, offset + 12, out temp624))
            {
                return false;
            }
            field.extents = temp624;
            return true;
        }
        /// <summary>
        /// Reads origin and direction as Vector2 values through locals, as both are properties.
        /// </summary>
        public static void UnPack(ObjectTranslator translator, System.IntPtr L, int idx, out UnityEngine.Ray2D val)
        {
            val = new UnityEngine.Ray2D();
            int top = LuaDLL.Lua.lua_gettop(L);
            if (Utils.LoadField(L, idx, "origin"))
            {
                var temp40 = val.origin;
                translator.Get(L, top + 1, out temp40);
                val.origin = temp40;
            }
            LuaDLL.Lua.lua_pop(L, 1);
            if (Utils.LoadField(L, idx, "direction"))
            {
                var temp86 = val.direction;
                translator.Get(L, top + 1, out temp86);
                val.direction = temp86;
            }
            LuaDLL.Lua.lua_pop(L, 1);
        }
        /// <summary>
        /// origin is two 4-byte floats, so direction sits at offset+8 rather than the +12 used by
        /// the 3D Ray.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, UnityEngine.Ray2D field)
        {
            if (!Pack(buff, offset, field.origin))
            {
                return false;
            }
            if (!Pack(buff, offset + 8, field.direction))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads origin from offset and direction from offset+8, matching the Ray2D Pack layout.
        /// </summary>
        public static bool UnPack(System.IntPtr buff, int offset, out UnityEngine.Ray2D field)
        {
            field = new UnityEngine.Ray2D();
            var temp258 = field.origin;
            if (!UnPack(buff, offset, out temp258))
            {
                return false;
            }
            field.origin = temp258;
            var temp278 = field.direction;
            if (!UnPack(buff, offset + 8, out temp278))
            {
                return false;
            }
            field.direction = temp278;
            return true;
        }
        /// <summary>
        /// The lowest-level byte writer; every one-byte field above ends here.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, byte field)
        {
            return LuaDLL.Lua.xlua_pack_int8_t(buff, offset, field);
        }
        public static bool UnPack(System.IntPtr buff, int offset, out byte field)
        {
            return LuaDLL.Lua.xlua_unpack_int8_t(buff, offset, out field);
        }
        /// <summary>
        /// The signed byte is cast to byte so the 8-bit pattern is kept: -1 is written as 255.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, sbyte field)
        {
            return LuaDLL.Lua.xlua_pack_int8_t(buff, offset, (byte)field);
        }
        /// <summary>
        /// Reverses the cast: 255 read from the buffer comes back as -1. field is assigned even
        /// when result is false.
        /// </summary>
        public static bool UnPack(System.IntPtr buff, int offset, out sbyte field)
        {
            byte ufield;
            bool result = LuaDLL.Lua.xlua_unpack_int8_t(buff, offset, out ufield);
            field = (sbyte)ufield;
            return result;
        }
        public static bool Pack(System.IntPtr buff, int offset, short field)
        {
            return LuaDLL.Lua.xlua_pack_int16_t(buff, offset, field);
        }
        public static bool UnPack(System.IntPtr buff, int offset, out short field)
        {
            return LuaDLL.Lua.xlua_unpack_int16_t(buff, offset, out field);
        }
        /// <summary>
        /// Reuses the 16-bit signed call; 65535 casts to -1 as a short and keeps its bits.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, ushort field)
        {
            return LuaDLL.Lua.xlua_pack_int16_t(buff, offset, (short)field);
        }
        /// <summary>
        /// Casting back turns the stored -1 into 65535 again, since both casts only reinterpret the
        /// 16 bits.
        /// </summary>
        public static bool UnPack(System.IntPtr buff, int offset, out ushort field)
        {
            short ufield;
            bool result = LuaDLL.Lua.xlua_unpack_int16_t(buff, offset, out ufield);
            field = (ushort)ufield;
            return result;
        }
        public static bool Pack(System.IntPtr buff, int offset, int field)
        {
            return LuaDLL.Lua.xlua_pack_int32_t(buff, offset, field);
        }
        public static bool UnPack(System.IntPtr buff, int offset, out int field)
        {
            return LuaDLL.Lua.xlua_unpack_int32_t(buff, offset, out field);
        }
        /// <summary>
        /// Reuses the 32-bit signed call; 4294967295 becomes -1 on the way in.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, uint field)
        {
            return LuaDLL.Lua.xlua_pack_int32_t(buff, offset, (int)field);
        }
        /// <summary>
        /// The cast back restores 4294967295 from -1, so round trips keep every 32-bit value.
        /// </summary>
        public static bool UnPack(System.IntPtr buff, int offset, out uint field)
        {
            int ufield;
            bool result = LuaDLL.Lua.xlua_unpack_int32_t(buff, offset, out ufield);
            field = (uint)ufield;
            return result;
        }
        public static bool Pack(System.IntPtr buff, int offset, long field)
        {
            return LuaDLL.Lua.xlua_pack_int64_t(buff, offset, field);
        }
        public static bool UnPack(System.IntPtr buff, int offset, out long field)
        {
            return LuaDLL.Lua.xlua_unpack_int64_t(buff, offset, out field);
        }
        /// <summary>
        /// Reuses the 64-bit signed call through a cast, keeping all 64 bits.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, ulong field)
        {
            return LuaDLL.Lua.xlua_pack_int64_t(buff, offset, (long)field);
        }
        /// <summary>
        /// Casts the signed result back, so a stored -1 returns as ulong.MaxValue.
        /// </summary>
        public static bool UnPack(System.IntPtr buff, int offset, out ulong field)
        {
            long ufield;
            bool result = LuaDLL.Lua.xlua_unpack_int64_t(buff, offset, out ufield);
            field = (ulong)ufield;
            return result;
        }
        /// <summary>
        /// Writes one 4-byte float; the Vector types use the multi-float calls instead of repeating
        /// this.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, float field)
        {
            return LuaDLL.Lua.xlua_pack_float(buff, offset, field);
        }
        public static bool UnPack(System.IntPtr buff, int offset, out float field)
        {
            return LuaDLL.Lua.xlua_unpack_float(buff, offset, out field);
        }
        /// <summary>
        /// Writes one double through the native double packer.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, double field)
        {
            return LuaDLL.Lua.xlua_pack_double(buff, offset, field);
        }
        public static bool UnPack(System.IntPtr buff, int offset, out double field)
        {
            return LuaDLL.Lua.xlua_unpack_double(buff, offset, out field);
        }
        /// <summary>
        /// Passes the decimal by ref to the native packer rather than by value.
        /// </summary>
        public static bool Pack(System.IntPtr buff, int offset, decimal field)
        {
            return LuaDLL.Lua.xlua_pack_decimal(buff, offset, ref field);
        }
        /// <summary>
        /// True for value types that are neither enums nor primitives: a Vector3 or MyStruct
        /// passes, while int and any enum do not.
        /// </summary>
        public static bool IsStruct(System.Type type)
        {
            return type.IsValueType() && !type.IsEnum() && !type.IsPrimitive();
        }
    }
}
