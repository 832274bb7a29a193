// Stand-in for UnityEngine.EventSystems (EventSystem, PointerEventData, RaycastResult): which UI
// graphic a pointer is over (see the screen rect convention in UI.cs). A touch's pointer id is its
// fingerId.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem)
		{
		}

		public Vector2 position { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}

	public class EventSystem : MonoBehaviour
	{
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
			return Graphic.Hit(new Vector2(pos.x, pos.y)) != null;
		}

		/// <summary>The graphic under the pointer's position: the topmost one only, all that its caller reads.</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			Graphic g = Graphic.Hit(eventData.position);
			if (g != null)
				raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
		}
	}
}
