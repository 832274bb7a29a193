// Stand-in for Unity's Mesh, MeshFilter, MeshRenderer, Material and CombineInstance: plain data holders,
// no rendering. A mesh keeps its vertices, uv and triangles; CombineMeshes concatenates meshes.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		private Vector3[] m_vertices = new Vector3[0];
		private Vector2[] m_uv = new Vector2[0];
		private int[] m_triangles = new int[0];

		public Mesh()
		{
		}

		// As in Unity, the arrays are copied in and out.
		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])m_triangles.Clone(); } set { m_triangles = (int[])value.Clone(); } }

		public void Clear()
		{
			m_vertices = new Vector3[0];
			m_uv = new Vector2[0];
			m_triangles = new int[0];
		}

		// Replaces this mesh with the instances one after another: each instance's vertices are moved
		// by its matrix, its triangle indices are offset by the vertices before it.
		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> vertices = new List<Vector3>();
			List<Vector2> uv = new List<Vector2>();
			List<int> triangles = new List<int>();
			foreach (CombineInstance instance in combine)
			{
				if (instance.mesh == null)
				{
					continue;
				}
				int offset = vertices.Count;
				foreach (Vector3 v in instance.mesh.m_vertices)
				{
					vertices.Add(instance.transform.MultiplyPoint3x4(v));
				}
				uv.AddRange(instance.mesh.m_uv);
				foreach (int index in instance.mesh.m_triangles)
				{
					triangles.Add(index + offset);
				}
			}
			m_vertices = vertices.ToArray();
			m_uv = uv.ToArray();
			m_triangles = triangles.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public class MeshRenderer : Component
	{
		private Material m_material;

		// Host side: the material the renderer was given (a new one, white, when none was).
		public Material sharedMaterial { get; set; }

		// The first read gives this renderer its own copy of the shared material, as Unity does.
		public Material material
		{
			get
			{
				if (m_material == null)
				{
					m_material = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
					sharedMaterial = m_material;
				}
				return m_material;
			}
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

		// Host side: a plain material whose main colour is white.
		public Material()
		{
			Color white = new Color();
			white.r = white.g = white.b = white.a = 1f;
			m_colors["_Color"] = white;
		}

		public Material(Material source)
		{
			m_colors = new Dictionary<string, Color>(source.m_colors);
			name = source.name;
		}

		// The main colour is the "_Color" property.
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Color GetColor(string name)
		{
			Color c;
			m_colors.TryGetValue(name, out c);
			return c;
		}

		public void SetColor(string name, Color value)
		{
			m_colors[name] = value;
		}
	}
}
