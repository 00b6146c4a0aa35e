// Stand-in for UnityEngine's Texture, Texture2D, Cubemap and TextureFormat: blank images that keep
// their size and, for Texture2D, the pixels set on them; nothing is uploaded or compressed.
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3
	}

	// A blank placeholder has no pixels: width and height are 0.
	public class Texture : Object
	{
		protected int m_width;
		protected int m_height;

		public int width
		{
			get { return m_width; }
		}

		public int height
		{
			get { return m_height; }
		}
	}

	public class Texture2D : Texture
	{
		private Color[] m_pixels = new Color[0];

		public Texture2D()
		{
		}

		// The pixels start white.
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_width = width;
			m_height = height;
			m_pixels = new Color[width * height];
			for (int i = 0; i < m_pixels.Length; i++)
				m_pixels[i] = Color.white;
		}

		// Coordinates past the edge are clamped to it; a texture with no pixels reads clear.
		public Color GetPixel(int x, int y)
		{
			if (m_pixels.Length == 0)
				return Color.clear;
			return m_pixels[Mathf.Clamp(y, 0, m_height - 1) * m_width + Mathf.Clamp(x, 0, m_width - 1)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_width || y >= m_height)
				return;
			m_pixels[y * m_width + x] = color;
		}

		public void Apply()
		{
		}

		public void Compress(bool highQuality)
		{
		}
	}

	public class Cubemap : Texture
	{
	}
}
