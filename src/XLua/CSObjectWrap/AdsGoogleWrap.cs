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
    public class AdsGoogleWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Utils.BeginObjectRegister(typeof(AdsGoogle), L, translator, 0, 11, 0, 0, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Start", _m_Start);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Update", _m_Update);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RequestRewardBasedVideo", _m_RequestRewardBasedVideo);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ShowVideoAds", _m_ShowVideoAds);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HandleRewardBasedVideoLoaded", _m_HandleRewardBasedVideoLoaded);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HandleRewardBasedVideoFailedToLoad", _m_HandleRewardBasedVideoFailedToLoad);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HandleRewardBasedVideoOpened", _m_HandleRewardBasedVideoOpened);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HandleRewardBasedVideoStarted", _m_HandleRewardBasedVideoStarted);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HandleRewardBasedVideoClosed", _m_HandleRewardBasedVideoClosed);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HandleRewardBasedVideoRewarded", _m_HandleRewardBasedVideoRewarded);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HandleRewardBasedVideoLeftApplication", _m_HandleRewardBasedVideoLeftApplication);
            
			Utils.EndObjectRegister(typeof(AdsGoogle), L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(typeof(AdsGoogle), L, __CreateInstance, 1, 0, 1);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(AdsGoogle));
            
			
			
			Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "OutputMessage", _s_set_OutputMessage);
            
			Utils.EndClassRegister(typeof(AdsGoogle), L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
			try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					AdsGoogle gen_ret = new AdsGoogle();
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return LuaAPI.luaL_error(L, "invalid arguments to AdsGoogle constructor!");
            
        }
        
		
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Start(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AdsGoogle gen_to_be_invoked = (AdsGoogle)translator.FastGetCSObj(L, 1);
            
                
                
                    
                    {
                        
                        gen_to_be_invoked.Start(  );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Update(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AdsGoogle gen_to_be_invoked = (AdsGoogle)translator.FastGetCSObj(L, 1);
            
                
                
                    
                    {
                        
                        gen_to_be_invoked.Update(  );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_RequestRewardBasedVideo(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AdsGoogle gen_to_be_invoked = (AdsGoogle)translator.FastGetCSObj(L, 1);
            
                
                
                    
                    {
                        
                        gen_to_be_invoked.RequestRewardBasedVideo(  );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ShowVideoAds(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AdsGoogle gen_to_be_invoked = (AdsGoogle)translator.FastGetCSObj(L, 1);
            
                
                
                    
                    {
                        
                        gen_to_be_invoked.ShowVideoAds(  );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_HandleRewardBasedVideoLoaded(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AdsGoogle gen_to_be_invoked = (AdsGoogle)translator.FastGetCSObj(L, 1);
            
			    
                object sender = translator.GetObject(L, 2, typeof(object));
			    
			    System.EventArgs args = (System.EventArgs)translator.GetObject(L, 3, typeof(System.EventArgs));
                    
                    {
                        
                        gen_to_be_invoked.HandleRewardBasedVideoLoaded( sender, args );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_HandleRewardBasedVideoFailedToLoad(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AdsGoogle gen_to_be_invoked = (AdsGoogle)translator.FastGetCSObj(L, 1);
            
			    
                object sender = translator.GetObject(L, 2, typeof(object));
			    
			    GoogleMobileAds.Api.AdFailedToLoadEventArgs args = (GoogleMobileAds.Api.AdFailedToLoadEventArgs)translator.GetObject(L, 3, typeof(GoogleMobileAds.Api.AdFailedToLoadEventArgs));
                    
                    {
                        
                        gen_to_be_invoked.HandleRewardBasedVideoFailedToLoad( sender, args );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_HandleRewardBasedVideoOpened(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AdsGoogle gen_to_be_invoked = (AdsGoogle)translator.FastGetCSObj(L, 1);
            
			    
                object sender = translator.GetObject(L, 2, typeof(object));
			    
			    System.EventArgs args = (System.EventArgs)translator.GetObject(L, 3, typeof(System.EventArgs));
                    
                    {
                        
                        gen_to_be_invoked.HandleRewardBasedVideoOpened( sender, args );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_HandleRewardBasedVideoStarted(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AdsGoogle gen_to_be_invoked = (AdsGoogle)translator.FastGetCSObj(L, 1);
            
			    
                object sender = translator.GetObject(L, 2, typeof(object));
			    
			    System.EventArgs args = (System.EventArgs)translator.GetObject(L, 3, typeof(System.EventArgs));
                    
                    {
                        
                        gen_to_be_invoked.HandleRewardBasedVideoStarted( sender, args );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_HandleRewardBasedVideoClosed(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AdsGoogle gen_to_be_invoked = (AdsGoogle)translator.FastGetCSObj(L, 1);
            
			    
                object sender = translator.GetObject(L, 2, typeof(object));
			    
			    System.EventArgs args = (System.EventArgs)translator.GetObject(L, 3, typeof(System.EventArgs));
                    
                    {
                        
                        gen_to_be_invoked.HandleRewardBasedVideoClosed( sender, args );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_HandleRewardBasedVideoRewarded(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AdsGoogle gen_to_be_invoked = (AdsGoogle)translator.FastGetCSObj(L, 1);
            
			    
                object sender = translator.GetObject(L, 2, typeof(object));
			    
			    GoogleMobileAds.Api.Reward args = (GoogleMobileAds.Api.Reward)translator.GetObject(L, 3, typeof(GoogleMobileAds.Api.Reward));
                    
                    {
                        
                        gen_to_be_invoked.HandleRewardBasedVideoRewarded( sender, args );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_HandleRewardBasedVideoLeftApplication(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            	AdsGoogle gen_to_be_invoked = (AdsGoogle)translator.FastGetCSObj(L, 1);
            
			    
                object sender = translator.GetObject(L, 2, typeof(object));
			    
			    System.EventArgs args = (System.EventArgs)translator.GetObject(L, 3, typeof(System.EventArgs));
                    
                    {
                        
                        gen_to_be_invoked.HandleRewardBasedVideoLeftApplication( sender, args );
                        
                        
                    }
                    
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        
		
		
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_OutputMessage(RealStatePtr L)
        {
		    try {
                
			    AdsGoogle.OutputMessage = LuaAPI.lua_tostring(L, 1);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
