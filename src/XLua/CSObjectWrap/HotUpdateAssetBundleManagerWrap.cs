/*
 * Exposes the static members of HotUpdate.AssetBundleManager to Lua through the class table only:
 * the instance tables are opened and closed with no entries, and constructing the class from Lua
 * raises an error. The two registered callbacks read their arguments from the Lua stack, call the
 * matching static method, push any result and turn a .NET exception into a Lua error.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

using System;
using XLua;

namespace XLua.CSObjectWrap
{
    public class HotUpdateAssetBundleManagerWrap 
    {
	
		public static void __Register(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(HotUpdate.AssetBundleManager), L, translator, 0, 0, 0, 0);
			
			
			Utils.EndObjectRegister(typeof(HotUpdate.AssetBundleManager), L, translator, null, null,
			    null, null, null);

			// 3 counts the class fields: the two static functions below plus UnderlyingSystemType;
			// there are no static getters or setters.
			Utils.BeginClassRegister(typeof(HotUpdate.AssetBundleManager), L, __CreateInstance, 3, 0, 0);
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "UseExternalStoreResource", _m_UseExternalStoreResource_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "LoadLuaFile", _m_LoadLuaFile_xlua_st_);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(HotUpdate.AssetBundleManager));
			
			
			Utils.EndClassRegister(typeof(HotUpdate.AssetBundleManager), L, translator);
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static int __CreateInstance(RealStatePtr L)
		{
			try {
                // luaL_error raises a Lua error instead of returning, so any constructor call from
                // Lua fails.
                return LuaAPI.luaL_error(L, "HotUpdate.AssetBundleManager does not have a constructor!");
            } 
            catch(Exception e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_UseExternalStoreResource_xlua_st_(RealStatePtr L)
        {
            try {
                {
                    
                    // No arguments are read from the stack and nothing is pushed, so 0 results.
                    HotUpdate.AssetBundleManager.UseExternalStoreResource(  );
                    
                    
                    
                    return 0;
                }
                
            } 
            catch(Exception e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_LoadLuaFile_xlua_st_(RealStatePtr L)
        {
            try {
            
                
                {
                    // The path at index 1 is read as a string without a count or type check.
                    string _abPath = LuaAPI.lua_tostring(L, 1);
                    
                        string gen_ret = HotUpdate.AssetBundleManager.LoadLuaFile( _abPath );
                        // The method's string result is pushed back to Lua as one result.
                        LuaAPI.lua_pushstring(L, gen_ret);
                        
                        
                        
                        return 1;
                }
                
            } 
            catch(Exception e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
		
		
		
		
    }
}
