// Stands in for UnityEngine.Sprite and UnityEngine.Texture2D. Nothing is drawn or decoded: a
// texture holds the image bytes it was given and hands them back from EncodeToJPG; a sprite holds
// its texture.

namespace UnityEngine
{
	public class Texture2D : Object
	{
		private byte[] m_data = new byte[0];

		public Texture2D(int width, int height)
		{
		}

		// The image file's bytes are kept as they are (no decoding).
		public bool LoadImage(byte[] data)
		{
			m_data = data ?? new byte[0];
			return m_data.Length > 0;
		}

		public byte[] EncodeToJPG()
		{
			return m_data;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite sprite = new Sprite();
			sprite.texture = texture;
			return sprite;
		}
	}
}
