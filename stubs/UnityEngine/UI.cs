// Stand-in for UnityEngine.UI's Graphic, Image, GraphicRaycaster and Canvas: no drawing, only the
// data and the pointer test that EventSystem needs.
// Screen rect convention (a Screen Space - Overlay canvas): a Graphic's RectTransform position is
// in screen pixels (origin bottom left) and is the centre of its rect; rect.size is its width and
// height in pixels. A Graphic takes pointers only under its nearest GraphicRaycaster (itself or a
// parent) while that raycaster is enabled and its object active.
namespace UnityEngine.UI
{
	public class Canvas : Behaviour
	{
	}

	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : Behaviour
	{
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		/// <summary>True when the screen point lies in this graphic's rect and a live raycaster covers it.</summary>
		internal bool TakesPointer(Vector2 screenPoint)
		{
			RectTransform rt = rectTransform;
			if (!enabled || rt == null || !gameObject.activeInHierarchy)
				return false;
			Vector3 p = rt.position;
			Vector2 size = rt.rect.size;
			if (Mathf.Abs(screenPoint.x - p.x) > size.x / 2 || Mathf.Abs(screenPoint.y - p.y) > size.y / 2)
				return false;
			for (Transform t = rt; t != null; t = t.parent)
			{
				GraphicRaycaster raycaster = t.GetComponent<GraphicRaycaster>();
				if (raycaster != null)
					return raycaster.enabled && raycaster.gameObject.activeInHierarchy;
			}
			return false;
		}

		/// <summary>The graphic that takes the point, the last one created (drawn on top) first; or null.</summary>
		internal static Graphic Hit(Vector2 screenPoint)
		{
			Graphic[] all = Object.FindObjectsOfType<Graphic>();
			for (int i = all.Length - 1; i >= 0; i--)
			{
				if (all[i].TakesPointer(screenPoint))
					return all[i];
			}
			return null;
		}
	}

	public class Image : Graphic
	{
		private Sprite m_overrideSprite;
		public Sprite sprite;

		/// <summary>The sprite shown: the override when set, else sprite.</summary>
		public Sprite overrideSprite
		{
			get { return m_overrideSprite != null ? m_overrideSprite : sprite; }
			set { m_overrideSprite = value; }
		}
	}
}
