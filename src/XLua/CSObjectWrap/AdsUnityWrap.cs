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
    public class AdsUnityWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Utils.BeginObjectRegister(typeof(AdsUnity), L, translator, 0, 1, 2, 2, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ShowVideoAds", _m_ShowVideoAds);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "adsBlock", _g_get_adsBlock);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "placementId", _g_get_placementId);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "adsBlock", _s_set_adsBlock);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "placementId", _s_set_placementId);
            
			Utils.EndObjectRegister(typeof(AdsUnity), L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(typeof(AdsUnity), L, __CreateInstance, 1, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(AdsUnity));
            
			
			
			
			
			Utils.EndClassRegister(typeof(AdsUnity), L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
			try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					AdsUnity gen_ret = new AdsUnity();
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return LuaAPI.luaL_error(L, "invalid arguments to AdsUnity constructor!");
            
        }
        
		
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ShowVideoAds(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AdsUnity gen_to_be_invoked = (AdsUnity)translator.FastGetCSObj(L, 1);
            
                
                
                    
                    {
                        
                        gen_to_be_invoked.ShowVideoAds(  );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        
		
		
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_adsBlock(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    AdsUnity gen_to_be_invoked = (AdsUnity)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.adsBlock);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_placementId(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    AdsUnity gen_to_be_invoked = (AdsUnity)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.placementId);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
		
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_adsBlock(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    AdsUnity gen_to_be_invoked = (AdsUnity)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.adsBlock = (UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_placementId(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    AdsUnity gen_to_be_invoked = (AdsUnity)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.placementId = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
