// Stands in for xLua's value conversion (ObjectTranslator.Push*/Get*/GetObject; the structs that
// CopyByValue covers cross as blocks that its Pack and UnPack fill and read) and its reflection
// wrapper for types without generated code: methods with overloads, properties, fields,
// constructors; [BlackList] members stay hidden.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using KeraLua;
using KLua = KeraLua.Lua;
using static XLua.LuaDLL.Lua;

namespace XLua
{
	public partial class ObjectTranslator
	{
		public void Push(IntPtr L, object o)
		{
			PushAny(L, o);
		}

		// nil for null and for a destroyed engine object; numbers, strings and booleans as Lua values;
		// Lua references as themselves; everything else as userdata.
		public void PushAny(IntPtr L, object o)
		{
			KLua l = S(L);
			if (o == null || (o is UnityEngine.Object && (UnityEngine.Object)o == null))
			{
				l.PushNil();
				return;
			}
			if (o is LuaBase)
			{
				((LuaBase)o).Push(L);
				return;
			}
			if (o is byte[])
			{
				l.PushBuffer((byte[])o);
				return;
			}
			if (o is IntPtr)
			{
				l.PushLightUserData((IntPtr)o);
				return;
			}
			switch (Type.GetTypeCode(o.GetType()))
			{
				case TypeCode.Boolean:
					l.PushBoolean((bool)o);
					return;
				case TypeCode.String:
					LuaDLL.Lua.lua_pushstring(L, (string)o);
					return;
				case TypeCode.Single:
				case TypeCode.Double:
					l.PushNumber(Convert.ToDouble(o));
					return;
				case TypeCode.UInt64:
					l.PushInteger(unchecked((long)Convert.ToUInt64(o)));
					return;
				case TypeCode.Char:
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
					l.PushInteger(Convert.ToInt64(o));
					return;
			}
			PushObject(L, o);
		}

		public void PushDecimal(IntPtr L, decimal val) { PushObject(L, val); }
		public void PushUnityEngineVector3(IntPtr L, UnityEngine.Vector3 val) { PushObject(L, val); }
		public void PushUnityEngineColor(IntPtr L, UnityEngine.Color val) { PushObject(L, val); }
		public void PushXLuaTestMyStruct(IntPtr L, XLuaTest.MyStruct val) { PushObject(L, val); }
		/// <summary>
		/// Enums go through PushAny, whose type-code switch sees their underlying integer type, so
		/// Lua gets a plain integer here, unlike xLua, which pushes enum values as userdata.
		/// </summary>
		public void PushXLuaTestMyEnum(IntPtr L, XLuaTest.MyEnum val) { PushAny(L, val); }

		// One userdata per live reference object (found again through a weak table); a struct that
		// CopyByValue covers as a block that its Pack fills, any other struct as a boxed copy.
		void PushObject(IntPtr L, object o)
		{
			KLua l = S(L);
			Type type = o.GetType();
			IntPtr block;
			if (!type.IsValueType && userdatas.TryGetValue(o, out block))
			{
				PushHelper(L, "cache");
				l.PushLightUserData(block);
				if (l.RawGet(-2) == LuaType.UserData)
				{
					l.Remove(-2);
					return;
				}
				l.Pop(2);
			}
			Ensure(L, type);
			MethodInfo[] copier = Copier(type);
			block = l.NewUserData(copier == null ? 4 : Marshal.SizeOf(type));
			l.RawGetInteger(LuaRegistry.Index, metaRefs[type]);
			l.SetMetaTable(-2);
			if (copier != null)
			{
				blockTypes[block] = type;
				copier[0].Invoke(null, new object[] { block, 0, o });
				return;
			}
			objects[block] = o;
			if (!type.IsValueType)
			{
				userdatas[o] = block;
				PushHelper(L, "cache");
				l.PushLightUserData(block);
				l.PushCopy(-3);
				l.RawSet(-3);
				l.Pop(1);
			}
		}

