/*
 * Exposes the SpriteGlow component to Lua scripts through xLua. `__Register` installs one native
 * callback per property into the object's getter and setter tables, plus a class table whose
 * constructor is `__CreateInstance`. Each callback looks up the `ObjectTranslator` for the calling
 * Lua state and reads the target object from stack slot 1. It then moves one value between the Lua
 * stack and the C# property. Any C# exception is turned into a Lua error, so failures never cross
 * the native boundary as managed exceptions.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class SpriteGlowWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The counts are 0 metamethods, 0 methods, 7 getters and 6 setters, and they match the
            // registrations that follow. Renderer is read-only from Lua because it gets a getter
            // but no setter.
            Utils.BeginObjectRegister(typeof(SpriteGlow), L, translator, 0, 0, 7, 6);

            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Renderer", _g_get_Renderer);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "GlowColor", _g_get_GlowColor);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "GlowBrightness", _g_get_GlowBrightness);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "OutlineWidth", _g_get_OutlineWidth);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "AlphaThreshold", _g_get_AlphaThreshold);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "DrawOutside", _g_get_DrawOutside);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "EnableInstancing", _g_get_EnableInstancing);

            Utils.RegisterFunc(L, Utils.SETTER_IDX, "GlowColor", _s_set_GlowColor);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "GlowBrightness", _s_set_GlowBrightness);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "OutlineWidth", _s_set_OutlineWidth);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "AlphaThreshold", _s_set_AlphaThreshold);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "DrawOutside", _s_set_DrawOutside);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "EnableInstancing", _s_set_EnableInstancing);
            Utils.EndObjectRegister(typeof(SpriteGlow), L, translator, null, null, null, null, null);

            // The trailing 1 counts the single class field, UnderlyingSystemType, registered next.
            // There are no static getters or setters.
            Utils.BeginClassRegister(typeof(SpriteGlow), L, __CreateInstance, 1, 0, 0);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(SpriteGlow));

            Utils.EndClassRegister(typeof(SpriteGlow), L, translator);
        }

        /// <summary>
        /// The attribute lets this static method be handed to native Lua as a callback under AOT
        /// compilation. Every callback in this class carries it.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Construction succeeds only with exactly one value on the Lua stack. Any other
                // count falls out of the try and reaches the invalid-arguments error.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    SpriteGlow instance = new SpriteGlow();
                    translator.Push(L, instance);
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                // `luaL_error` raises a Lua error that carries the full exception text after the
                // "c# exception:" prefix. The int return only satisfies the callback signature.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to SpriteGlow constructor!");
        }

        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Renderer(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 is the object the property was accessed on. A wrong type fails the cast,
                // and a null target fails on the property access. Both cases end up in the catch
                // and become Lua errors.
                SpriteGlow target = (SpriteGlow)translator.FastGetCSObj(L, 1);
                // Renderer goes through the general `Push`, so Lua receives an object reference
                // rather than a copied value.
                translator.Push(L, target.Renderer);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Getters return 1, telling Lua that one result was pushed.
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_GlowColor(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpriteGlow target = (SpriteGlow)translator.FastGetCSObj(L, 1);
                // Color uses the translator's dedicated Color push instead of the general `Push`
                // path.
                translator.PushUnityEngineColor(L, target.GlowColor);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_GlowBrightness(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpriteGlow target = (SpriteGlow)translator.FastGetCSObj(L, 1);
                // The float widens to a Lua number without loss.
                LuaAPI.lua_pushnumber(L, target.GlowBrightness);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_OutlineWidth(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpriteGlow target = (SpriteGlow)translator.FastGetCSObj(L, 1);
                // OutlineWidth is pushed as a Lua integer, not a float number.
                LuaAPI.xlua_pushinteger(L, target.OutlineWidth);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_AlphaThreshold(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpriteGlow target = (SpriteGlow)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, target.AlphaThreshold);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_DrawOutside(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpriteGlow target = (SpriteGlow)translator.FastGetCSObj(L, 1);
                // Pushed as a real Lua boolean, so Lua sees true or false rather than 1 or 0.
                LuaAPI.lua_pushboolean(L, target.DrawOutside);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_EnableInstancing(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpriteGlow target = (SpriteGlow)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushboolean(L, target.EnableInstancing);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_GlowColor(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpriteGlow target = (SpriteGlow)translator.FastGetCSObj(L, 1);
                UnityEngine.Color gen_value;
                // The value for a setter sits in slot 2, just after the target. `translator.Get`
                // converts it into a `UnityEngine.Color` struct, which is then copied into the
                // property.
                translator.Get(L, 2, out gen_value);
                target.GlowColor = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Setters return 0 because they push nothing back to Lua.
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_GlowBrightness(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpriteGlow target = (SpriteGlow)translator.FastGetCSObj(L, 1);
                // `lua_tonumber` yields a double that is narrowed to float. For example, 0.1
                // becomes 0.100000001.
                target.GlowBrightness = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_OutlineWidth(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpriteGlow target = (SpriteGlow)translator.FastGetCSObj(L, 1);
                // The Lua value is read as an integer and assigned directly to OutlineWidth.
                target.OutlineWidth = LuaAPI.xlua_tointeger(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_AlphaThreshold(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpriteGlow target = (SpriteGlow)translator.FastGetCSObj(L, 1);
                target.AlphaThreshold = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_DrawOutside(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpriteGlow target = (SpriteGlow)translator.FastGetCSObj(L, 1);
                // Lua truthiness applies here: only nil and false give false, so passing 0 from
                // Lua sets DrawOutside to true.
                target.DrawOutside = LuaAPI.lua_toboolean(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_EnableInstancing(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpriteGlow target = (SpriteGlow)translator.FastGetCSObj(L, 1);
                // Same truthiness rule as DrawOutside. An omitted argument reads as nil and
                // therefore disables instancing.
                target.EnableInstancing = LuaAPI.lua_toboolean(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
    }
}
