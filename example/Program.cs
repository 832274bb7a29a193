using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: a console host that plays the engine's part. It copies the streaming assets (src/StreamingAssets,
/// or the folder given as the first argument) to a working folder, encrypts the Lua there as the editor's build
/// step does, builds the scene the boot needs and runs frames until Lua asks to quit or the frame limit passes.
/// </summary>
public static class Program
{
	public const int FrameLimit = 3600;

	public static int Main(string[] args)
	{
		string source = args.Length > 0 ? Path.GetFullPath(args[0]) : FindStreamingAssets();
		if (source == null || !Directory.Exists(source))
		{
			Console.Error.WriteLine("streaming assets folder not found: " + (source ?? "src/StreamingAssets"));
			return 2;
		}
		string workFolder = Path.Combine(Path.GetTempPath(), "game-example-" + Environment.ProcessId);
		Console.WriteLine("streaming assets: " + source + ", working folder: " + workFolder);
		Host.Reset();
		Prepare(source, workFolder);
		BuildScene();
		int frames = Run(FrameLimit, 16);
		Console.WriteLine(Host.QuitRequested ? "quit by Lua after " + frames + " frames" : "frame limit reached (" + frames + " frames)");
		Directory.Delete(workFolder, true);
		return 0;
	}

	/// <summary>src/StreamingAssets under the current directory or under a parent of the program's folder.</summary>
	public static string FindStreamingAssets()
	{
		string here = Path.Combine(Directory.GetCurrentDirectory(), "src", "StreamingAssets");
		if (Directory.Exists(here))
		{
			return here;
		}
		for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
		{
			string candidate = Path.Combine(dir.FullName, "src", "StreamingAssets");
			if (Directory.Exists(candidate))
			{
				return candidate;
			}
		}
		return null;
	}

	/// <summary>
	/// Copies the streaming assets to workFolder/StreamingAssets, points the engine's paths into workFolder
	/// (data = workFolder, persistent = workFolder/persistent) and encrypts the Lua there with LuaCrypt.CrypyLua.
	/// </summary>
	public static void Prepare(string streamingSource, string workFolder)
	{
		if (Directory.Exists(workFolder))
		{
			Directory.Delete(workFolder, true);
		}
		string streaming = Path.Combine(workFolder, "StreamingAssets");
		CopyFolder(streamingSource, streaming);
		string persistent = Path.Combine(workFolder, "persistent");
		Directory.CreateDirectory(persistent);
		Host.SetPaths(workFolder, streaming, persistent);
		LuaCrypt.CrypyLua();
	}

	static void CopyFolder(string from, string to)
	{
		Directory.CreateDirectory(to);
		foreach (string file in Directory.GetFiles(from))
		{
			File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
		}
		foreach (string dir in Directory.GetDirectories(from))
		{
			CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
		}
	}

	/// <summary>The boot scene: Main Camera, Game (GameEngine, TouchMgr), Game/Canvas (GraphicRaycaster), EventSystem.</summary>
	public static GameObject BuildScene()
	{
		GameObject cameraObject = new GameObject("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>().orthographic = true;
		GameObject game = new GameObject("Game");
		game.AddComponent<GameEngine>();
		game.AddComponent<TouchMgr>();
		GameObject canvas = new GameObject("Canvas");
		canvas.transform.parent = game.transform;
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<GraphicRaycaster>();
		new GameObject("EventSystem").AddComponent<EventSystem>();
		return game;
	}

	/// <summary>Runs frames until Lua asks to quit or frameLimit frames have run; sleepMs of wall time between frames lets downloads finish. Returns the frames run.</summary>
	public static int Run(int frameLimit, int sleepMs)
	{
		int frames = 0;
		while (!Host.QuitRequested && frames < frameLimit)
		{
			Host.Frame();
			frames++;
			if (sleepMs > 0)
			{
				Thread.Sleep(sleepMs);
			}
		}
		return frames;
	}
}
