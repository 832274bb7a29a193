// Stand-in for the engine's runtime services: the frame loop (Host, not part of Unity: the console start and the tests
// drive the engine through it), Time, Application, Screen, Debug, Resources, SystemInfo, coroutines and their yields,
// GUI.Button, and the attributes the project puts on its components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	// Host API: not part of Unity; the console start and the tests drive the engine stand-in through it.
	public static class Host
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<Action> s_later = new List<Action>();
		internal static double s_time;
		internal static float s_deltaTime;
		internal static int s_frameCount;
		internal static bool s_endOfFrame;
		internal static Touch[] s_touches = new Touch[0];
		private static Touch[] s_nextTouches;
		internal static HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_nextKeys = new HashSet<KeyCode>();
		internal static Vector2? s_click;
		private static Vector2? s_nextClick;
		internal static bool s_inGui;
		private static readonly List<string> s_guiLabels = new List<string>();
		internal static Vector3 s_mousePosition;
		internal static int s_width = 1280, s_height = 720;
		internal static RuntimePlatform s_platform = RuntimePlatform.WindowsEditor;
		internal static string s_dataPath, s_streamingAssetsPath, s_persistentDataPath;
		internal static string[] s_buildScenes = new string[0];
		private static readonly string[] s_layers = new string[32];
		private static bool s_quit;

		static Host()
		{
			Reset();
		}

		// Destroys every object (no OnDestroy) and puts every setting back to its start value.
		public static void Reset()
		{
			foreach (GameObject go in s_objects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components)
				{
					c.m_destroyed = true;
				}
			}
			s_objects.Clear();
			s_coroutines.Clear();
			lock (s_later)
			{
				s_later.Clear();
			}
			s_time = 0;
			s_deltaTime = 0f;
			s_frameCount = 0;
			s_endOfFrame = false;
			s_touches = new Touch[0];
			s_nextTouches = null;
			s_keys.Clear();
			s_nextKeys.Clear();
			s_click = s_nextClick = null;
			s_inGui = false;
			s_guiLabels.Clear();
			s_mousePosition = Vector3.zero;
			s_width = 1280;
			s_height = 720;
			s_platform = RuntimePlatform.WindowsEditor;
			s_dataPath = s_streamingAssetsPath = s_persistentDataPath = null;
			s_buildScenes = new string[0];
			ActiveScene = null;
			Array.Clear(s_layers, 0, s_layers.Length);
			s_layers[0] = "Default";
			s_layers[1] = "TransparentFX";
			s_layers[2] = "Ignore Raycast";
			s_layers[4] = "Water";
			s_layers[5] = "UI";
			s_quit = false;
			Application.targetFrameRate = -1;
			Screen.sleepTimeout = 0;
			Random.rng = new System.Random(0);
		}

		// One frame: pending Later actions, Start, Update, coroutines, LateUpdate, OnGUI, end-of-frame coroutines.
		public static void Frame(float deltaTime = 1f / 60f)
		{
			s_frameCount++;
			s_deltaTime = deltaTime;
			s_time += deltaTime;
			s_touches = s_nextTouches ?? new Touch[0];
			s_nextTouches = null;
			if (s_touches.Length > 0)
			{
				s_mousePosition = s_touches[0].position;
			}
			HashSet<KeyCode> keys = s_keys;
			s_keys = s_nextKeys;
			s_nextKeys = keys;
			s_nextKeys.Clear();
			s_click = s_nextClick;
			s_nextClick = null;

			Action[] later;
			lock (s_later)
			{
				later = s_later.ToArray();
				s_later.Clear();
			}
			foreach (Action action in later)
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}

			foreach (Component c in Components())
			{
				if (c.isLive && !c.m_started)
				{
					c.m_started = true;
					c.Send("Start");
				}
			}
			Send("Update");
			Coroutine.Resume(false);
			Send("LateUpdate");
			s_guiLabels.Clear();
			s_inGui = true;
			Send("OnGUI");
			s_inGui = false;
			Coroutine.Resume(true);

			s_touches = new Touch[0];
			s_keys.Clear();
			s_click = null;
		}

		private static List<Component> Components()
		{
			List<Component> all = new List<Component>();
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.activeInHierarchy)
				{
					all.AddRange(go.m_components);
				}
			}
			return all;
		}

		private static void Send(string message)
		{
			foreach (Component c in Components())
			{
				if (c.isLive && c.m_started)
				{
					c.Send(message);
				}
			}
		}

		public static void SetScreen(int width, int height)
		{
			s_width = width;
			s_height = height;
		}

		public static void SetPlatform(RuntimePlatform platform) { s_platform = platform; }

		public static void SetPaths(string dataPath, string streamingAssetsPath, string persistentDataPath)
		{
			s_dataPath = dataPath;
			s_streamingAssetsPath = streamingAssetsPath;
			s_persistentDataPath = persistentDataPath;
		}

		// The touches of the next frame only.
		public static void SetTouches(params Touch[] touches) { s_nextTouches = touches; }

		// Input.GetKeyDown(key) is true during the next frame only.
		public static void PressKey(KeyCode key) { s_nextKeys.Add(key); }

		// GUI coordinates (top-left origin): a GUI.Button whose rect holds the point returns true in the next frame's OnGUI.
		public static void Click(float x, float y) { s_nextClick = new Vector2(x, y); }

		// Labels of the GUI buttons drawn in the last frame's OnGUI, in drawing order.
		public static string[] GuiLabels { get { return s_guiLabels.ToArray(); } }

		public static void SetBuildScenes(params string[] scenePaths) { s_buildScenes = scenePaths ?? new string[0]; }

		// Name or path given to the last SceneManager.LoadScene (scenes are not loaded).
		public static string ActiveScene { get; internal set; }

		public static void SetLayer(int layer, string name) { s_layers[layer] = name; }

		// For LayerMask: the layer of a name, -1 if none.
		internal static int LayerIndex(string name) { return string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(s_layers, name); }


		// Runs at the start of the next frame; safe to call from any thread.
		public static void Later(Action action)
		{
			lock (s_later)
			{
				s_later.Add(action);
			}
		}

		public static void Quit() { s_quit = true; }

		public static bool QuitRequested { get { return s_quit; } }

		internal static void AddGuiLabel(string text) { s_guiLabels.Add(text); }
	}

	// Advances only through Host.Frame, so runs repeat.
	public static class Time
	{
		public static float deltaTime { get { return Host.s_deltaTime; } }
		public static float time { get { return (float)Host.s_time; } }
		public static float realtimeSinceStartup { get { return (float)Host.s_time; } }
		public static int frameCount { get { return Host.s_frameCount; } }
		// Start of the last physics step (0.02 s steps).
		public static float fixedTime { get { return (float)(Math.Floor(Host.s_time / 0.02 + 1e-6) * 0.02); } }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		public static RuntimePlatform platform { get { return Host.s_platform; } }
		public static string dataPath { get { return Host.s_dataPath; } }
		public static string streamingAssetsPath { get { return Host.s_streamingAssetsPath; } }
		public static string persistentDataPath { get { return Host.s_persistentDataPath; } }
		public static string identifier { get { return "com.example.game"; } }
	}

	public static class Screen
	{
		public static int width { get { return Host.s_width; } }
		public static int height { get { return Host.s_height; } }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		public static void LogError(object message) { Console.Error.WriteLine(Text(message)); }
		public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }

		private static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	public static class Resources
	{
		// Nothing is cached by the stand-in; the operation is done at once.
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public static class SystemInfo
	{
		private static string s_id;

		// A stable id of this machine: SHA-1 of /etc/machine-id, or of the host name where there is none.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_id == null)
				{
					string seed = null;
					try
					{
						seed = File.ReadAllText("/etc/machine-id").Trim();
					}
					catch (IOException)
					{
					}
					catch (UnauthorizedAccessException)
					{
					}
					if (string.IsNullOrEmpty(seed))
					{
						seed = Environment.MachineName;
					}
					s_id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
				}
				return s_id;
			}
		}
	}

	public static class GUI
	{
		// True when the host clicked inside the rect for this frame (only during OnGUI).
		public static bool Button(Rect position, string text)
		{
			if (!Host.s_inGui)
			{
				return false;
			}
			Host.AddGuiLabel(text);
			return Host.s_click.HasValue && position.Contains(Host.s_click.Value);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; } = true;
	}

	// A running coroutine: a stack of enumerators (a yielded IEnumerator runs to its end first) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		private object m_wait;
		private int m_waitFrame;
		private bool m_waitAtEnd;
		private double m_waitUntil;
		internal bool m_done;

		private Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_stack.Push(routine);
		}

		// Runs at once up to the first yield, as Unity does.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			Host.s_coroutines.Add(c);
			c.Step();
			return c;
		}

		internal void Stop()
		{
			m_done = true;
			m_stack.Clear();
			Host.s_coroutines.Remove(this);
		}

		private void Step()
		{
			while (m_stack.Count > 0)
			{
				IEnumerator e = m_stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
					break;
				}
				if (!more)
				{
					m_stack.Pop();
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator)
				{
					m_stack.Push((IEnumerator)y);
					continue;
				}
				m_wait = y;
				m_waitFrame = Host.s_frameCount;
				m_waitAtEnd = Host.s_endOfFrame;
				WaitForSeconds seconds = y as WaitForSeconds;
				m_waitUntil = seconds == null ? 0 : Host.s_time + seconds.m_seconds;
				return;
			}
			Stop();
		}

		// WaitForEndOfFrame resumes at this frame's end (the next frame's when yielded there); anything else
		// on a later frame: WaitForSeconds when its time has passed, a Coroutine when it has finished, an
		// object with a bool isDone (WWW, a web request's operation) when that is true, null or other at once.
		private bool Ready(bool endOfFrame)
		{
			if (m_wait is WaitForEndOfFrame)
			{
				return endOfFrame && (Host.s_frameCount > m_waitFrame || !m_waitAtEnd);
			}
			if (endOfFrame || Host.s_frameCount <= m_waitFrame)
			{
				return false;
			}
			if (m_wait is WaitForSeconds)
			{
				return Host.s_time + 1e-6 >= m_waitUntil;
			}
			if (m_wait is Coroutine)
			{
				return ((Coroutine)m_wait).m_done;
			}
			PropertyInfo isDone = m_wait == null ? null : m_wait.GetType().GetProperty("isDone", typeof(bool));
			return isDone == null || (bool)isDone.GetValue(m_wait);
		}

		internal static void Resume(bool endOfFrame)
		{
			Host.s_endOfFrame = endOfFrame;
			foreach (Coroutine c in Host.s_coroutines.ToArray())
			{
				if (c.m_done)
				{
					continue;
				}
				// Stops with its owner's destruction or deactivation, as in Unity.
				if (c.m_owner.m_destroyed || (c.m_owner.m_gameObject != null && !c.m_owner.m_gameObject.activeInHierarchy))
				{
					c.Stop();
				}
				else if (c.Ready(endOfFrame))
				{
					c.Step();
				}
			}
			Host.s_endOfFrame = false;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