		// A block is read back with CopyByValue.UnPack(buff, 0, out v).
		public object FastGetCSObj(IntPtr L, int idx)
		{
			KLua l = S(L);
			object o;
			Type type;
			if (l.Type(idx) != LuaType.UserData)
				return null;
			IntPtr block = l.ToUserData(idx);
			if (blockTypes.TryGetValue(block, out type))
			{
				object[] args = { block, 0, null };
				Copier(type)[1].Invoke(null, args);
				return args[2];
			}
			return objects.TryGetValue(block, out o) ? o : null;
		}

		// Writes a struct back into the block at idx (a field or property that Lua set on it); null
		// (a static member) writes nothing.
		void Update(IntPtr L, int idx, object o)
		{
			IntPtr block = S(L).ToUserData(idx);
			Type type;
			if (o != null && blockTypes.TryGetValue(block, out type))
				Copier(type)[0].Invoke(null, new object[] { block, 0, o });
		}

		// CopyByValue's Pack(buff, offset, T), UnPack(buff, offset, out T) and
		// UnPack(translator, L, idx, out T) for a struct type; null when it has not all three.
		MethodInfo[] Copier(Type t)
		{
			MethodInfo[] m;
			if (copiers.TryGetValue(t, out m))
				return m;
			if (CopyByValue.IsStruct(t))
			{
				Type byRef = t.MakeByRefType();
				m = new[]
				{
					typeof(CopyByValue).GetMethod("Pack", new[] { typeof(IntPtr), typeof(int), t }),
					typeof(CopyByValue).GetMethod("UnPack", new[] { typeof(IntPtr), typeof(int), byRef }),
					typeof(CopyByValue).GetMethod("UnPack", new[] { typeof(ObjectTranslator), typeof(IntPtr), typeof(int), byRef })
				};
			}
			return copiers[t] = m == null || Array.IndexOf(m, null) >= 0 ? null : m;
		}

		public void Get<T>(IntPtr L, int idx, out T val)
		{
			object o = GetObject(L, idx, typeof(T));
			val = o == null ? default(T) : (T)o;
		}

		public T GetDelegate<T>(IntPtr L, int idx)
		{
			T val;
			Get(L, idx, out val);
			return val;
		}

		public bool Assignable<T>(IntPtr L, int idx)
		{
			return Matches(L, idx, typeof(T));
		}

		static bool IsNumeric(Type t)
		{
			TypeCode code = Type.GetTypeCode(t);
			return code >= TypeCode.Char && code <= TypeCode.Decimal;
		}

		internal bool Matches(IntPtr L, int idx, Type t)
		{
			return Score(L, idx, t) > 0;
		}

		// How well the Lua value at idx fits a parameter of type t: 0 not at all, 3 best (an integer
		// prefers int/long, a float double/float, a userdata its own type).
		int Score(IntPtr L, int idx, Type t)
		{
			if (t.IsByRef)
				t = t.GetElementType();
			if (t == typeof(object))
				return 1;
			Type u = Nullable.GetUnderlyingType(t) ?? t;
			KLua l = S(L);
			switch (l.Type(idx))
			{
				case LuaType.None:
				case LuaType.Nil:
					return !t.IsValueType || u != t ? 3 : 0;
				case LuaType.Boolean:
					return u == typeof(bool) ? 3 : 0;
				case LuaType.Number:
					if (!IsNumeric(u))
						return 0;
					TypeCode code = Type.GetTypeCode(u);
					if (l.IsInteger(idx))
						return code == TypeCode.Int32 || code == TypeCode.Int64 ? 3 : (code <= TypeCode.UInt64 ? 2 : 1);
					return code == TypeCode.Double || code == TypeCode.Single ? 3 : (code == TypeCode.Decimal ? 2 : 1);
				case LuaType.String:
					return t == typeof(string) ? 3 : (t == typeof(byte[]) ? 2 : 0);
				case LuaType.Table:
					return t == typeof(LuaTable) || t.IsArray || IsList(t) || t.IsInterface || (t.IsValueType && !t.IsPrimitive && !t.IsEnum) ? 3 : 0;
				case LuaType.Function:
					return t == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(t) ? 3 : 0;
				case LuaType.UserData:
					object o = FastGetCSObj(L, idx);
					if (o == null)
						return 0;
					return o.GetType() == u ? 3 : (u.IsInstanceOfType(o) ? 2 : (o is decimal && IsNumeric(u) ? 1 : 0));
				case LuaType.LightUserData:
					return t == typeof(IntPtr) ? 3 : 0;
			}
			return 0;
		}

