// Stand-in for UnityEngine.Camera: no rendering, only the projection that TouchMgr needs.
// The camera is never rotated here: it looks along +z from transform.position, screen x to the
// right (+x) and screen y up (+y), screen (0,0) at the bottom left.
// Orthographic: orthographicSize is half the view height in world units.
// Perspective: fieldOfView is the vertical angle in degrees; a screen point's z is its distance
// in front of the camera.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;

		public float aspect
		{
			get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
		}

		/// <summary>The first enabled camera on an active object tagged MainCamera, or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
				{
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
						return c;
				}
				return null;
			}
		}

		/// <summary>Half the view height in world units at the distance `depth` in front of the camera.</summary>
		private float HalfHeight(float depth)
		{
			if (orthographic)
				return orthographicSize;
			return depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			float halfH = HalfHeight(position.z);
			float nx = Screen.width > 0 ? position.x / Screen.width * 2f - 1f : 0f;
			float ny = Screen.height > 0 ? position.y / Screen.height * 2f - 1f : 0f;
			return new Vector3(cam.x + nx * halfH * aspect, cam.y + ny * halfH, cam.z + position.z);
		}

		/// <summary>A ray from the near plane through the screen point (position.z is ignored).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(origin, orthographic ? new Vector3(0, 0, 1) : origin - transform.position);
		}
	}
}
