/*
 * Lets Lua scripts create and call two C# classes through xLua, and lets C# code use a Lua table
 * as the CSCallLua.ItfD interface. Each wrap class's __Register fills the object tables with
 * Lua-callable methods and the class table with a constructor and one field. Each method callback
 * reads its receiver from stack slot 1 and its arguments from slot 2 on, then calls the C# method
 * and returns how many results it pushed. A C# exception is never let through to Lua: it is turned
 * into a Lua error carrying the exception text. The bridge class holds a registry reference to a
 * Lua table and works on the shared luaEnv.L stack, so each accessor returns the stack to the
 * height it found.
 */
using System;
using XLua;

namespace XLua.CSObjectWrap
{
public class AppsFlyerMgrWrap {
    
    public AppsFlyerMgrWrap() {
    }

    public static void __Register(System.IntPtr L) {
        ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
        System.Type type = typeof(AppsFlyerMgr);
        // The counts 0, 5, 0, 0 give the sizes of the metamethod, method, getter and setter sets
        // in that order. Five must match the five RegisterFunc calls below, so adding or removing
        // a method means changing this number too.
        Utils.BeginObjectRegister(type, L, translator, 0, 5, 0, 0, -1);
        Utils.RegisterFunc(L, Utils.METHOD_IDX, "LevelAchieved", _m_LevelAchieved);
        Utils.RegisterFunc(L, Utils.METHOD_IDX, "Purchase", _m_Purchase);
        Utils.RegisterFunc(L, Utils.METHOD_IDX, "Login", _m_Login);
        Utils.RegisterFunc(L, Utils.METHOD_IDX, "GuideStep", _m_GuideStep);
        Utils.RegisterFunc(L, Utils.METHOD_IDX, "ObtainChef", _m_ObtainChef);
        Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
        // Field count 1 matches the single RegisterObject call below for UnderlyingSystemType.
        // There are no static getters or setters.
        Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
        Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(AppsFlyerMgr));
        Utils.EndClassRegister(type, L, translator);
    }

    [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
    static int __CreateInstance(System.IntPtr L) {
        
        try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The single accepted stack value is what the constructor call was made on, so only a
            // Lua call with no arguments builds an object. Any extra argument skips this branch
            // and reaches the "invalid arguments" error below.
            if(XLua.LuaDLL.Lua.lua_gettop(L) == 1) 
            {
                
                AppsFlyerMgr __cl_gen_ret = new AppsFlyerMgr();
                translator.Push(L, __cl_gen_ret);
                
                
                
                // One result is returned to Lua: the new object that translator.Push just placed
                // on top of the stack.
                return 1;
            }
            
        }
        catch(System.Exception __gen_e) {
            // Concatenating the exception calls its ToString, so the Lua error text also carries
            // the C# type and stack trace.
            return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
        }
        return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to AppsFlyerMgr constructor!");
        
    }
    
    [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
    static int _m_LevelAchieved(System.IntPtr L) {
        try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // Slot 1 holds self, as with a Lua colon call such as obj:LevelAchieved(3). If that
            // slot holds an object of another type, the cast throws and the catch below reports it
            // as a Lua error.
            AppsFlyerMgr __cl_gen_to_be_invoked = (AppsFlyerMgr)translator.FastGetCSObj(L, 1);
            
            
                {
                    int _level = XLua.LuaDLL.Lua.xlua_tointeger(L, 2);
                    
                    __cl_gen_to_be_invoked.LevelAchieved( _level );
                    
                    
                    
                    // Zero results: nothing is pushed back to Lua.
                    return 0;
                }
            
        } catch(System.Exception __gen_e) {
            return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
        }
        
    }
    
    [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
    static int _m_Purchase(System.IntPtr L) {
        try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            AppsFlyerMgr __cl_gen_to_be_invoked = (AppsFlyerMgr)translator.FastGetCSObj(L, 1);
            
            
                {
                    // The arguments are read by position: slot 2 is nId and slot 3 orderId, then
                    // price, wheelTimes and wheelState in slots 4 to 6. Reordering the Lua call
                    // arguments therefore silently swaps values.
                    string _nId = XLua.LuaDLL.Lua.lua_tostring(L, 2);
                    string _orderId = XLua.LuaDLL.Lua.lua_tostring(L, 3);
                    // Lua hands over a double, which is narrowed to float here. A price such as
                    // 9.99 is stored as the nearest float, not exactly 9.99.
                    float _price = (float)XLua.LuaDLL.Lua.lua_tonumber(L, 4);
                    int _wheelTimes = XLua.LuaDLL.Lua.xlua_tointeger(L, 5);
                    string _wheelState = XLua.LuaDLL.Lua.lua_tostring(L, 6);
                    
                    __cl_gen_to_be_invoked.Purchase( _nId, _orderId, _price, _wheelTimes, _wheelState );
                    
                    
                    
                    return 0;
                }
            
        } catch(System.Exception __gen_e) {
            return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
        }
        
    }
    