		int Ref(IntPtr L, int idx)
		{
			KLua l = S(L);
			l.PushCopy(idx);
			return l.Ref(LuaRegistry.Index);
		}

		// The Lua value at idx as an object of type t (null for nil; t == object gives the natural type).
		public object GetObject(IntPtr L, int idx, Type t)
		{
			KLua l = S(L);
			idx = l.AbsIndex(idx);
			if (t == null)
				t = typeof(object);
			switch (l.Type(idx))
			{
				case LuaType.Boolean:
					return l.ToBoolean(idx);
				case LuaType.Number:
					return ConvertNumber(l.IsInteger(idx) ? (object)l.ToInteger(idx) : l.ToNumber(idx), t);
				case LuaType.String:
					if (t == typeof(byte[]))
						return l.ToBuffer(idx, false);
					string s = LuaDLL.Lua.lua_tostring(L, idx);
					return IsNumeric(Nullable.GetUnderlyingType(t) ?? t) ? ConvertNumber(double.Parse(s, CultureInfo.InvariantCulture), t) : s;
				case LuaType.Table:
					return TableTo(L, idx, t);
				case LuaType.Function:
					if (typeof(Delegate).IsAssignableFrom(t))
					{
						Delegate d = new DelegateBridge(Ref(L, idx), luaEnv).GetDelegateByType(t);
						return d ?? new LuaFunction(Ref(L, idx), luaEnv).MakeDelegate(t);
					}
					return new LuaFunction(Ref(L, idx), luaEnv);
				case LuaType.UserData:
					object o = FastGetCSObj(L, idx);
					return o is decimal && t != typeof(decimal) && IsNumeric(t) ? Convert.ChangeType(o, t) : o;
				case LuaType.LightUserData:
					return l.ToUserData(idx);
			}
			return null;
		}

		static object ConvertNumber(object n, Type t)
		{
			t = Nullable.GetUnderlyingType(t) ?? t;
			if (t == typeof(object) || t == n.GetType())
				return n;
			if (t.IsEnum)
				return Enum.ToObject(t, n is double ? (long)(double)n : (long)n);
			if (t == typeof(string))
				return Convert.ToString(n, CultureInfo.InvariantCulture);
			TypeCode code = Type.GetTypeCode(t);
			if (code >= TypeCode.Char && code <= TypeCode.UInt64)
				return Convert.ChangeType(n is double ? Math.Truncate((double)n) : n, t, CultureInfo.InvariantCulture);
			if (code >= TypeCode.Single && code <= TypeCode.Decimal)
				return Convert.ChangeType(n, t, CultureInfo.InvariantCulture);
			return n;
		}

