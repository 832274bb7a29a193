// Stands in for the xLua example/tutorial types (XLuaTest.*, InvokeLua, CSCallLua, ...) that the
// generated glue in src/XLua names; only the members that glue touches.
using System;

namespace XLuaTest
{
	public struct Pedding
	{
		public byte c;
	}

	public struct MyStruct
	{
		public int a;
		public int b;
		public decimal c;
		public Pedding e;
	}

	public enum MyEnum
	{
		E1,
		E2
	}

	public delegate int IntParam(int p);
	public delegate UnityEngine.Vector3 Vector3Param(UnityEngine.Vector3 p);
	public delegate MyStruct CustomValueTypeParam(MyStruct p);
	public delegate MyEnum EnumParam(MyEnum p);
	public delegate decimal DecimalParam(decimal p);
	public delegate void ArrayAccess(Array arr);
}

public struct PushAsTableStruct
{
	public int x;
	public int y;
}

public class InvokeLua
{
	public interface ICalc
	{
	}

	public delegate ICalc CalcNew(int mode, params string[] args);
}

public class HotfixCalc
{
}

public delegate int TestOutDelegate(HotfixCalc calc, int a, out double b, ref string c);

public class CSCallLua
{
	/// <summary>
	/// DClass has no members in this stub, unlike xLua's CSCallLua example, whose DClass holds the
	/// int fields f1 and f2.
	/// </summary>
	public class DClass
	{
	}

	public delegate int FDelegate(int a, string b, out DClass c);

	public delegate Action GetE();

	public interface ItfD
	{
		int f1 { get; set; }
		int f2 { get; set; }
		int add(int a, int b);
	}
}

public struct StructTest
{
}

public static class FooExtension
{
}
