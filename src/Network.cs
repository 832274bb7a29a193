/*
 * Exposes a native networking library to C# and Lua through P/Invoke. Messages are handled through
 * the native instance returned by NetMsg_getInstance. To send, a caller creates a new message,
 * writes typed fields (optionally between beginStruct and endStruct) and sends it. To receive, a
 * caller loads a message and reads its fields back. The CConnectionMgr functions take no handle.
 * connectToServer registers a managed callback before connecting, so connection events reach
 * GameEngine.OnNetworkMsg.
 */
using System.Runtime.InteropServices;
using System;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class Network
{
    /// <summary>
    /// Every import below binds to this one native library.
    /// </summary>
    private const string DllName = "networkdll";

	public delegate void NetworkCallback(string param,int code,bool isReconnect);

    /// <summary>
    /// The native side returns a pointer and a length in bytes. Passing the length copies exactly
    /// that many bytes, so the text needs no terminating zero, and any embedded zero bytes are
    /// kept.
    /// </summary>
    public static string readString(IntPtr msgPtr)
    {
        int size = 0;
        IntPtr str_ptr = NetMsg_readString(msgPtr, out size);
        return Marshal.PtrToStringAnsi(str_ptr, size);
    }

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr NetMsg_getInstance();

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void  NetMsg_createNewMessage(IntPtr netMsgInstance);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void  NetMsg_sendMsg(IntPtr netMsgInstance);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void  NetMsg_loadMsg(IntPtr netMsgInstance);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void  NetMsg_releaseMsg(IntPtr netMsgInstance);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int32 NetMsg_readInt(IntPtr netMsgInstance);
    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern UInt32 NetMsg_readUInt(IntPtr netMsgInstance);
    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern UInt32 NetMsg_readUShort(IntPtr netMsgInstance);
    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int32 NetMsg_readShort(IntPtr netMsgInstance);
    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr  NetMsg_readString(IntPtr msgPtr,out Int32 sz);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern double  NetMsg_readFloat(IntPtr netMsgInstance);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern double  NetMsg_readDouble(IntPtr netMsgInstance);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern Boolean NetMsg_readBoolean(IntPtr netMsgInstance);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void  NetMsg_writeInt(IntPtr netMsgInstance, Int32 arg);
    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void NetMsg_writeUInt(IntPtr netMsgInstance, UInt32 arg);
    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void NetMsg_writeUShort(IntPtr netMsgInstance, UInt16 arg);
    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void NetMsg_writeShort(IntPtr netMsgInstance, Int16 arg);
    /// <summary>
    /// The managed string is marshalled with the default ANSI char set. Its length goes in
    /// separately as sz.
    /// </summary>
    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void  NetMsg_writeString(IntPtr netMsgInstance, string buffer,Int32 sz);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void NetMsg_writeFloat(IntPtr netMsgInstance, System.Single arg);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void NetMsg_writeDouble(IntPtr netMsgInstance, double arg);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void NetMsg_writeBoolean(IntPtr netMsgInstance, Boolean arg);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void NetMsg_beginStruct(IntPtr netMsgInstance);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void NetMsg_endStruct(IntPtr netMsgInstance);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int32 NetMsg_getCurrentMsgSize(IntPtr netMsgInstance);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int32 NetMsg_getMsgSize(IntPtr netMsgInstance);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern Boolean CConnectionMgr_hasPendingMsg();

    /// <summary>
    /// BlackList keeps this raw import out of xLua's generated bindings. Lua connects through
    /// connectToServer, which registers the callback first.
    /// </summary>
    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl), BlackList]
    public static extern Boolean CConnectionMgr_connectToServer(string pAddr, Int32 port, Boolean needEncrypt, Int32 type);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
	public static extern void CConnectionMgr_reconnectToServer(Int32 type);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CConnectionMgr_updateNetMsg(double dt);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CConnectionMgr_closeConnection();

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CConnectionMgr_initCrypto(string seed);

    /// <summary>
    /// Passes the delegate to native code as a function pointer. The returned Int32 is ignored by
    /// connectToServer.
    /// </summary>
    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
    public static extern Int32 SetNetworkCallback(NetworkCallback call);

	/// <summary>
	/// MonoPInvokeCallback marks this static method so ahead-of-time builds can hand it to native
	/// code as a callback. It only forwards the arguments to GameEngine.
	/// </summary>
	[MonoPInvokeCallback(typeof(NetworkCallback)), BlackList]
	public static void NetworkCallbackFunc(string msg,int code,bool isReconnect)
	{
		GameEngine.OnNetworkMsg(msg, code,isReconnect);
	}

    /// <summary>
    /// Kept in a static field so the delegate stays reachable, and is not collected, while native
    /// code holds its pointer.
    /// </summary>
    static NetworkCallback callback = null;
    public static bool connectToServer(string pAddr, int port, bool needEncrypt, int type)
    {
        if(callback == null)
        {
            callback = NetworkCallbackFunc;
        }
        // Registers the same delegate again on every connect, before the native connect call.
        SetNetworkCallback(callback);
        return CConnectionMgr_connectToServer(pAddr, port, needEncrypt, type);
    }
}
