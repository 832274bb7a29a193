/*
 * Turns one referenced Lua function into strongly typed C# delegates. Every __Gen_Delegate_ImpN
 * method follows the same sequence on the raw state luaEnv.rawL: load the error handler, push the
 * function named by luaReference above it, push the arguments, call with lua_pcall, raise a C#
 * exception on failure, convert the results, then cut the stack back to its height at entry.
 * GetDelegateByType picks the method whose signature fits a requested delegate type and binds it
 * to this instance. Apart from the base-class fields, the only state the methods share is the Lua
 * stack, which they restore on success.
 */
using System;
using XLua;

namespace XLua
{
    /// <summary>
    /// One instance can back several delegate types at once, because every method calls the same
    /// Lua value through luaReference.
    /// </summary>
    public class DelegateBridge : DelegateBridgeBase
    {
        /// <summary>
        /// Starts as a zero-length array rather than null, so code that iterates it finds no
        /// entries instead of throwing.
        /// </summary>
        internal static DelegateBridge[] DelegateBridgeList = new DelegateBridge[0];
        
        /// <summary>
        /// Field initialisers run before the static constructor body, so the value starts false and
        /// is then set true. Any outside access to Gen_Flag triggers that constructor first, so
        /// outside readers see true.
        /// </summary>
        public static bool Gen_Flag = false;
        static DelegateBridge()
        {
            Gen_Flag = true;
        }
        
        
        
        /// <summary>
        /// The class declares no fields of its own. The luaEnv, luaReference and errorFuncRef
        /// values that every method below reads come from the base class, which receives both
        /// arguments.
        /// </summary>
        public DelegateBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }
        
        /// <summary>
        /// Backs GameEngine.LuaUpdate, passing one float and discarding any results. Worked trace
        /// of the protocol every method shares: if the stack holds 3 values on entry, the handler
        /// lands at 4 (errFunc = 4), the function at 5 and the argument at 6. lua_pcall(L, 1, 0, 4)
        /// consumes slots 5 and 6. lua_settop(L, 3) then drops the handler, leaving the stack as it
        /// was.
        /// </summary>
        public void __Gen_Delegate_Imp0(float p0)
        {
            System.IntPtr L = luaEnv.rawL;
            // The returned index is the handler's stack slot. It doubles as the msgh argument of
            // lua_pcall, and errFunc - 1 is the stack height on entry.
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            // The function has to sit directly above the handler. Results are later read from
            // errFunc + 1 onward, which is exactly the slot the function occupies before the call.
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            LuaDLL.Lua.lua_pushnumber(L, p0);
            
            
            // With nargs 1 and nresults 0, Lua drops any values the function returns. On error,
            // pcall removes the function and its arguments and leaves a single error value above
            // the handler.
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            // A non-zero status means the call failed. The settop below runs only if
            // ThrowExceptionFromError returns, so the entry height errFunc - 1 is handed to that
            // call.
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            // Pops the handler and anything left above it. Without this line each call would leave
            // one slot behind, and the stack would grow by one per invocation.
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }
        
        /// <summary>
        /// Backs GameEngine.LuaNetworkMsg. Arguments reach Lua in declaration order, so the Lua
        /// function receives (string, int, bool) as its first three parameters.
        /// </summary>
        public void __Gen_Delegate_Imp1(string p0, int p1, bool p2)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            LuaDLL.Lua.lua_pushstring(L, p0);
            
            LuaDLL.Lua.xlua_pushinteger(L, p1);
            