		// A table as LuaTable, as a C# interface through its generated bridge
		// (XLua.CSObjectWrap.<name>Bridge.__Create), as an array or list, or as a struct: through
		// CopyByValue.UnPack(translator, L, idx, out v) where it covers the type, else filled by field name.
		object TableTo(IntPtr L, int idx, Type t)
		{
			KLua l = S(L);
			if (t.IsInterface)
			{
				Type bridge = typeof(ObjectTranslator).Assembly.GetType(WrapName(t) + "Bridge");
				if (bridge == null)
					throw new InvalidCastException("no bridge for interface " + t);
				return bridge.GetMethod("__Create").Invoke(null, new object[] { Ref(L, idx), luaEnv });
			}
			if (t.IsArray)
			{
				Type element = t.GetElementType();
				Array array = Array.CreateInstance(element, l.RawLen(idx));
				for (int i = 0; i < array.Length; i++)
				{
					l.RawGetInteger(idx, i + 1);
					array.SetValue(ToParam(L, -1, element), i);
					l.Pop(1);
				}
				return array;
			}
			if (IsList(t))
			{
				IList list = (IList)Activator.CreateInstance(t);
				Type element = t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object);
				for (int i = 1; i <= l.RawLen(idx); i++)
				{
					l.RawGetInteger(idx, i);
					list.Add(ToParam(L, -1, element));
					l.Pop(1);
				}
				return list;
			}
			MethodInfo[] copier = Copier(t);
			if (copier != null)
			{
				object[] args = { this, L, idx, null };
				copier[2].Invoke(null, args);
				return args[3];
			}
			if (t.IsValueType && !t.IsPrimitive && !t.IsEnum)
			{
				object obj = Activator.CreateInstance(t);
				foreach (FieldInfo field in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					if (Utils.LoadField(L, idx, field.Name))
						field.SetValue(obj, ToParam(L, -1, field.FieldType));
					l.Pop(1);
				}
				return obj;
			}
			return new LuaTable(Ref(L, idx), luaEnv);
		}

		static bool IsList(Type t)
		{
			return typeof(IList).IsAssignableFrom(t) && !t.IsArray && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null;
		}

		object ToParam(IntPtr L, int idx, Type t)
		{
			object o = GetObject(L, idx, t);
			return o == null && t.IsValueType ? Activator.CreateInstance(t) : o;
		}

		static bool Visible(MemberInfo member)
		{
			return !member.IsDefined(typeof(BlackListAttribute), false);
		}

