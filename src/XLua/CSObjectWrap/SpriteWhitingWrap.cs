/*
 * Exposes SpriteWhiting to Lua through xLua. It registers three instance methods and a constructor
 * but no properties. Each method callback resolves the translator for the Lua state, takes the
 * target from stack slot 1, and forwards any argument to the matching C# method. Managed
 * exceptions are reported back as Lua errors.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class SpriteWhitingWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The counts are 0 metamethods, 3 methods, 0 getters and 0 setters, so Lua can call
            // methods on the object but cannot read or write fields through this wrapper.
            Utils.BeginObjectRegister(typeof(SpriteWhiting), L, translator, 0, 3, 0, 0);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ChangeWhite", _m_ChangeWhite);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Stop", _m_Stop);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Play", _m_Play);
            Utils.EndObjectRegister(typeof(SpriteWhiting), L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(typeof(SpriteWhiting), L, __CreateInstance, 1, 0, 0);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(SpriteWhiting));

            Utils.EndClassRegister(typeof(SpriteWhiting), L, translator);
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only a call with exactly one stack value constructs. Any other count reaches the
                // invalid-arguments error.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    SpriteWhiting instance = new SpriteWhiting();
                    translator.Push(L, instance);
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to SpriteWhiting constructor!");
        }
        
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ChangeWhite(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpriteWhiting target = (SpriteWhiting)translator.FastGetCSObj(L, 1);
                // Slot 2 holds the amount. It is read as a double and narrowed to float, and a
                // non-numeric value reads as 0.
                float amount = (float)LuaAPI.lua_tonumber(L, 2);
                
                target.ChangeWhite( amount );
                
                // The method returns nothing to Lua, so zero results are reported.
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Stop(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpriteWhiting target = (SpriteWhiting)translator.FastGetCSObj(L, 1);
                
                // Stop and Play take no arguments. Any extra Lua arguments beyond the target are
                // ignored.
                target.Stop(  );
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Play(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpriteWhiting target = (SpriteWhiting)translator.FastGetCSObj(L, 1);
                
                target.Play(  );
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
    }
}
