/*
 * Exposes GameEngine to Lua by filling the instance method, getter and setter tables and then the
 * class table, each entry pointing at a static callback in this class. Every callback reads its
 * arguments from the Lua stack of state L, calls the matching GameEngine member, pushes any result
 * and returns how many values it left for Lua. A .NET exception inside a callback is caught and
 * raised as a Lua error carrying the exception text. The ObjectTranslator found for the state
 * converts C# objects such as LuaEnv, LuaFunction and GameObject between the two sides.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

using System;
using XLua;

namespace XLua.CSObjectWrap
{
    public class GameEngineWrap 
    {
	
		public static void __Register(RealStatePtr L)
		{
		    // The translator tied to this Lua state; every conversion of a C# object during
		    // registration goes through it.
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// The trailing counts (0 metamethods, 1 method, 1 getter, 1 setter) match the three
			// RegisterFunc calls before EndObjectRegister; keep them in step when adding instance
			// members.
			Utils.BeginObjectRegister(typeof(GameEngine), L, translator, 0, 1, 1, 1);
			// Instance members receive the object itself at stack index 1, so Lua calls this with
			// colon syntax on a GameEngine object.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "BeginCheckVersion", _m_BeginCheckVersion);
            
			// isCrypt is both readable and writable from Lua, so it gets one entry here and one in
			// the setter table.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "isCrypt", _g_get_isCrypt);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "isCrypt", _s_set_isCrypt);
            
			// Closes the instance tables; everything registered since BeginObjectRegister applies
			// to GameEngine objects, not to the class table.
			Utils.EndObjectRegister(typeof(GameEngine), L, translator, null, null,
			    null, null, null);

			// 12 counts the class-level fields: the 11 static functions below plus
			// UnderlyingSystemType; the two 1s are the static getter and setter for m_luaEnv.
			Utils.BeginClassRegister(typeof(GameEngine), L, __CreateInstance, 12, 1, 1);
			
			
			// Static functions live in the class table and are called with dot syntax, so their
			// first argument sits at stack index 1, with no object before it.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "InitAll", _m_InitAll_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "RegistAllEvent", _m_RegistAllEvent_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ClearAll", _m_ClearAll_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "RestartGame", _m_RestartGame_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "OnNetworkMsg", _m_OnNetworkMsg_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetLuaEnv", _m_GetLuaEnv_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetText", _m_GetText_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "HandleTouchMove", _m_HandleTouchMove_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "HandleTouchPress", _m_HandleTouchPress_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "HandleTouchHold", _m_HandleTouchHold_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "HandleTouchRelease", _m_HandleTouchRelease_xlua_st_);
			// Lets Lua read the System.Type of GameEngine from the class table.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(GameEngine));
			
			                    // m_luaEnv is static, so it is reached through the class getter
			                    // and setter tables rather than through instances.
			                    Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "m_luaEnv", _g_get_m_luaEnv);
                
			                    Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "m_luaEnv", _s_set_m_luaEnv);
            
			// Completes the class table opened by BeginClassRegister, so every class-level
			// registration has to come before this call.
			Utils.EndClassRegister(typeof(GameEngine), L, translator);
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static int __CreateInstance(RealStatePtr L)
		{
			try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                // When Lua calls the class like a function, the called class value comes first on
                // the stack, so exactly 1 value means no constructor arguments; GameEngine(x) has
                // 2 and falls through to the error below.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    GameEngine gen_ret = new GameEngine();
					// The new object is handed to Lua through the translator, and returning 1
					// tells Lua one result was pushed.
					translator.Push(L, gen_ret);
                    return 1;
                }
                
            } 
            catch(Exception e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			
			// Reached only when the argument count didn't match; luaL_error raises the Lua error
			// instead of returning normally.
			return LuaAPI.luaL_error(L, "invalid arguments to GameEngine constructor!");
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_BeginCheckVersion(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The cast throws if index 1 holds something other than a GameEngine, and the
                // catch below turns that into a Lua error.
                GameEngine gen_to_be_invoked = (GameEngine)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    // The callback at index 2 is converted to a LuaFunction with no earlier count
                    // or type check.
                    LuaFunction _func = (LuaFunction)translator.GetObject(L, 2, typeof(LuaFunction));
                    
                    gen_to_be_invoked.BeginCheckVersion( _func );
                    
                    
                    // BeginCheckVersion returns nothing, so no values are pushed and 0 is
                    // returned.
                    return 0;
                }
                
            } 
            catch(Exception e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_InitAll_xlua_st_(RealStatePtr L)
        {
            try {
            
                // InitAll has two overloads, chosen here by argument count and Lua type.
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                // Only a real Lua boolean selects this overload; InitAll(1) or InitAll("true")
                // matches neither branch and ends in the invalid-arguments error.
                if(gen_param_count == 1&& LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TBOOLEAN)
                {
                    bool _isStreamingAssets = LuaAPI.lua_toboolean(L, 1);
                    GameEngine.InitAll( _isStreamingAssets );
                    
                    
                    return 0;
                }
                // With no arguments the parameterless overload runs.
                if(gen_param_count == 0)
                {
                    
                        GameEngine.InitAll(  );
                        
                        
                        return 0;
                }
                
            } 
            catch(Exception e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            
            return LuaAPI.luaL_error(L, "invalid arguments to GameEngine.InitAll!");
            
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_RegistAllEvent_xlua_st_(RealStatePtr L)
        {
            try {
                {
                    
                    // No arguments are read or checked, so any values Lua passes are ignored.
                    GameEngine.RegistAllEvent(  );
                    
                    
                    
                    return 0;
                }
                
            } 
            catch(Exception e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ClearAll_xlua_st_(RealStatePtr L)
        {
            try {
                {
                    
                    // Like RegistAllEvent, takes nothing from the stack and pushes nothing.
                    GameEngine.ClearAll(  );
                    
                    
                    
                    return 0;
                }
                
            } 
            catch(Exception e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_RestartGame_xlua_st_(RealStatePtr L)
        {
            try {
                {
                    
                    // Same shape again: no arguments read, no result pushed.
                    GameEngine.RestartGame(  );
                    
                    
                    
                    return 0;
                }
                
            } 
            catch(Exception e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_OnNetworkMsg_xlua_st_(RealStatePtr L)
        {
            try {
                {
                    // The three arguments are read by position with no count or type checks.
                    string _resString = LuaAPI.lua_tostring(L, 1);
                    int _msgID = LuaAPI.xlua_tointeger(L, 2);
                    // lua_toboolean follows Lua truth: only nil and false give false, so leaving
                    // out the third argument passes false while 0 passes true.
                    bool _isGroup = LuaAPI.lua_toboolean(L, 3);
                    
                    GameEngine.OnNetworkMsg( _resString, _msgID, _isGroup );
                    
                    
                    
                    return 0;
                }
                
            } 
            catch(Exception e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetLuaEnv_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                {
                    
                    // The LuaEnv goes back to Lua as a wrapped C# object through the translator,
                    // one result.
                    LuaEnv gen_ret = GameEngine.GetLuaEnv(  );
                    translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } 
            catch(Exception e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetText_xlua_st_(RealStatePtr L)
        {
            try {
            
                
                {
                    // The key at index 1 is read as a string without a type check.
                    string _key = LuaAPI.lua_tostring(L, 1);
                    
                        string gen_ret = GameEngine.GetText( _key );
                        // The looked-up text is pushed as a Lua string, giving one result.
                        LuaAPI.lua_pushstring(L, gen_ret);
                        
                        
                        
                        return 1;
                }
                
            } 
            catch(Exception e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_HandleTouchMove_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                // HandleTouchMove is overloaded on whether a touched GameObject is passed, so a
                // count of 4 or 3 decides which version runs.
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                // Coordinates must be actual Lua numbers, not numeric strings, and index 4 must be
                // a value the translator can assign to a GameObject.
                if(gen_param_count == 4&& LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TNUMBER&& LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER&& LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER&&translator.Assignable<UnityEngine.GameObject>(L, 4))
                {
                    // Lua numbers are doubles; casting to float narrows them, so 0.1 arrives as
                    // the nearest float, about 0.100000001.
                    float _touchx = (float)LuaAPI.lua_tonumber(L, 1);
                    float _touchy = (float)LuaAPI.lua_tonumber(L, 2);
                    float _touchz = (float)LuaAPI.lua_tonumber(L, 3);
                    UnityEngine.GameObject _touchedObject = (UnityEngine.GameObject)translator.GetObject(L, 4, typeof(UnityEngine.GameObject));
                    
                    GameEngine.HandleTouchMove( _touchx, _touchy, _touchz, _touchedObject );
                    
                    
                    return 0;
                }
                // Three numbers with no object select the shorter overload.
                if(gen_param_count == 3&& LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TNUMBER&& LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER&& LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER)
                {
                    float _touchx = (float)LuaAPI.lua_tonumber(L, 1);
                    float _touchy = (float)LuaAPI.lua_tonumber(L, 2);
                    float _touchz = (float)LuaAPI.lua_tonumber(L, 3);
                    
                    GameEngine.HandleTouchMove( _touchx, _touchy, _touchz );
                    
                    
                    return 0;
                }
                
            } 
            catch(Exception e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            
            // Any other count or type mix, such as two numbers, raises this error.
            return LuaAPI.luaL_error(L, "invalid arguments to GameEngine.HandleTouchMove!");
            
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_HandleTouchPress_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                // Same dispatch as HandleTouchMove: four values with a GameObject last, or exactly
                // three numbers.
                if(gen_param_count == 4&& LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TNUMBER&& LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER&& LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER&&translator.Assignable<UnityEngine.GameObject>(L, 4))
                {
                    float _touchx = (float)LuaAPI.lua_tonumber(L, 1);
                    float _touchy = (float)LuaAPI.lua_tonumber(L, 2);
                    float _touchz = (float)LuaAPI.lua_tonumber(L, 3);
                    UnityEngine.GameObject _touchedObject = (UnityEngine.GameObject)translator.GetObject(L, 4, typeof(UnityEngine.GameObject));
                    
                    GameEngine.HandleTouchPress( _touchx, _touchy, _touchz, _touchedObject );
                    
                    
                    return 0;
                }
                if(gen_param_count == 3&& LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TNUMBER&& LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER&& LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER)
                {
                    float _touchx = (float)LuaAPI.lua_tonumber(L, 1);
                    float _touchy = (float)LuaAPI.lua_tonumber(L, 2);
                    float _touchz = (float)LuaAPI.lua_tonumber(L, 3);
                    
                    GameEngine.HandleTouchPress( _touchx, _touchy, _touchz );
                    
                    
                    return 0;
                }
                
            } 
            catch(Exception e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            
            return LuaAPI.luaL_error(L, "invalid arguments to GameEngine.HandleTouchPress!");
            
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_HandleTouchHold_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                // Same two-overload dispatch as the other touch handlers, decided by count and Lua
                // types.
                if(gen_param_count == 4&& LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TNUMBER&& LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER&& LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER&&translator.Assignable<UnityEngine.GameObject>(L, 4))
                {
                    float _touchx = (float)LuaAPI.lua_tonumber(L, 1);
                    float _touchy = (float)LuaAPI.lua_tonumber(L, 2);
                    float _touchz = (float)LuaAPI.lua_tonumber(L, 3);
                    UnityEngine.GameObject _touchedObject = (UnityEngine.GameObject)translator.GetObject(L, 4, typeof(UnityEngine.GameObject));
                    
                    GameEngine.HandleTouchHold( _touchx, _touchy, _touchz, _touchedObject );
                    
                    
                    return 0;
                }
                if(gen_param_count == 3&& LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TNUMBER&& LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER&& LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER)
                {
                    float _touchx = (float)LuaAPI.lua_tonumber(L, 1);
                    float _touchy = (float)LuaAPI.lua_tonumber(L, 2);
                    float _touchz = (float)LuaAPI.lua_tonumber(L, 3);
                    
                    GameEngine.HandleTouchHold( _touchx, _touchy, _touchz );
                    
                    
                    return 0;
                }
                
            } 
            catch(Exception e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            
            return LuaAPI.luaL_error(L, "invalid arguments to GameEngine.HandleTouchHold!");
            
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_HandleTouchRelease_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                // Same two-overload dispatch as the other touch handlers, decided by count and Lua
                // types.
                if(gen_param_count == 4&& LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TNUMBER&& LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER&& LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER&&translator.Assignable<UnityEngine.GameObject>(L, 4))
                {
                    float _touchx = (float)LuaAPI.lua_tonumber(L, 1);
                    float _touchy = (float)LuaAPI.lua_tonumber(L, 2);
                    float _touchz = (float)LuaAPI.lua_tonumber(L, 3);
                    UnityEngine.GameObject _touchedObject = (UnityEngine.GameObject)translator.GetObject(L, 4, typeof(UnityEngine.GameObject));
                    
                    GameEngine.HandleTouchRelease( _touchx, _touchy, _touchz, _touchedObject );
                    
                    
                    return 0;
                }
                if(gen_param_count == 3&& LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TNUMBER&& LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER&& LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER)
                {
                    float _touchx = (float)LuaAPI.lua_tonumber(L, 1);
                    float _touchy = (float)LuaAPI.lua_tonumber(L, 2);
                    float _touchz = (float)LuaAPI.lua_tonumber(L, 3);
                    
                    GameEngine.HandleTouchRelease( _touchx, _touchy, _touchz );
                    
                    
                    return 0;
                }
                
            } 
            catch(Exception e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            
            return LuaAPI.luaL_error(L, "invalid arguments to GameEngine.HandleTouchRelease!");
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_isCrypt(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Index 1 is the object whose field is read; the bool is pushed and the return
                // after the try reports one result.
                GameEngine gen_to_be_invoked = (GameEngine)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.isCrypt);
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_m_luaEnv(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Static field, so no object is taken from the stack; the current LuaEnv is pushed
                // through the translator.
                translator.Push(L, GameEngine.m_luaEnv);
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_isCrypt(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // In an instance setter Lua puts the object at index 1 and the new value at index
                // 2.
                GameEngine gen_to_be_invoked = (GameEngine)translator.FastGetCSObj(L, 1);
                // Any value other than nil or false stores true, so assigning 0 sets isCrypt to
                // true.
                gen_to_be_invoked.isCrypt = LuaAPI.lua_toboolean(L, 2);
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_m_luaEnv(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // For this static field the new value sits at index 1 since there is no object;
                // the cast throws if the converted value is not a LuaEnv.
                GameEngine.m_luaEnv = (XLua.LuaEnv)translator.GetObject(L, 1, typeof(XLua.LuaEnv));
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Setters push nothing, so 0 is returned.
            return 0;
        }
        
		
		
		
		
    }
}
