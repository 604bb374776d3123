// Stand-in for Unity's engine: GUIContent, GUIStyle, GUIStyleState and the GUI enums. Not Unity; a plain replacement so the game's scripts run.

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum TextAlignment { Left, Center, Right }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public static GUIContent none { get { return new GUIContent(); } }

		public GUIContent() { }
		public GUIContent(string text) : this(text, null, "") { }
		public GUIContent(string text, string tooltip) : this(text, null, tooltip) { }
		public GUIContent(Texture image) : this("", image, "") { }
		public GUIContent(Texture image, string tooltip) : this("", image, tooltip) { }
		public GUIContent(string text, Texture image) : this(text, image, "") { }
		public GUIContent(string text, Texture image, string tooltip)
		{
			this.text = text ?? "";
			this.image = image;
			this.tooltip = tooltip ?? "";
		}
		public GUIContent(GUIContent src) : this(src.text, src.image, src.tooltip) { }
	}

	[System.Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	[System.Serializable]
	public class GUIStyle
	{
		public string name = "";
		public Font font;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState();
		public RectOffset padding = new RectOffset(), margin = new RectOffset(), border = new RectOffset();
		public TextAnchor alignment;
		public bool wordWrap, richText = true;
		public float fixedWidth, fixedHeight;

		public static GUIStyle none { get { return new GUIStyle(); } }

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			name = other.name; font = other.font; fontSize = other.fontSize;
			normal = Copy(other.normal); hover = Copy(other.hover); active = Copy(other.active);
			onNormal = Copy(other.onNormal); onHover = Copy(other.onHover); onActive = Copy(other.onActive);
			padding = Copy(other.padding); margin = Copy(other.margin); border = Copy(other.border);
			alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText;
			fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
		}

		static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { background = s.background, textColor = s.textColor }; }
		static RectOffset Copy(RectOffset o) { return new RectOffset(o.left, o.right, o.top, o.bottom); }

		// Unity looks the name up in the current skin ("button", "box", ...); here the style just carries the name
		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }

		public override string ToString() { return name; }
	}
}
