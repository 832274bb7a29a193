/*
 * Registers FooExtension with a Lua state so that Lua sees only a class table: instance tables are
 * opened and closed with zero entries, and the class table holds just UnderlyingSystemType.
 * Calling the class from Lua always ends in the constructor error below.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

using System;
using XLua;

namespace XLua.CSObjectWrap
{
    public class FooExtensionWrap 
    {
	
		public static void __Register(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(FooExtension), L, translator, 0, 0, 0, 0);
			
			
			Utils.EndObjectRegister(typeof(FooExtension), L, translator, null, null,
			    null, null, null);

			// The 1 counts the single class field registered next, UnderlyingSystemType; the two
			// zeros mean no static getters or setters.
			Utils.BeginClassRegister(typeof(FooExtension), L, __CreateInstance, 1, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(FooExtension));
			
			Utils.EndClassRegister(typeof(FooExtension), L, translator);
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static int __CreateInstance(RealStatePtr L)
		{
			try {
                // luaL_error raises a Lua error rather than returning normally, so any attempt to
                // construct FooExtension from Lua fails with this message.
                return LuaAPI.luaL_error(L, "FooExtension does not have a constructor!");
            } 
            catch(Exception e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
    }
}