    [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
    static int _m_Login(System.IntPtr L) {
        try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            AppsFlyerMgr __cl_gen_to_be_invoked = (AppsFlyerMgr)translator.FastGetCSObj(L, 1);
            
            
                {
                    
                    __cl_gen_to_be_invoked.Login(  );
                    
                    
                    
                    return 0;
                }
            
        } catch(System.Exception __gen_e) {
            return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
        }
        
    }
    
    [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
    static int _m_GuideStep(System.IntPtr L) {
        try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            AppsFlyerMgr __cl_gen_to_be_invoked = (AppsFlyerMgr)translator.FastGetCSObj(L, 1);
            
            
                {
                    int _guideId = XLua.LuaDLL.Lua.xlua_tointeger(L, 2);
                    
                    __cl_gen_to_be_invoked.GuideStep( _guideId );
                    
                    
                    
                    return 0;
                }
            
        } catch(System.Exception __gen_e) {
            return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
        }
        
    }
    
    [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
    static int _m_ObtainChef(System.IntPtr L) {
        try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            AppsFlyerMgr __cl_gen_to_be_invoked = (AppsFlyerMgr)translator.FastGetCSObj(L, 1);
            
            
                {
                    int _chefId = XLua.LuaDLL.Lua.xlua_tointeger(L, 2);
                    
                    __cl_gen_to_be_invoked.ObtainChef( _chefId );
                    
                    
                    
                    return 0;
                }
            
        } catch(System.Exception __gen_e) {
            return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
        }
        
    }
    

}

public class ButtonBatchColorWrap {
    
    public ButtonBatchColorWrap() {
    }

