// Stand-in for Unity's engine: GUIText and GUITexture, screen elements kept as data the host can print. Not Unity; a plain replacement so the game's scripts run.

namespace UnityEngine
{
	public class GUIText : Behaviour
	{
		public string text = "";
		public Font font;
		public int fontSize;
		public Vector2 pixelOffset;
		public TextAnchor anchor;
		public TextAlignment alignment;
		Material mat;

		// Unity hands out the text's material; each text gets its own here
		public Material material
		{
			get { if (mat == null) mat = new Material(); return mat; }
			set { mat = value; }
		}

		public Color color { get { return material.color; } set { material.color = value; } }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}
}
