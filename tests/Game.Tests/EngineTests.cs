/*
 * Tests engine-side components by adding them to GameObjects built in code and advancing the host
 * by frames. It checks scene loads, IMGUI button labels, console output and a UI Text. Logged
 * captures what a component writes to Console during an action, and restores the previous writer
 * even if the action throws.
 */
using System;
using System.IO;
using UnityCommon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine-side components, run through the host API on objects built here.
public class EngineTests
{
	static string Logged(Action run)
	{
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			run();
		}
		finally
		{
			Console.SetOut(old);
		}
		return log.ToString();
	}

	[Fact]
	public void LoadDefaultSceneLoadsDefaultOnStart()
	{
		Host.Reset();
		new GameObject("Loader").AddComponent<LoadDefaultScene>();
		// No scene is active until the first frame lets the component's start run.
		Assert.Null(Host.ActiveScene);
		Host.Frame();
		Assert.Equal("default", Host.ActiveScene);
	}

	[Fact]
	public void SceneSwitcherNamesButtonsAndLoadsTheClickedIndex()
	{
		Host.Reset();
		Host.SetScreen(800, 600);
		Host.SetBuildScenes("Assets/Scenes/Boot.unity", "Assets/Game/Main.unity");
		new GameObject("Switcher").AddComponent<SceneSwitcher>();
		Host.Frame();
		// Button labels are the scene file names without their folder or extension.
		Assert.Equal(new[] { "Boot", "Main" }, Host.GuiLabels);
		Assert.Null(Host.ActiveScene);

		// Index 1 is the second button up from the bottom edge: y from 500 to 550.
		Host.Click(140, 520);
		Host.Frame();
		Assert.Equal("Main", Host.ActiveScene);
		// (10, 590) lies in the bottom band, from 550 to 600, which is the button for index 0.
		Host.Click(10, 590);
		Host.Frame();
		Assert.Equal("Boot", Host.ActiveScene);
	}

	[Fact]
	public void GetPLogsTheLocalPositionsOfItsFourChildren()
	{
		Host.Reset();
		GameObject panel = new GameObject("Panel");
		panel.transform.position = new Vector3(100, 50, 0);
		for (int i = 1; i <= 4; i++)
		{
			GameObject child = new GameObject(i.ToString());
			child.transform.SetParent(panel.transform);
			// Each child sits at (i, -2i) from the panel, so the log lists the local positions in
			// child order, joined by ';'.
			child.transform.position = new Vector3(100 + i, 50 - 2 * i, 0);
		}
		panel.AddComponent<GetP>();
		string log = Logged(() => Host.Frame());
		Assert.Equal("1,-2;2,-4;3,-6;4,-8", log.Trim());
	}

	[Fact]
	public void FpsDisplayShowsFramesPerSecondEachUpdatePeriod()
	{
		Host.Reset();
		FpsDisplay fps = new GameObject("Fps").AddComponent<FpsDisplay>();
		Text text = fps.GetComponent<Text>();
		Host.Frame(0.02f);
		// After a single frame the text is still empty: no full period has passed.
		Assert.Equal("", text.text);
		// One second at 50 frames a second, then one at 25.
		for (int i = 0; i < 50; i++)
		{
			Host.Frame(0.02f);
		}
		Assert.Equal("50 FPS", text.text);
		for (int i = 0; i < 25; i++)
		{
			Host.Frame(0.04f);
		}
		Assert.Equal("25 FPS", text.text);
	}

	[Fact]
	public void UdidIsAStableIdOfThisMachine()
	{
		Host.Reset();
		string id = UDIDMgr.GetUDID();
		// The id must be 40 lowercase hex digits, and a second call must return the same id.
		Assert.Matches("^[0-9a-f]{40}$", id);
		Assert.Equal(id, UDIDMgr.GetUDID());
	}
}
