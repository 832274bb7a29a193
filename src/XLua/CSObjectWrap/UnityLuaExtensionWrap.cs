/*
 * Makes the static methods of UnityLuaExtension callable from Lua through xLua. __Register adds no
 * instance members, then fills the class table with seven static functions plus an
 * UnderlyingSystemType entry. Its creator always raises a Lua error, so Lua cannot construct the
 * type. Each adapter reads its arguments from Lua stack slots 1 and 2, calls the matching static
 * method, pushes any result and returns how many values it pushed. Any C# exception becomes a Lua
 * error carrying the exception text.
 */
using UnityEngine;
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
namespace XLua.CSObjectWrap
{
    public class UnityLuaExtensionWrap
    {
		public UnityLuaExtensionWrap () {}
		
		
        public static void __Register(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// All-zero member counts leave the instance side empty, which is why EndObjectRegister
			// gets null for every member array.
			Utils.BeginObjectRegister(typeof(UnityLuaExtension), L, translator, 0, 0, 0, 0, -1);
			
			Utils.EndObjectRegister(typeof(UnityLuaExtension), L, translator, null, null, null, null, null);

			// The count of 8 is the class-table size: the seven RegisterFunc entries plus
			// UnderlyingSystemType.
			Utils.BeginClassRegister(typeof(UnityLuaExtension), L, __CreateInstance, 8, 0, 0);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ExportChildren", _m_ExportChildren_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Atan2", _m_Atan2_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetDeviceLanguageCode", _m_GetDeviceLanguageCode_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SubUtfString", _m_SubUtfString_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "IsNetworkReachble", _m_IsNetworkReachble_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetTextEx", _m_SetTextEx_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "QuereyAPPInfo", _m_QuereyAPPInfo_xlua_st_);
						
			
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(UnityLuaExtension));
			Utils.EndClassRegister(typeof(UnityLuaExtension), L, translator);
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            // Raises a Lua error instead of returning, so any attempt to call the class as a
            // constructor from Lua fails with this message.
            return LuaAPI.luaL_error(L, "UnityLuaExtension does not have a constructor!");
        }
        
		
        
		
		
		
		
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ExportChildren_xlua_st_(RealStatePtr L)
        {
            try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                // Arguments are positional: slot 1 is fetched as a Transform and slot 2 as a
                // LuaTable, and each result is cast to that type.
                UnityEngine.Transform _parent = (UnityEngine.Transform)translator.GetObject(L, 1, typeof(UnityEngine.Transform));
                LuaTable _childTable = (LuaTable)translator.GetObject(L, 2, typeof(LuaTable));
                UnityLuaExtension.ExportChildren( _parent, _childTable );
                
                
                
                // Nothing was pushed, so the Lua caller receives no return values.
                return 0;
            } catch (System.Exception e) {
				// The exception's full ToString text is appended after the "c# exception:" prefix
				// and raised as a Lua error, so the failure surfaces in the calling script.
				return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Atan2_xlua_st_(RealStatePtr L)
        {
            try {
            
			    
                // lua_tonumber yields a double that is narrowed to float before the call, so
                // precision is lost. For example, 0.1 becomes about 0.100000001, although the
                // double result is pushed back unchanged.
                float _y = (float)LuaAPI.lua_tonumber(L, 1);
                float _x = (float)LuaAPI.lua_tonumber(L, 2);
                
                    double __cl_gen_ret = UnityLuaExtension.Atan2( _y, _x );
                    LuaAPI.lua_pushnumber(L, __cl_gen_ret);
            
            
            
                return 1;
            } catch (System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetDeviceLanguageCode_xlua_st_(RealStatePtr L)
        {
            try {
            
			    
                
                    int __cl_gen_ret = UnityLuaExtension.GetDeviceLanguageCode(  );
                    // Pushed as an integer, so Lua sees an integer rather than a float.
                    LuaAPI.xlua_pushinteger(L, __cl_gen_ret);
            
            
            
                return 1;
            } catch (System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SubUtfString_xlua_st_(RealStatePtr L)
        {
            try {
            
			    
                string _text = LuaAPI.lua_tostring(L, 1);
                // The length is read as an integer; a value Lua cannot convert to one reads as 0.
                int _textLen = LuaAPI.xlua_tointeger(L, 2);
                
                    string __cl_gen_ret = UnityLuaExtension.SubUtfString( _text, _textLen );
                    LuaAPI.lua_pushstring(L, __cl_gen_ret);
            
            
            
                // One value, the string from SubUtfString, is left on the stack.
                return 1;
            } catch (System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_IsNetworkReachble_xlua_st_(RealStatePtr L)
        {
            try {
            
			    
                
                    bool __cl_gen_ret = UnityLuaExtension.IsNetworkReachble(  );
                    // The result is pushed as a Lua boolean, so scripts can test it directly.
                    LuaAPI.lua_pushboolean(L, __cl_gen_ret);
            
            
            
                return 1;
            } catch (System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SetTextEx_xlua_st_(RealStatePtr L)
        {
            try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                UnityEngine.GameObject _target = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
                string _param_0 = LuaAPI.lua_tostring(L, 2);
                // SetTextEx receives the GameObject from slot 1 and the string from slot 2;
                // nothing is returned to Lua.
                UnityLuaExtension.SetTextEx( _target, _param_0 );
                
                
                
                return 0;
            } catch (System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_QuereyAPPInfo_xlua_st_(RealStatePtr L)
        {
            try {
            
			    
                // The lookup key comes from slot 1 as a string, and the string result is pushed as
                // the single return value.
                var _key = LuaAPI.lua_tostring(L, 1);
                
                    string __cl_gen_ret = UnityLuaExtension.QuereyAPPInfo( _key );
                    LuaAPI.lua_pushstring(L, __cl_gen_ret);
            
            
            
                return 1;
            } catch (System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		
		
		
    }
}
