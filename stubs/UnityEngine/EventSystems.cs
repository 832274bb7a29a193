// Stand-in for UnityEngine.EventSystems.EventSystem: which UI graphic a pointer is over (see the
// screen rect convention in UI.cs). A touch's pointer id is its fingerId. The pointer test also
// selects: currentSelectedGameObject becomes the graphic's object under the last tested
// pointer, or null when no graphic takes it.
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public GameObject currentSelectedGameObject { get; private set; }

		/// <summary>The first enabled EventSystem on an active object in the scene, or null.</summary>
		public static EventSystem current
		{
			get
			{
				foreach (EventSystem es in Object.FindObjectsOfType<EventSystem>())
				{
					if (es.enabled && es.gameObject.activeInHierarchy)
						return es;
				}
				return null;
			}
		}

		/// <summary>True when the pointer (the touch with this fingerId, else the mouse) is over a graphic.</summary>
		public bool IsPointerOverGameObject(int pointerId)
		{
			Vector3 pos = Input.mousePosition;
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i);
				if (t.fingerId == pointerId)
					pos = t.position;
			}
			Graphic g = Graphic.Hit(new Vector2(pos.x, pos.y));
			currentSelectedGameObject = g != null ? g.gameObject : null;
			return g != null;
		}
	}
}