    public static void __Register(System.IntPtr L) {
        ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
        System.Type type = typeof(ButtonBatchColor);
        // Two methods are declared, matching the Gray and Normal registrations below. This count
        // has to stay in step with the RegisterFunc calls.
        Utils.BeginObjectRegister(type, L, translator, 0, 2, 0, 0, -1);
        Utils.RegisterFunc(L, Utils.METHOD_IDX, "Gray", _m_Gray);
        Utils.RegisterFunc(L, Utils.METHOD_IDX, "Normal", _m_Normal);
        Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
        Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
        Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(ButtonBatchColor));
        Utils.EndClassRegister(type, L, translator);
    }

    [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
    static int __CreateInstance(System.IntPtr L) {
        
        try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // As in the other constructor, only a call with no Lua arguments is accepted.
            if(XLua.LuaDLL.Lua.lua_gettop(L) == 1) 
            {
                
                ButtonBatchColor __cl_gen_ret = new ButtonBatchColor();
                translator.Push(L, __cl_gen_ret);
                
                
                
                return 1;
            }
            
        }
        catch(System.Exception __gen_e) {
            return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
        }
        return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to ButtonBatchColor constructor!");
        
    }
    
    [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
    static int _m_Gray(System.IntPtr L) {
        try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The receiver comes from slot 1. Gray and Normal take no further arguments, so any
            // extra Lua values are ignored.
            ButtonBatchColor __cl_gen_to_be_invoked = (ButtonBatchColor)translator.FastGetCSObj(L, 1);
            
            
                {
                    
                    __cl_gen_to_be_invoked.Gray(  );
                    
                    
                    
                    return 0;
                }
            
        } catch(System.Exception __gen_e) {
            return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
        }
        
    }
    
    [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
    static int _m_Normal(System.IntPtr L) {
        try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            ButtonBatchColor __cl_gen_to_be_invoked = (ButtonBatchColor)translator.FastGetCSObj(L, 1);
            
            
                {
                    
                    __cl_gen_to_be_invoked.Normal(  );
                    
                    
                    
                    return 0;
                }
            
        } catch(System.Exception __gen_e) {
            return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
        }
        
    }
    

}

    /// <summary>
    /// Implements CSCallLua.ItfD by reading and calling members of a Lua table held through
    /// luaReference. __Create lets xLua build one bridge for each table reference.
    /// </summary>
    public class CSCallLuaItfDBridge : LuaBase, CSCallLua.ItfD {
        public CSCallLuaItfDBridge(int reference, LuaEnv luaenv):base(reference, luaenv)
        {
        }

        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new CSCallLuaItfDBridge(reference, luaenv);
        }

        
    public int f1 {
        get {
            System.IntPtr L = luaEnv.L;
            // oldTop is kept so that ThrowExceptionFromError can cut the stack back to this height
            // when the lookup fails.
            int oldTop = XLua.LuaDLL.Lua.lua_gettop(L);
            
            XLua.LuaDLL.Lua.lua_getref(L, luaReference); // for self
            
            XLua.LuaDLL.Lua.xlua_pushasciistring(L, "f1");
            
            // The lookup replaces the key with the value, leaving [table, value]. Example: from a
            // top of 3, the table goes to slot 4 and the key to 5. The value then sits at 5, and
            // the pop of 2 returns the top to 3.
            if (XLua.LuaDLL.Lua.xlua_pgettable(L, -2) != 0)
            {
                luaEnv.ThrowExceptionFromError(oldTop);
            }
            
            
            int __gen_ret = XLua.LuaDLL.Lua.xlua_tointeger(L, -1);
            XLua.LuaDLL.Lua.lua_pop(L, 2);
            return __gen_ret;
        }
        set {
            System.IntPtr L = luaEnv.L;
            int oldTop = XLua.LuaDLL.Lua.lua_gettop(L);
            
            XLua.LuaDLL.Lua.lua_getref(L, luaReference); // for self
            
            XLua.LuaDLL.Lua.xlua_pushasciistring(L, "f1");
            
            // The stack is now [table, key, value], which is why the table is addressed at -3.
            XLua.LuaDLL.Lua.xlua_pushinteger(L, value);
            
            if (XLua.LuaDLL.Lua.xlua_psettable(L, -3) != 0)
            {
                luaEnv.ThrowExceptionFromError(oldTop);
            }
            // The protected settable pops the key and value, so only the table is left to remove.
            XLua.LuaDLL.Lua.lua_pop(L, 1);
        }
    }
    public int f2 {
        get {
            System.IntPtr L = luaEnv.L;
            int oldTop = XLua.LuaDLL.Lua.lua_gettop(L);
            
            XLua.LuaDLL.Lua.lua_getref(L, luaReference); // for self
            
            XLua.LuaDLL.Lua.xlua_pushasciistring(L, "f2");
            
            if (XLua.LuaDLL.Lua.xlua_pgettable(L, -2) != 0)
            {
                luaEnv.ThrowExceptionFromError(oldTop);
            }
            
            
            // Same pattern as f1, with the key "f2".
            int __gen_ret = XLua.LuaDLL.Lua.xlua_tointeger(L, -1);
            XLua.LuaDLL.Lua.lua_pop(L, 2);
            return __gen_ret;
        }
        set {
            System.IntPtr L = luaEnv.L;
            int oldTop = XLua.LuaDLL.Lua.lua_gettop(L);
            
            XLua.LuaDLL.Lua.lua_getref(L, luaReference); // for self
            
            XLua.LuaDLL.Lua.xlua_pushasciistring(L, "f2");
            
            XLua.LuaDLL.Lua.xlua_pushinteger(L, value);
            
            // The setter leaves [table, key, value] at this point. The protected settable consumes
            // the key and value, and the pop below removes the table.
            if (XLua.LuaDLL.Lua.xlua_psettable(L, -3) != 0)
            {
                luaEnv.ThrowExceptionFromError(oldTop);
            }
            XLua.LuaDLL.Lua.lua_pop(L, 1);
        }
    }
        
        public int add(int a, int b)
    {
        System.IntPtr L = luaEnv.L;
        // The error handler is pushed first, and errFunc is its stack index. Every later slot is
        // counted from it, and errFunc - 1 is the height to restore on any exit.
        int errFunc = XLua.LuaDLL.Lua.load_error_func(L, luaEnv.errorFuncRef);
        XLua.LuaDLL.Lua.lua_getref(L, luaReference); // for self
        
        XLua.LuaDLL.Lua.xlua_pushasciistring(L, "add");
        
        if (XLua.LuaDLL.Lua.xlua_pgettable(L, -2) != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        
        // If the table has no function under "add", a message is pushed and an exception is
        // raised. Before throwing, the stack is reset below the handler.
        if (!XLua.LuaDLL.Lua.lua_isfunction(L, -1))
        {
            XLua.LuaDLL.Lua.xlua_pushasciistring(L, "no such function add");
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }        XLua.LuaDLL.Lua.lua_pushvalue(L, -2);
        XLua.LuaDLL.Lua.lua_remove(L, -3);
        
            
            XLua.LuaDLL.Lua.xlua_pushinteger(L, a);
            
            
            
            XLua.LuaDLL.Lua.xlua_pushinteger(L, b);
            
            
        // The three arguments are self, a and b. pcall replaces the function and its arguments
        // with one result at errFunc + 1, and on error it uses the handler at errFunc.
        int __gen_error = XLua.LuaDLL.Lua.lua_pcall(L, 3, 1, errFunc);
        if (__gen_error != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
        
        
            int __gen_ret = XLua.LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
            
            
        // This drops both the result and the handler. Example: if the top was 4, errFunc is 5, the
        // result sits at 6, and settop(4) restores the original height.
        XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        return __gen_ret;
    }
    }
    
}
