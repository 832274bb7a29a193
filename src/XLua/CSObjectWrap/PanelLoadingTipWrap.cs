#if USE_UNI_LUA
using LuaAPI = UniLua.Lua;
using RealStatePtr = UniLua.ILuaState;
using LuaCSFunction = UniLua.CSharpFunctionDelegate;
#else
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
#endif

using XLua;
using System.Collections.Generic;

namespace XLua.CSObjectWrap
{
    public class PanelLoadingTipWrap
    {
        public static void __Register(RealStatePtr L)
		{
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(PanelLoadingTip);
			Utils.BeginObjectRegister(type, L, translator, 0, 3, 3, 3);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "BeginLoading", _m_BeginLoading);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "EndLoading", _m_EndLoading);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetText", _m_SetText);
			
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "tipPrefeb", _g_get_tipPrefeb);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "hideObjectList", _g_get_hideObjectList);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "loadingText", _g_get_loadingText);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "tipPrefeb", _s_set_tipPrefeb);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "hideObjectList", _s_set_hideObjectList);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "loadingText", _s_set_loadingText);
            
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", type);
			
			Utils.EndClassRegister(type, L, translator);
        }

        
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
			try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    PanelLoadingTip gen_ret = new PanelLoadingTip();
					translator.Push(L, gen_ret);
                    return 1;
                }
                
			}
			catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return LuaAPI.luaL_error(L, "invalid arguments to PanelLoadingTip constructor!");
            
        }
        
        
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_BeginLoading(RealStatePtr L)
        {
		    try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PanelLoadingTip gen_to_be_invoked = (PanelLoadingTip)translator.FastGetCSObj(L, 1);
                
                
                
                    gen_to_be_invoked.BeginLoading(  );
                    
                    
                    
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_EndLoading(RealStatePtr L)
        {
		    try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PanelLoadingTip gen_to_be_invoked = (PanelLoadingTip)translator.FastGetCSObj(L, 1);
                
                
                
                    gen_to_be_invoked.EndLoading(  );
                    
                    
                    
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_SetText(RealStatePtr L)
        {
		    try {
            
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PanelLoadingTip gen_to_be_invoked = (PanelLoadingTip)translator.FastGetCSObj(L, 1);
            
			
                string _text = LuaAPI.lua_tostring(L, 2);
                
                    gen_to_be_invoked.SetText( _text );
                    
                    
                    
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
        
		
        
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_tipPrefeb(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PanelLoadingTip gen_to_be_invoked = (PanelLoadingTip)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.tipPrefeb);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_hideObjectList(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PanelLoadingTip gen_to_be_invoked = (PanelLoadingTip)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.hideObjectList);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_loadingText(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PanelLoadingTip gen_to_be_invoked = (PanelLoadingTip)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.loadingText);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _s_set_tipPrefeb(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PanelLoadingTip gen_to_be_invoked = (PanelLoadingTip)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.tipPrefeb = (UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _s_set_hideObjectList(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PanelLoadingTip gen_to_be_invoked = (PanelLoadingTip)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.hideObjectList = (System.Collections.Generic.List<UnityEngine.GameObject>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<UnityEngine.GameObject>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _s_set_loadingText(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PanelLoadingTip gen_to_be_invoked = (PanelLoadingTip)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.loadingText = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
