/*
 * Tests the Network socket layer and HttpMsg from Lua after a boot, with a loopback TcpListener or
 * HttpListener as the peer. Init defines OnNetworkMsg, which appends the message, code and
 * reconnect flag to netlog. It also defines an update that calls CConnectionMgr_updateNetMsg, so
 * reports reach Lua as host frames run. Pump runs those frames until a condition holds or its
 * bound runs out. Every test ends in finally with Close, so a socket left by one test is not
 * reported into the next.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using XLua;
using Xunit;

/// <summary>
/// Network (networkdll) and HttpMsg, started from Lua after the boot, against a TcpListener and an
/// HttpListener on 127.0.0.1. Lua's update pumps CConnectionMgr_updateNetMsg, as the game's would.
/// </summary>
public class NetworkTests
{
	const string Init = @"
netlog = ''
function OnNetworkMsg(msg, code, isReconnect) netlog = netlog .. msg .. '|' .. code .. '|' .. tostring(isReconnect) .. ';' end
function update(dt) CS.Network.CConnectionMgr_updateNetMsg(dt) end
";

	static LuaEnv Start()
	{
		Host.Reset();
		return Boot.Start(Init);
	}

	// Runs frames (a bounded number) until the condition holds.
	static bool Pump(Func<bool> done)
	{
		// 500 rounds with a 10 ms sleep each allow roughly five seconds before the final check.
		for (int i = 0; i < 500; i++)
		{
			if (done())
			{
				return true;
			}
			Thread.Sleep(10);
			Host.Frame();
		}
		// One last check after the loop, so a condition met on the final frame still counts.
		return done();
	}

	static string Log(LuaEnv env)
	{
		return env.Global.Get<string>("netlog");
	}

	static TcpClient Accept(TcpListener listener)
	{
		// The accept starts before pumping, so frames keep running while the connection completes.
		Task<TcpClient> accept = listener.AcceptTcpClientAsync();
		Assert.True(Pump(() => accept.IsCompleted));
		TcpClient client = accept.Result;
		// A 5 s read timeout keeps a peer read from blocking the test indefinitely.
		client.ReceiveTimeout = 5000;
		return client;
	}

	static int Port(TcpListener listener)
	{
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	static void Close()
	{
		GameEngine.ClearAll();
		// Pumps once after ClearAll, so anything the close queues is handled now and not in the
		// next test's log.
		Network.CConnectionMgr_updateNetMsg(0);
	}

	[Fact]
	public void ConnectToServer_ReportsConnectedThenRefused()
	{
		LuaEnv env = Start();
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = Port(listener);
		try
		{
			// connectToServer returns true at once. The report with host:port and code 1 arrives
			// only after frames have run.
			env.DoString("ok = CS.Network.connectToServer('127.0.0.1', " + port + ", true, 1)");
			Assert.True(env.Global.Get<bool>("ok"));
			using (TcpClient peer = Accept(listener))
			{
				Assert.True(Pump(() => Log(env).Length > 0));
				Assert.Equal("127.0.0.1:" + port + "|1|false;", Log(env));
			}
			// With the listener stopped, a new connect is refused and reported with code 2 and the
			// socket error text.
			listener.Stop();
			env.DoString("CS.Network.connectToServer('127.0.0.1', " + port + ", false, 1)");
			Assert.True(Pump(() => Log(env).Contains("|2|")));
			Assert.EndsWith(";Connection refused|2|false;", Log(env));
		}
		finally
		{
			listener.Stop();
			Close();
		}
	}

	[Fact]
	public void Message_ReachesPeerAsOneFrameAndEchoReadsBack()
	{
		LuaEnv env = Start();
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		try
		{
			env.DoString("CS.Network.connectToServer('127.0.0.1', " + Port(listener) + ", false, 1)");
			using (TcpClient peer = Accept(listener))
			{
				Assert.True(Pump(() => Log(env).Contains("|1|")));
				env.DoString(@"
local N = CS.Network
local m = N.NetMsg_getInstance()
N.NetMsg_createNewMessage(m)
N.NetMsg_writeInt(m, -7) N.NetMsg_writeUInt(m, 4000000000) N.NetMsg_writeShort(m, -3) N.NetMsg_writeUShort(m, 65000)
N.NetMsg_beginStruct(m) N.NetMsg_writeString(m, 'hello', 5)
N.NetMsg_beginStruct(m) N.NetMsg_writeFloat(m, 1.5) N.NetMsg_writeDouble(m, -2.25) N.NetMsg_endStruct(m)
N.NetMsg_writeBoolean(m, true) N.NetMsg_endStruct(m)
sent = N.NetMsg_getCurrentMsgSize(m)
N.NetMsg_sendMsg(m)");
				// The size is 42 bytes. The int, uint, short and ushort take 4 + 4 + 2 + 2 = 12.
				// The outer struct adds a 4-byte length, the string as a 4-byte length plus 5
				// bytes (9), the inner struct with a 4-byte length, a float and a double (16), and
				// a 1-byte boolean, giving 4 + 9 + 16 + 1 = 30.
				Assert.Equal(42, env.Global.Get<int>("sent"));

				// The peer reads one frame: a big-endian length, then the body in the documented layout.
				NetworkStream stream = peer.GetStream();
				byte[] head = new byte[4];
				stream.ReadExactly(head);
				byte[] body = new byte[BinaryPrimitives.ReadInt32BigEndian(head)];
				stream.ReadExactly(body);
				Assert.Equal(42, body.Length);
				Assert.Equal(-7, BinaryPrimitives.ReadInt32BigEndian(body.AsSpan(0)));
				Assert.Equal(4000000000u, BinaryPrimitives.ReadUInt32BigEndian(body.AsSpan(4)));
				Assert.Equal(-3, BinaryPrimitives.ReadInt16BigEndian(body.AsSpan(8)));
				Assert.Equal(65000, BinaryPrimitives.ReadUInt16BigEndian(body.AsSpan(10)));
				// A struct length counts the bytes after its own length field: 9 + 16 + 1 = 26 for
				// the outer struct, and 4 + 8 = 12 for the inner one.
				Assert.Equal(26, BinaryPrimitives.ReadInt32BigEndian(body.AsSpan(12)));
				Assert.Equal(5, BinaryPrimitives.ReadInt32BigEndian(body.AsSpan(16)));
				Assert.Equal("hello", Encoding.ASCII.GetString(body, 20, 5));
				Assert.Equal(12, BinaryPrimitives.ReadInt32BigEndian(body.AsSpan(25)));
				Assert.Equal(1.5f, BinaryPrimitives.ReadSingleBigEndian(body.AsSpan(29)));
				Assert.Equal(-2.25, BinaryPrimitives.ReadDoubleBigEndian(body.AsSpan(33)));
				Assert.Equal(1, body[41]);

				// The peer sends it back; Lua reads the same values, skipping the inner struct by endStruct.
				stream.Write(head);
				stream.Write(body);
				Assert.True(Pump(() => Network.CConnectionMgr_hasPendingMsg()));
				env.DoString(@"
local N = CS.Network
local m = N.NetMsg_getInstance()
N.NetMsg_loadMsg(m)
local t = { N.NetMsg_getMsgSize(m), N.NetMsg_readInt(m), N.NetMsg_readUInt(m), N.NetMsg_readShort(m), N.NetMsg_readUShort(m) }
N.NetMsg_beginStruct(m) t[#t + 1] = N.readString(m)
N.NetMsg_beginStruct(m) t[#t + 1] = N.NetMsg_readFloat(m) N.NetMsg_endStruct(m)
t[#t + 1] = tostring(N.NetMsg_readBoolean(m)) N.NetMsg_endStruct(m)
N.NetMsg_releaseMsg(m)
t[#t + 1] = tostring(N.CConnectionMgr_hasPendingMsg())
got = table.concat(t, ',')");
				// The inner struct gives only its float, because endStruct skips the double. After
				// releaseMsg no message is pending, hence the final false.
				Assert.Equal("42,-7,4000000000,-3,65000,hello,1.5,true,false", env.Global.Get<string>("got"));
			}
		}
		finally
		{
			listener.Stop();
			Close();
		}
	}

	[Fact]
	public void Reconnect_ThenClose_ReportEachOnce()
	{
		LuaEnv env = Start();
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = Port(listener);
		try
		{
			env.DoString("CS.Network.connectToServer('127.0.0.1', " + port + ", false, 1)");
			using (TcpClient first = Accept(listener))
			{
				// The reconnect opens a second connection. Reading 0 bytes on the first peer shows
				// that the old socket was closed.
				env.DoString("CS.Network.CConnectionMgr_reconnectToServer(2)");
				using (TcpClient second = Accept(listener))
				{
					Assert.True(Pump(() => Log(env).Contains("|true;")));
					Assert.Equal(0, first.GetStream().Read(new byte[1]));
					env.DoString("CS.Network.CConnectionMgr_closeConnection()");
					// closeConnection reports 'closed' with code 4, and the second peer reaches
					// end of stream.
					Assert.True(Pump(() => Log(env).Contains("|4|")));
					Assert.Equal(0, second.GetStream().Read(new byte[1]));
				}
			}
			string connected = "127.0.0.1:" + port + "|1|";
			// The first connect is reported with false and the reconnect with true, then the close
			// once.
			Assert.Equal(connected + "false;" + connected + "true;closed|4|false;", Log(env));

			// Closing again (as GameEngine.ClearAll does on every shutdown) reports nothing.
			env.DoString("CS.Network.CConnectionMgr_closeConnection()");
			// Three frames give a second close the chance to report, but the log must still end
			// with a single close.
			for (int i = 0; i < 3; i++)
			{
				Host.Frame();
			}
			Assert.EndsWith(";closed|4|false;", Log(env));
		}
		finally
		{
			listener.Stop();
			Close();
		}
	}

	[Fact]
	public async Task HttpMsg_PostsJsonAndLogsStatusAndResponse()
	{
		LuaEnv env = Start();
		// The probe takes a free port and stops, and HttpListener then binds that number on
		// 127.0.0.1.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = Port(probe);
		probe.Stop();
		HttpListener http = new HttpListener();
		http.Prefixes.Add("http://127.0.0.1:" + port + "/");
		http.Start();
		TextWriter stdout = Console.Out;
		StringWriter captured = new StringWriter();
		// HttpMsg's result is checked through Console, so stdout is captured here and restored in
		// finally.
		Console.SetOut(captured);
		try
		{
			Task<HttpListenerContext> request = http.GetContextAsync();
			env.DoString(@"
local go = CS.UnityEngine.GameObject('Http')
go:AddComponent(typeof(CS.HttpMsg)):SendMsg('http://127.0.0.1:" + port + @"/report', '{""err"":""é""}')");
			Assert.True(Pump(() => request.IsCompleted));
			HttpListenerContext context = await request;
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			Assert.Equal("POST /report", context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath);
			Assert.Equal("application/json", context.Request.ContentType);
			Assert.Equal("{\"err\":\"é\"}", body);
			context.Response.StatusCode = 201;
			byte[] answer = Encoding.UTF8.GetBytes("stored");
			context.Response.OutputStream.Write(answer);
			context.Response.Close();
			Assert.True(Pump(() => captured.ToString().Contains("Status Code: ")));
			// The status code and the response body are printed with nothing between them, so 201
			// and stored run together.
			Assert.Contains("Status Code: 201stored", captured.ToString());
		}
		finally
		{
			Console.SetOut(stdout);
			http.Close();
			Close();
		}
	}
}
