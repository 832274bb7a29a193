/*
 * Runs the version check and bundle download flow from Lua against a local HttpListener.
 * HttpClient reaches it through the default proxy, so the game's requests are answered from
 * m_files, keyed by path. Check registers a callback that appends each status and its two
 * arguments to the Lua global log. On any status other than checkFileMD5 or downLoadFile it quits
 * the host, which ends Program.Run. Gate writes the server's version JSON, and Manifest and Bundle
 * build version.xml and the encrypted zip bundles. Run boots a folder and returns the log.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using XLua;
using Xunit;

// The hot-update flow from Lua, against an HttpListener that the proxy points at.
public class HotUpdateTests : IDisposable
{
	const string Check = @"log = ''
CS.UnityEngine.GameObject.Find('Game'):GetComponent(typeof(CS.GameEngine)):BeginCheckVersion(function(s, a, b)
	log = log .. table.concat({s, a, b}, ' ') .. ';'
	if s ~= 'checkFileMD5' and s ~= 'downLoadFile' then CS.UnityEngine.Host.Quit() end
end)";
	/// <summary>
	/// The folder path from which these tests serve the manifest and bundles to the flow.
	/// </summary>
	const string Dir = "/Android/22/";
	readonly HttpListener m_http = new HttpListener();
	readonly IWebProxy m_oldProxy = HttpClient.DefaultProxy;
	readonly Dictionary<string, byte[]> m_files = new Dictionary<string, byte[]>();
	/// <summary>
	/// Every requested path is queued, so a test can check which files the flow asked for.
	/// </summary>
	readonly ConcurrentQueue<string> m_requests = new ConcurrentQueue<string>();

	// Requests come only while Run waits for the flow.
	public HotUpdateTests()
	{
		// Binding port 0 lets the OS choose a free port. The socket is closed before the listener
		// takes that number.
		int port = FreePort();
		m_http.Prefixes.Add("http://+:" + port + "/");
		m_http.Start();
		// The loop answers with 200 and the stored bytes, or with 404 and an empty body for any
		// unknown path.
		Task.Run(async () =>
		{
			while (true)
			{
				HttpListenerContext c = await m_http.GetContextAsync();
				m_requests.Enqueue(c.Request.Url.AbsolutePath);
				c.Response.StatusCode = m_files.TryGetValue(c.Request.Url.AbsolutePath, out byte[] body) ? 200 : 404;
				c.Response.Close(body ?? new byte[0], false);
			}
		});
		// The proxy is set after the listener has started. Dispose restores the old proxy and
		// closes the listener.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
	}

	public void Dispose() { HttpClient.DefaultProxy = m_oldProxy; m_http.Close(); }

	static int FreePort()
	{
		using Socket s = new Socket(SocketType.Stream, ProtocolType.Tcp);
		s.Bind(new IPEndPoint(IPAddress.Loopback, 0));
		return ((IPEndPoint)s.LocalEndPoint).Port;
	}

	void Gate(int resourceVersion, int minEngine = 1, int close = 0, int maintain = 0)
	{
		// Only the XiaoMiTest section is filled. A non-zero maintenanceTimeStamp or isCloseServer,
		// or minEngineVersion 2, each stops the flow with its own status in the test below.
		m_files["/version_xiaomiBeta.json"] = Encoding.UTF8.GetBytes($$$"""{"maintenanceTimeStamp":{{{maintain}}},"XiaoMiTest":{"resourceVersion":{{{resourceVersion}}},"minEngineVersion":{{{minEngine}}},"isCloseServer":{{{close}}},"closeServerTip":"back soon"}}""");
	}

	/// <summary>
	/// Each folder holds the Check chunk and a plain module returning 'streaming'. That module
	/// tells a module loaded from the folder apart from one loaded from a bundle.
	/// </summary>
	static string Folder() { return Boot.Folder(Check, ("plain", "return 'streaming'")); }

	static string Run(string folder = null, Action beforeFlow = null)
	{
		LuaEnv env = Boot.StartFolder(folder ?? Folder());
		beforeFlow?.Invoke();
		Program.Run(3000, 5);
		return env.Global.Get<string>("log");
	}

	static byte[] Bundle(string asset, string lua)
	{
		MemoryStream ms = new MemoryStream();
		using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
		using (StreamWriter w = new StreamWriter(zip.CreateEntry(asset).Open()))
			w.Write(typeof(LuaCrypt).GetMethod("LuaEncrypt", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { lua }));
		return ms.ToArray();
	}

	static byte[] Manifest(int version, params (string name, byte[] bundle)[] files)
	{
		return Encoding.UTF8.GetBytes($"<files resourceVersion=\"{version}\">" + string.Concat(files.Select(f =>
			$"<file><vistName>{f.name}</vistName><bundleName>{f.name}.unity3d</bundleName><md5>{Convert.ToHexStringLower(MD5.HashData(f.bundle))}</md5></file>")) + "</files>");
	}

	[Fact]
	public void GateAndShippedManifestStatuses()
	{
		Host.Reset();
		// No version JSON is served yet, so the 404 ends the flow with netError.
		Assert.Equal("netError;", Run());
		Gate(22, close: 1);
		Assert.Equal("serverClose back soon;", Run());
		Gate(22, minEngine: 2);
		Assert.Equal("engineUpdate http://app.mi.com/details?id=com.example.game.mi;", Run());
		Gate(22, maintain: 1700000000);
		Assert.Equal("serverMaintain 1700000000;", Run());
		Gate(22);
		// A missing shipped version.xml and an unreadable one both give localFileError.
		foreach (string bad in new[] { null, "not a manifest" })
		{
			string folder = Folder();
			File.Delete(folder + "/version.xml");
			if (bad != null) File.WriteAllText(folder + "/version.xml", bad);
			Assert.Equal("localFileError;", Run(folder));
		}
		// Resource version 20 ends in done with no downloads, and an autoUpdate folder made before
		// the flow starts is deleted.
		Gate(20);
		Assert.Equal("done;", Run(null, () => Directory.CreateDirectory(Boot.Persistent + "/autoUpdate")));
		Assert.False(Directory.Exists(Boot.Persistent + "/autoUpdate"));
		// A proxy on a port where nothing listens makes the request fail, which also reads as
		// netError.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + FreePort());
		Assert.Equal("netError;", Run());
	}

	[Fact]
	public void DownloadsThenLoadsLuaFromBundles()
	{
		Host.Reset();
		byte[] extra = Bundle("extra.lua", "return 'extra'"), kept = Bundle("kept.lua", "return 'kept'"), stale = Bundle("stale.lua", "return 2");
		Gate(22);
		// kept is not served, because it already exists locally with a matching MD5. stale exists
		// locally with other bytes and extra does not exist at all, so two of the three files are
		// downloaded.
		m_files[Dir + "version.xml"] = Manifest(22, ("extra.lua", extra), ("kept.lua", kept), ("stale.lua", stale));
		m_files[Dir + "extra.lua.unity3d"] = extra;
		m_files[Dir + "stale.lua.unity3d"] = stale;
		string update = null;
		string log = Run(null, () =>
		{
			update = Directory.CreateDirectory(Boot.Persistent + "/autoUpdate").FullName;
			// The old local manifest is version 21 with no files. orphan.unity3d is not in the new
			// manifest, and it is gone afterwards.
			File.WriteAllBytes(update + "/version.xml", Manifest(21));
			File.WriteAllBytes(update + "/kept.lua.unity3d", kept);
			File.WriteAllText(update + "/stale.lua.unity3d", "v1");
			File.WriteAllText(update + "/orphan.unity3d", "x");
		});
		// checkFileMD5 counts 0, 1 and 2 of 3 files, then downLoadFile counts 1 and 2 of 2.
		Assert.Equal("checkFileMD5 0 3;checkFileMD5 1 3;checkFileMD5 2 3;downLoadFile 1 2;downLoadFile 2 2;done;", log);
		Assert.Equal("extra.lua.unity3d kept.lua.unity3d stale.lua.unity3d version.xml", string.Join(" ", Directory.GetFiles(update).Select(Path.GetFileName).Order()));
		Assert.Contains("resourceVersion=\"22\"", File.ReadAllText(update + "/version.xml"));
		// require finds extra and kept in the bundles, but finds plain only in the streaming
		// folder.
		GameEngine.m_luaEnv.DoString("r = require('extra') .. require('kept') .. require('plain')");
		Assert.Equal("extrakeptstreaming", GameEngine.m_luaEnv.Global.Get<string>("r"));
	}

	[Fact]
	public void DownloadFailures()
	{
		Host.Reset();
		Gate(22);
		// Only the gate is served, so the 404 for the manifest gives netError.
		Assert.Equal("netError;", Run());
		m_files[Dir + "version.xml"] = Encoding.UTF8.GetBytes("not a manifest");
		// An unparsable downloaded manifest also gives netError.
		Assert.Equal("netError;", Run());
		m_files[Dir + "version.xml"] = Manifest(22, ("extra.lua", Bundle("extra.lua", "return 1")));
		// The bundle is listed but not served, so the first download fails.
		Assert.Equal("downLoadFile 1 1;netError;", Run());
		// The served bytes differ from the MD5 in the manifest. The flow fails the same way and
		// leaves no file in autoUpdate.
		m_files[Dir + "extra.lua.unity3d"] = Bundle("extra.lua", "return 2");
		Assert.Equal("downLoadFile 1 1;netError;", Run());
		Assert.False(File.Exists(Boot.Persistent + "/autoUpdate/extra.lua.unity3d"));
		// The second of three fails its MD5: the flow ends there.
		byte[] a = Bundle("a.lua", "return 1"), b = Bundle("b.lua", "return 2"), c = Bundle("c.lua", "return 3");
		m_files[Dir + "version.xml"] = Manifest(22, ("a.lua", a), ("b.lua", b), ("c.lua", c));
		m_files[Dir + "a.lua.unity3d"] = a;
		// b's path serves c's bytes, so b fails its MD5 check.
		m_files[Dir + "b.lua.unity3d"] = c;
		m_files[Dir + "c.lua.unity3d"] = c;
		Assert.Equal("downLoadFile 1 3;downLoadFile 2 3;netError;", Run());
		// The sleep gives the listener time to record any late request before the test checks that
		// c was never requested.
		Thread.Sleep(200);
		Assert.DoesNotContain(Dir + "c.lua.unity3d", m_requests);
	}
}