		// Reflection lookup of one member name (args: key, object, isSet). Results: 1 + method,
		// 2 + getter, 3 + setter, 4 + value (an element of a list), or nothing.
		int Resolve(IntPtr L, Type type, bool isStatic)
		{
			KLua l = S(L);
			if (l.Type(1) == LuaType.Number)
			{
				IList list = isStatic ? null : FastGetCSObj(L, 2) as IList;
				if (list == null)
					return 0;
				l.PushInteger(4);
				PushAny(L, list[(int)l.ToInteger(1)]);
				return 2;
			}
			string name = LuaDLL.Lua.lua_tostring(L, 1);
			bool set = l.ToBoolean(3);
			BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance);
			MemberInfo[] members = name == null ? new MemberInfo[0] : type.GetMember(name, flags).Where(Visible).ToArray();
			int first = isStatic ? 1 : 2;
			Func<IntPtr, object> target = x => isStatic ? null : Target(x);
			foreach (MemberInfo member in members)
			{
				PropertyInfo property = member as PropertyInfo;
				FieldInfo field = member as FieldInfo;
				if (property != null && property.GetIndexParameters().Length > 0)
					continue;
				LuaDLL.lua_CSFunction f = null;
				if (set && property != null && property.GetSetMethod() != null)
					f = x => { object o = target(x); property.SetValue(o, ToParam(x, first, property.PropertyType)); Update(x, 1, o); return 0; };
				else if (set && field != null && !field.IsInitOnly && !field.IsLiteral)
					f = x => { object o = target(x); field.SetValue(o, ToParam(x, first, field.FieldType)); Update(x, 1, o); return 0; };
				else if (!set && property != null && property.GetGetMethod() != null)
					f = x => { PushAny(x, property.GetValue(target(x))); return 1; };
				else if (!set && field != null)
					f = x => { PushAny(x, field.GetValue(target(x))); return 1; };
				if (f != null)
				{
					l.PushInteger(set ? 3 : 2);
					PushFunc(L, f);
					return 2;
				}
			}
			if (set)
				return 0;
			MethodBase[] methods = members.OfType<MethodInfo>().Where(m => !m.IsGenericMethodDefinition).ToArray();
			if (methods.Length > 0)
			{
				l.PushInteger(1);
				PushFunc(L, x => CallMethod(x, methods, first, null));
				return 2;
			}
			Type nested = isStatic && name != null ? type.GetNestedType(name, BindingFlags.Public) : null;
			if (nested == null)
				return 0;
			l.PushInteger(1);
			PushClass(L, nested);
			return 2;
		}

		object Target(IntPtr L)
		{
			object target = FastGetCSObj(L, 1);
			if (target == null)
				throw new InvalidOperationException("the receiver is not a C# object (call it with ':')");
			return target;
		}

		// Picks the overload whose parameters fit the Lua arguments from slot 'first' on best: first
		// among those taking exactly as many arguments, then allowing defaults and params arrays.
		// Results: the return value (or the new object), then ref/out values.
		int CallMethod(IntPtr L, MethodBase[] candidates, int first, Type ctorType)
		{
			int n = S(L).GetTop() - first + 1;
			object target = first == 2 && ctorType == null ? Target(L) : null;
			for (int pass = 0; pass < 2; pass++)
			{
				MethodBase best = null;
				object[] bestArgs = null;
				int bestScore = -1;
				foreach (MethodBase method in candidates)
				{
					int score;
					object[] args = MatchArgs(L, method.GetParameters(), first, n, pass == 1, out score);
					if (args != null && score > bestScore)
					{
						best = method;
						bestArgs = args;
						bestScore = score;
					}
				}
				if (best == null)
					continue;
				int count = 0;
				object ret = ctorType != null ? ((ConstructorInfo)best).Invoke(bestArgs) : best.Invoke(target, bestArgs);
				if (ctorType != null || ((MethodInfo)best).ReturnType != typeof(void))
				{
					PushAny(L, ret);
					count++;
				}
				ParameterInfo[] ps = best.GetParameters();
				for (int i = 0; i < ps.Length; i++)
				{
					if (ps[i].ParameterType.IsByRef)
					{
						PushAny(L, bestArgs[i]);
						count++;
					}
				}
				return count;
			}
			if (ctorType != null && n == 0 && ctorType.IsValueType)
			{
				PushAny(L, Activator.CreateInstance(ctorType));
				return 1;
			}
			string name = ctorType != null ? ctorType.FullName + " constructor" : candidates[0].DeclaringType.FullName + "." + candidates[0].Name;
			return LuaDLL.Lua.luaL_error(L, "invalid arguments to " + name + "!");
		}

		object[] MatchArgs(IntPtr L, ParameterInfo[] ps, int first, int n, bool loose, out int score)
		{
			object[] args = new object[ps.Length];
			score = 0;
			int a = 0;
			for (int i = 0; i < ps.Length; i++)
			{
				ParameterInfo p = ps[i];
				Type t = p.ParameterType;
				if (t.IsByRef)
				{
					t = t.GetElementType();
					if (p.IsOut)
						continue;
				}
				if (loose && i == ps.Length - 1 && t.IsArray && p.IsDefined(typeof(ParamArrayAttribute), false))
				{
					Type element = t.GetElementType();
					Array rest = Array.CreateInstance(element, Math.Max(0, n - a));
					for (int j = 0; j < rest.Length; j++, a++)
					{
						int s = Score(L, first + a, element);
						if (s == 0)
							return null;
						score += s;
						rest.SetValue(ToParam(L, first + a, element), j);
					}
					args[i] = rest;
					continue;
				}
				if (a >= n)
				{
					if (!loose || !p.IsOptional)
						return null;
					args[i] = p.HasDefaultValue && p.DefaultValue != null ? p.DefaultValue : (t.IsValueType ? Activator.CreateInstance(t) : null);
					continue;
				}
				int fit = Score(L, first + a, t);
				if (fit == 0)
					return null;
				score += fit;
				args[i] = ToParam(L, first + a, t);
				a++;
			}
			return a == n ? args : null;
		}
	}
}
