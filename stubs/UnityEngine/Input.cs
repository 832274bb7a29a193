// Stand-in for Unity's Input: the touches and keys the host set for this frame (Host.SetTouches / Host.PressKey);
// mousePosition follows the first touch, as on a phone.
namespace UnityEngine
{
	public static class Input
	{
		public static int touchCount { get { return Host.s_touches.Length; } }
		public static Vector3 mousePosition { get { return Host.s_mousePosition; } }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= Host.s_touches.Length)
			{
				throw new UnityException("Index out of bounds.");
			}
			return Host.s_touches[index];
		}

		public static bool GetKeyDown(KeyCode key) { return Host.s_keys.Contains(key); }
	}

	public struct Touch
	{
		public Touch(int fingerId, TouchPhase phase, Vector2 position)
		{
			this.fingerId = fingerId;
			this.phase = phase;
			this.position = position;
		}

		public int fingerId { get; }
		public TouchPhase phase { get; }
		public Vector2 position { get; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}

	public enum KeyCode
	{
		Escape = 27
	}
}
