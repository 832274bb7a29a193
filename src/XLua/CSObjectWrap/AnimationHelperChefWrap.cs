#if USE_UNI_LUA
using LuaAPI = UniLua.Lua;
using RealStatePtr = UniLua.ILuaState;
using LuaCSFunction = UniLua.CsFunction;
#else
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
#endif

using System;


namespace XLua.CSObjectWrap
{
    public class AnimationHelperChefWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Utils.BeginObjectRegister(typeof(AnimationHelperChef), L, translator, 0, 3, 0, 0, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Play", _m_Play);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetState", _m_SetState);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnAnimationPlayFinish", _m_OnAnimationPlayFinish);
            
			Utils.EndObjectRegister(typeof(AnimationHelperChef), L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(typeof(AnimationHelperChef), L, __CreateInstance, 1, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(AnimationHelperChef));
            
			
			
			
			
			Utils.EndClassRegister(typeof(AnimationHelperChef), L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
			try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					AnimationHelperChef gen_ret = new AnimationHelperChef();
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return LuaAPI.luaL_error(L, "invalid arguments to AnimationHelperChef constructor!");
            
        }
        
		
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Play(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AnimationHelperChef gen_to_be_invoked = (AnimationHelperChef)translator.FastGetCSObj(L, 1);
            
			    
			    string _animationName = LuaAPI.lua_tostring(L, 2);
                    
                    {
                        
                        gen_to_be_invoked.Play( _animationName );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetState(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AnimationHelperChef gen_to_be_invoked = (AnimationHelperChef)translator.FastGetCSObj(L, 1);
            
			    
			    int _index = LuaAPI.xlua_tointeger(L, 2);
                    
                    {
                        
                        gen_to_be_invoked.SetState( _index );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_OnAnimationPlayFinish(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AnimationHelperChef gen_to_be_invoked = (AnimationHelperChef)translator.FastGetCSObj(L, 1);
            
			    
			    string _clipName = LuaAPI.lua_tostring(L, 2);
                    
                    {
                        
                        gen_to_be_invoked.OnAnimationPlayFinish( _clipName );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        
		
		
		
		
		
    }
}
