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
    public class AnimationEventExportWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Utils.BeginObjectRegister(typeof(AnimationEventExport), L, translator, 0, 3, 0, 0, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Disappear", _m_Disappear);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetHander", _m_SetHander);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "EventProxy", _m_EventProxy);
            
			Utils.EndObjectRegister(typeof(AnimationEventExport), L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(typeof(AnimationEventExport), L, __CreateInstance, 1, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(AnimationEventExport));
            
			
			
			
			
			Utils.EndClassRegister(typeof(AnimationEventExport), L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
			try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					AnimationEventExport gen_ret = new AnimationEventExport();
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return LuaAPI.luaL_error(L, "invalid arguments to AnimationEventExport constructor!");
            
        }
        
		
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Disappear(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AnimationEventExport gen_to_be_invoked = (AnimationEventExport)translator.FastGetCSObj(L, 1);
            
                
                
                    
                    {
                        
                        gen_to_be_invoked.Disappear(  );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetHander(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AnimationEventExport gen_to_be_invoked = (AnimationEventExport)translator.FastGetCSObj(L, 1);
            
			    
			    LuaFunction _hander = (LuaFunction)translator.GetObject(L, 2, typeof(LuaFunction));
                    
                    {
                        
                        gen_to_be_invoked.SetHander( _hander );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_EventProxy(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AnimationEventExport gen_to_be_invoked = (AnimationEventExport)translator.FastGetCSObj(L, 1);
            
			    
			    string _name = LuaAPI.lua_tostring(L, 2);
                    
                    {
                        
                        gen_to_be_invoked.EventProxy( _name );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        
		
		
		
		
		
    }
}