            LuaDLL.Lua.lua_pushboolean(L, p2);
            
            
            // nargs has to equal the number of values pushed above (3). Otherwise pcall would
            // treat the wrong stack slot as the function to call.
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 0, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }
        
        /// <summary>
        /// Backs GameEngine.LuaTouchEvent. The three floats go through lua_pushnumber, while the
        /// GameObject needs the translator to become a Lua value.
        /// </summary>
        public void __Gen_Delegate_Imp2(float p0, float p1, float p2, UnityEngine.GameObject p3)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            // The translator is fetched only by methods with a non-primitive parameter or result.
            // Methods with primitive values alone use the raw LuaDLL calls.
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            LuaDLL.Lua.lua_pushnumber(L, p0);
            
            LuaDLL.Lua.lua_pushnumber(L, p1);
            
            LuaDLL.Lua.lua_pushnumber(L, p2);
            
            translator.Push(L, p3);
                
            
            // Four arguments sit above the function, and no results are kept.
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 4, 0, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }
        
        /// <summary>
        /// Backs GameEngine.LuaGetText: one string in, one string out.
        /// </summary>
        public string __Gen_Delegate_Imp3(string p0)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            LuaDLL.Lua.lua_pushstring(L, p0);
            
            
            // nresults 1 makes pcall leave exactly one value where the function stood. It pads
            // with nil if the Lua function returns nothing and drops any extra values.
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            // The result has to be read before settop, because settop(errFunc - 1) removes it.
            // With an entry height of 3, the result is at slot 5, which is errFunc + 1.
            string __gen_ret = LuaDLL.Lua.lua_tostring(L, errFunc + 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// Takes no arguments and keeps no results. GetDelegateByType uses this one method for
        /// GameEngine.LuaBackKey, System.Action and UnityEngine.Events.UnityAction, because all
        /// three share the void() shape.
        /// </summary>
        public void __Gen_Delegate_Imp4()
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            
            
            // With nargs 0, the function itself is the only value consumed above the handler.
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 0, 0, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }
        
        /// <summary>
        /// Backs InvokeLua.CalcNew. The string array is not passed as one Lua value: its elements
        /// become separate arguments after the int.
        /// </summary>
        public InvokeLua.ICalc __Gen_Delegate_Imp5(int p0, string[] p1)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            LuaDLL.Lua.xlua_pushinteger(L, p0);
            
            // A null array adds no arguments rather than throwing. Elements are pushed from index
            // 0 upward, so p1[0] becomes the second Lua argument.
            if (p1 != null) {
                for (int __gen_idx = 0; __gen_idx < p1.Length; __gen_idx++) {
                    LuaDLL.Lua.lua_pushstring(L, p1[__gen_idx]);
                }
            }
                
            
            
            // nargs counts the int plus every pushed element. For example, p1 holding two strings
            // gives 1 + 2 = 3 arguments, and p1 = null gives 1. This null test has to agree with
            // the one guarding the push loop.
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1 + (p1 == null ? 0 : p1.Length), 1, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            // GetObject converts the single result toward ICalc, and the cast narrows the returned
            // object. The conversion happens before settop discards the slot.
            InvokeLua.ICalc __gen_ret = (InvokeLua.ICalc)translator.GetObject(L, errFunc + 1, typeof(InvokeLua.ICalc));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// Backs XLuaTest.IntParam: an int goes in and an int comes out, both through the xlua
        /// integer calls.
        /// </summary>
        public int __Gen_Delegate_Imp6(int p0)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            LuaDLL.Lua.xlua_pushinteger(L, p0);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            int __gen_ret = LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// Backs XLuaTest.Vector3Param. The Vector3 uses the translator's dedicated push and
        /// out-parameter Get instead of the generic object path.
        /// </summary>
        public UnityEngine.Vector3 __Gen_Delegate_Imp7(UnityEngine.Vector3 p0)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.PushUnityEngineVector3(L, p0);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            // The out form fills a local declared on the same line. It has to run before settop
            // discards the result slot.
            UnityEngine.Vector3 __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// Backs XLuaTest.CustomValueTypeParam. It has the same shape as the Vector3 method, using
        /// the translator's MyStruct-specific push and Get.
        /// </summary>
        public XLuaTest.MyStruct __Gen_Delegate_Imp8(XLuaTest.MyStruct p0)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.PushXLuaTestMyStruct(L, p0);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            XLuaTest.MyStruct __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// Backs XLuaTest.EnumParam. The enum value crosses in both directions through translator
        /// calls specific to MyEnum.
        /// </summary>
        public XLuaTest.MyEnum __Gen_Delegate_Imp9(XLuaTest.MyEnum p0)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.PushXLuaTestMyEnum(L, p0);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            XLuaTest.MyEnum __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// Backs XLuaTest.DecimalParam. Both directions go through the translator rather than a raw
        /// LuaDLL push.
        /// </summary>
        public decimal __Gen_Delegate_Imp10(decimal p0)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.PushDecimal(L, p0);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            decimal __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// Backs XLuaTest.ArrayAccess. The array goes over as a single value via translator.Push,
        /// unlike the string[] method, which spreads its elements.
        /// </summary>
        public void __Gen_Delegate_Imp11(System.Array p0)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.Push(L, p0);
                
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }
        
        /// <summary>
        /// Backs System.Action&lt;bool&gt;: one boolean in, no results kept.
        /// </summary>
        public void __Gen_Delegate_Imp12(bool p0)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            LuaDLL.Lua.lua_pushboolean(L, p0);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }
        
        /// <summary>
        /// Backs TestOutDelegate. Only inputs are pushed: p0, p1 and the ref string p3, making 3
        /// arguments. The out double p2 has no incoming value, so it is skipped.
        /// </summary>
        public int __Gen_Delegate_Imp13(HotfixCalc p0, int p1, out double p2, ref string p3)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.Push(L, p0);
                
            
            LuaDLL.Lua.xlua_pushinteger(L, p1);
            
            LuaDLL.Lua.lua_pushstring(L, p3);
            
            
            // nresults 3 lays out the Lua returns as follows: errFunc + 1 holds the method's
            // return value, errFunc + 2 the value for p2, and errFunc + 3 the new p3. With an
            // entry height of 3, these are slots 5, 6 and 7.
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 3, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            // All three reads come before settop, which would discard them. The ref string p3 is
            // overwritten on every successful call, even when Lua returns fewer values and that
            // slot is a nil pad.
            p2 = LuaDLL.Lua.lua_tonumber(L, errFunc + 2);
            p3 = LuaDLL.Lua.lua_tostring(L, errFunc + 3);
            int __gen_ret = LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// Backs System.Func&lt;double, double, double&gt;: two numbers in, one number out at
        /// errFunc + 1.
        /// </summary>
        public double __Gen_Delegate_Imp14(double p0, double p1)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            LuaDLL.Lua.lua_pushnumber(L, p0);
            
            LuaDLL.Lua.lua_pushnumber(L, p1);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            double __gen_ret = LuaDLL.Lua.lua_tonumber(L, errFunc + 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// Backs System.Action&lt;string&gt;: one string in, no results kept.
        /// </summary>
        public void __Gen_Delegate_Imp15(string p0)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            LuaDLL.Lua.lua_pushstring(L, p0);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }
        
        /// <summary>
        /// Backs System.Action&lt;double&gt;: one number in, no results kept.
        /// </summary>
        public void __Gen_Delegate_Imp16(double p0)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            LuaDLL.Lua.lua_pushnumber(L, p0);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }
        
        /// <summary>
        /// Backs CSCallLua.FDelegate. Two inputs are pushed, and the out parameter is filled from
        /// the second Lua return value.
        /// </summary>
        public int __Gen_Delegate_Imp17(int p0, string p1, out CSCallLua.DClass p2)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            LuaDLL.Lua.xlua_pushinteger(L, p0);
            
            LuaDLL.Lua.lua_pushstring(L, p1);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 2, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            // Slot errFunc + 2 holds the second Lua return, converted and cast to DClass. Slot
            // errFunc + 1 holds the int that becomes the return value.
            p2 = (CSCallLua.DClass)translator.GetObject(L, errFunc + 2, typeof(CSCallLua.DClass));
            int __gen_ret = LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// Backs CSCallLua.GetE. It calls the Lua function with no arguments and hands back the
        /// value it returns as a System.Action.
        /// </summary>
        public System.Action __Gen_Delegate_Imp18()
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 0, 1, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            // GetDelegate converts the result slot into an Action before settop removes that slot.
            System.Action __gen_ret = translator.GetDelegate<System.Action>(L, errFunc + 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// Takes an object of any type, pushes it with translator.PushAny, and keeps no results.
        /// </summary>
        public void __Gen_Delegate_Imp19(object p0)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.PushAny(L, p0);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }
        
        /// <summary>
        /// An object and two ints go in and one int comes out, using 3 arguments and 1 result.
        /// </summary>
        public int __Gen_Delegate_Imp20(object p0, int p1, int p2)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.PushAny(L, p0);
            
            LuaDLL.Lua.xlua_pushinteger(L, p1);
            
            LuaDLL.Lua.xlua_pushinteger(L, p2);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 1, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            int __gen_ret = LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// An object and two Vector3 values go in and one Vector3 comes out. Each vector uses the
        /// dedicated Vector3 push.
        /// </summary>
        public UnityEngine.Vector3 __Gen_Delegate_Imp21(object p0, UnityEngine.Vector3 p1, UnityEngine.Vector3 p2)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.PushAny(L, p0);
            
            translator.PushUnityEngineVector3(L, p1);
            
            translator.PushUnityEngineVector3(L, p2);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 1, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            UnityEngine.Vector3 __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// Same shape as the TestOutDelegate method, except the first parameter is an object pushed
        /// with PushAny. The out double is skipped on the way in. Results map errFunc + 1 to the
        /// return value, + 2 to p2 and + 3 to p3.
        /// </summary>
        public int __Gen_Delegate_Imp22(object p0, int p1, out double p2, ref string p3)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.PushAny(L, p0);
            
            LuaDLL.Lua.xlua_pushinteger(L, p1);
            
            LuaDLL.Lua.lua_pushstring(L, p3);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 3, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            p2 = LuaDLL.Lua.lua_tonumber(L, errFunc + 2);
            p3 = LuaDLL.Lua.lua_tostring(L, errFunc + 3);
            int __gen_ret = LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// Like the previous method, with a trailing object p4. It is pushed after the ref string,
        /// so Lua receives (p0, p1, p3, p4) as 4 arguments while still returning 3 values.
        /// </summary>
        public int __Gen_Delegate_Imp23(object p0, int p1, out double p2, ref string p3, object p4)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.PushAny(L, p0);
            
            LuaDLL.Lua.xlua_pushinteger(L, p1);
            
            LuaDLL.Lua.lua_pushstring(L, p3);
            
            translator.PushAny(L, p4);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 4, 3, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            p2 = LuaDLL.Lua.lua_tonumber(L, errFunc + 2);
            p3 = LuaDLL.Lua.lua_tostring(L, errFunc + 3);
            int __gen_ret = LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// StructTest goes in through translator.Push. The single result is converted by GetObject
        /// and cast to GameObject.
        /// </summary>
        public UnityEngine.GameObject __Gen_Delegate_Imp24(StructTest p0, int p1, object p2)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.Push(L, p0);
                
            
            LuaDLL.Lua.xlua_pushinteger(L, p1);
            
            translator.PushAny(L, p2);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 1, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            UnityEngine.GameObject __gen_ret = (UnityEngine.GameObject)translator.GetObject(L, errFunc + 1, typeof(UnityEngine.GameObject));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// Two arguments, a StructTest and an object, with no results kept.
        /// </summary>
        public void __Gen_Delegate_Imp25(StructTest p0, object p1)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.Push(L, p0);
                
            
            translator.PushAny(L, p1);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }
        
        /// <summary>
        /// A LuaTable goes in through translator.Push, and one int comes out at errFunc + 1.
        /// </summary>
        public int __Gen_Delegate_Imp26(LuaTable p0)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.Push(L, p0);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            int __gen_ret = LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// A LuaTable and an int go in, and no results are kept.
        /// </summary>
        public void __Gen_Delegate_Imp27(LuaTable p0, int p1)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.Push(L, p0);
                
            
            LuaDLL.Lua.xlua_pushinteger(L, p1);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }
        
        /// <summary>
        /// A LuaTable and an object go in, and no results are kept.
        /// </summary>
        public void __Gen_Delegate_Imp28(LuaTable p0, object p1)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.Push(L, p0);
                
            
            translator.PushAny(L, p1);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }
        
        /// <summary>
        /// A LuaTable and an object go in, and one int comes out.
        /// </summary>
        public int __Gen_Delegate_Imp29(LuaTable p0, object p1)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.Push(L, p0);
                
            
            translator.PushAny(L, p1);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            int __gen_ret = LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// A LuaTable, an object and an int go in, making 3 arguments, and no results are kept.
        /// </summary>
        public void __Gen_Delegate_Imp30(LuaTable p0, object p1, int p2)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.Push(L, p0);
                
            
            translator.PushAny(L, p1);
            
            LuaDLL.Lua.xlua_pushinteger(L, p2);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 0, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }
        
        /// <summary>
        /// A single LuaTable goes in, and no results are kept.
        /// </summary>
        public void __Gen_Delegate_Imp31(LuaTable p0)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.Push(L, p0);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }
        
        /// <summary>
        /// Two ints go in and no results are kept, so no translator is needed.
        /// </summary>
        public void __Gen_Delegate_Imp32(int p0, int p1)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            LuaDLL.Lua.xlua_pushinteger(L, p0);
            
            LuaDLL.Lua.xlua_pushinteger(L, p1);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }
        
        /// <summary>
        /// An object and two ints go in, and no results are kept.
        /// </summary>
        public void __Gen_Delegate_Imp33(object p0, int p1, int p2)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.PushAny(L, p0);
            
            LuaDLL.Lua.xlua_pushinteger(L, p1);
            
            LuaDLL.Lua.xlua_pushinteger(L, p2);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 0, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }
        
        /// <summary>
        /// An object goes in, and the single result is converted by GetObject and cast to LuaTable.
        /// </summary>
        public LuaTable __Gen_Delegate_Imp34(object p0)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.PushAny(L, p0);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaTable __gen_ret = (LuaTable)translator.GetObject(L, errFunc + 1, typeof(LuaTable));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
        /// <summary>
        /// An object and two ints go in, and a LuaTable comes out through GetObject.
        /// </summary>
        public LuaTable __Gen_Delegate_Imp35(object p0, int p1, int p2)
        {
            System.IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			
            translator.PushAny(L, p0);
            
            LuaDLL.Lua.xlua_pushinteger(L, p1);
            
            LuaDLL.Lua.xlua_pushinteger(L, p2);
            
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 1, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaTable __gen_ret = (LuaTable)translator.GetObject(L, errFunc + 1, typeof(LuaTable));
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
        
		
        /// <summary>
        /// Compares the requested type for exact equality with each supported delegate type. On a
        /// match it returns a new delegate bound to this instance's corresponding method. Any other
        /// type, including one with an identical signature but a different declared type, falls
        /// through to null. Each call creates a fresh delegate object, so results of separate calls
        /// are not the same reference.
        /// </summary>
        public override Delegate GetDelegateByType(Type type)
        {
            if(type == typeof(GameEngine.LuaUpdate))
            {
                return new GameEngine.LuaUpdate(__Gen_Delegate_Imp0);
            }
            
            if(type == typeof(GameEngine.LuaNetworkMsg))
            {
                return new GameEngine.LuaNetworkMsg(__Gen_Delegate_Imp1);
            }
            
            if(type == typeof(GameEngine.LuaTouchEvent))
            {
                return new GameEngine.LuaTouchEvent(__Gen_Delegate_Imp2);
            }
            
            if(type == typeof(GameEngine.LuaGetText))
            {
                return new GameEngine.LuaGetText(__Gen_Delegate_Imp3);
            }
            
            if(type == typeof(GameEngine.LuaBackKey))
            {
                return new GameEngine.LuaBackKey(__Gen_Delegate_Imp4);
            }
            
            // System.Action and UnityAction reuse the zero-argument method that also backs
            // LuaBackKey, so all three call the same Lua function in the same way.
            if(type == typeof(System.Action))
            {
                return new System.Action(__Gen_Delegate_Imp4);
            }
            
            if(type == typeof(UnityEngine.Events.UnityAction))
            {
                return new UnityEngine.Events.UnityAction(__Gen_Delegate_Imp4);
            }
            
            if(type == typeof(InvokeLua.CalcNew))
            {
                return new InvokeLua.CalcNew(__Gen_Delegate_Imp5);
            }
            
            if(type == typeof(XLuaTest.IntParam))
            {
                return new XLuaTest.IntParam(__Gen_Delegate_Imp6);
            }
            
            if(type == typeof(XLuaTest.Vector3Param))
            {
                return new XLuaTest.Vector3Param(__Gen_Delegate_Imp7);
            }
            
            if(type == typeof(XLuaTest.CustomValueTypeParam))
            {
                return new XLuaTest.CustomValueTypeParam(__Gen_Delegate_Imp8);
            }
            
            if(type == typeof(XLuaTest.EnumParam))
            {
                return new XLuaTest.EnumParam(__Gen_Delegate_Imp9);
            }
            
            if(type == typeof(XLuaTest.DecimalParam))
            {
                return new XLuaTest.DecimalParam(__Gen_Delegate_Imp10);
            }
            
            if(type == typeof(XLuaTest.ArrayAccess))
            {
                return new XLuaTest.ArrayAccess(__Gen_Delegate_Imp11);
            }
            
            // typeof on a closed generic type is exact, so Action<bool>, Action<string> and
            // Action<double> never match each other. The order of these checks does not change the
            // outcome.
            if(type == typeof(System.Action<bool>))
            {
                return new System.Action<bool>(__Gen_Delegate_Imp12);
            }
            
            if(type == typeof(TestOutDelegate))
            {
                return new TestOutDelegate(__Gen_Delegate_Imp13);
            }
            
            if(type == typeof(System.Func<double, double, double>))
            {
                return new System.Func<double, double, double>(__Gen_Delegate_Imp14);
            }
            
            if(type == typeof(System.Action<string>))
            {
                return new System.Action<string>(__Gen_Delegate_Imp15);
            }
            
            if(type == typeof(System.Action<double>))
            {
                return new System.Action<double>(__Gen_Delegate_Imp16);
            }
            
            if(type == typeof(CSCallLua.FDelegate))
            {
                return new CSCallLua.FDelegate(__Gen_Delegate_Imp17);
            }
            
            if(type == typeof(CSCallLua.GetE))
            {
                return new CSCallLua.GetE(__Gen_Delegate_Imp18);
            }
            
            
            // Null signals that this bridge has no method for the requested type; nothing is
            // thrown here.
            return null;
        }
    }
}
