// Stand-in for Unity's engine: asset types (Texture, Texture2D, Font, AudioClip) as named placeholders. Not Unity; a plain replacement so the game's scripts run.

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public void Apply() { }
	}

	public class Font : Object
	{
	}

	public class AudioClip : Object
	{
		public float length;
	}
}
