/*
 * Exposes UnityEngine.WaitForSeconds to Lua. __Register builds a class table that has no instance
 * members but has a constructor, and __CreateInstance answers Lua constructor calls by pushing a
 * new object or raising a Lua error.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;
    using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

    public class UnityEngineWaitForSecondsWrap
    {
        static LuaCSFunction cdo;

        public static void __Register(IntPtr L)
        {
            System.Type type = typeof(UnityEngine.WaitForSeconds);
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);

            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);

            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // __CreateInstance is registered here, so calling the class from Lua runs it.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(UnityEngine.WaitForSeconds));

            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);

                // Only a stack of exactly two slots with a number in slot 2 is accepted. For
                // example, WaitForSeconds(1.5) succeeds, while no argument or a string falls
                // through to the error below.
                if (LuaAPI.lua_gettop(L) == 2 && LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER)
                {
                    // The Lua number (a double) is narrowed to float.
                    float time = (float)LuaAPI.lua_tonumber(L, 2);
                    UnityEngine.WaitForSeconds item = new UnityEngine.WaitForSeconds(time);
                    translator.Push(L, item);
                    return 1;
                }

            }
            catch (System.Exception e)
            {
                // Any exception is turned into a Lua error carrying the exception text.
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }

            return LuaAPI.luaL_error(L, "invalid arguments to UnityEngine.WaitForSeconds constructor!");
        }
    }
}
