// Stand-in for UnityEngine.Physics, RaycastHit, Collider, BoxCollider and LayerMask: ray casts
// against BoxCollider components only. A box is axis-aligned in world space (no rotation), centred
// at transform.position + center, with the edge lengths `size`; center and size are scaled by the
// transform's lossyScale, as Unity does.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public struct RaycastHit
	{
		internal Collider collider;
		internal float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		// Unity's default mask: every layer but 2, "Ignore Raycast".
		private const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		/// <summary>The nearest box hit within maxDistance whose object's layer is in layerMask.</summary>
		private static bool Raycast(Vector3 o, Vector3 d, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float len = Mathf.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			if (len == 0)
				return false;
			float[] org = { o.x, o.y, o.z };
			float[] dir = { d.x / len, d.y / len, d.z / len };
			bool found = false;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				GameObject go = box.gameObject;
				if (!box.enabled || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
					continue;
				Vector3 p = box.transform.position, s = box.transform.lossyScale;
				float[] c = { p.x + box.center.x * s.x, p.y + box.center.y * s.y, p.z + box.center.z * s.z };
				float[] h = { Mathf.Abs(box.size.x * s.x) / 2, Mathf.Abs(box.size.y * s.y) / 2, Mathf.Abs(box.size.z * s.z) / 2 };
				float tMin = 0, tMax = maxDistance;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float lo = c[i] - h[i], hi = c[i] + h[i];
					if (dir[i] == 0)
					{
						miss = org[i] < lo || org[i] > hi;
						continue;
					}
					float t1 = (lo - org[i]) / dir[i], t2 = (hi - org[i]) / dir[i];
					tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
					tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
					miss = tMin > tMax;
				}
				if (miss || (found && tMin >= hitInfo.distance))
					continue;
				found = true;
				hitInfo.collider = box;
				hitInfo.distance = tMin;
			}
			return found;
		}
	}

	public struct LayerMask
	{
		/// <summary>The layer's index in the host's table (Host.SetLayer), or -1.</summary>
		public static int NameToLayer(string layerName)
		{
			return Host.LayerIndex(layerName);
		}
	}
}
