// Stand-in for the SpriteGlow renderer effect (an outline glow drawn by a shader): a plain
// component that keeps its settings; nothing is drawn.
using UnityEngine;

public class SpriteGlow : MonoBehaviour
{
	public Color GlowColor = new Color { r = 1f, g = 1f, b = 1f, a = 1f };
	public float GlowBrightness = 2f;
	public int OutlineWidth = 1;
	public float AlphaThreshold = 0.01f;
	public bool DrawOutside;
	public bool EnableInstancing;

	public MeshRenderer Renderer
	{
		get { return GetComponent<MeshRenderer>(); }
	}
}
