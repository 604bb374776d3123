// Stand-in for Unity's engine: the immediate-mode GUI. Not Unity; a plain replacement so the game's scripts run.
// Each pass records what it draws in Host.drawn; clicks, typed text and keys queued by the host are handed to the controls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public static bool enabled = true;
		public static bool changed;
		public static int depth;
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static string tip = "";
		public static string tooltip { get { return tip; } set { tip = value ?? ""; } }

		// host input waiting for the controls
		class QueuedClick { public string text; public bool at; public Vector3 point; public int passes; }
		static List<QueuedClick> clicks = new List<QueuedClick>();
		static bool clickUsed;
		static string typed;
		static int typedPasses;
		static Queue<string> keys = new Queue<string>();
		// focus and names
		static string nextName, focusName;
		static Rect? focusRect;
		static bool focusSeen;
		static int fieldsThisPass;

		internal static void QueueClick(string text) { clicks.Add(new QueuedClick { text = text }); }
		internal static void QueueClickAt(float x, float y) { clicks.Add(new QueuedClick { at = true, point = new Vector3(x, y, 0f) }); }
		internal static void QueueText(string text) { typed = text; typedPasses = 0; }
		internal static void KeyPressed(string name) { keys.Enqueue(name.ToLowerInvariant()); }

		internal static void BeginPass()
		{
			Host.drawn = new List<Host.Drawn>();
			clickUsed = false;
			focusSeen = false;
			fieldsThisPass = 0;
			Event.current = keys.Count > 0 ? Event.KeyboardEvent(keys.Dequeue()) : new Event { type = EventType.Repaint };
			Event.current.mousePosition = MousePoint();
			BeginOnGUI();
		}

		// Unity starts every script's OnGUI with a fresh state: matrix, enabled, colours and tooltip
		internal static void BeginOnGUI()
		{
			matrix = Matrix4x4.identity;
			enabled = true;
			changed = false;
			color = backgroundColor = contentColor = Color.white;
			tip = "";
			nextName = null;
		}

		internal static void EndPass()
		{
			if (clicks.Count > 0 && !clickUsed && ++clicks[0].passes >= 2) {
				QueuedClick c = clicks[0];
				clicks.RemoveAt(0);
				Debug.Log("Host: click " + (c.at ? "at " + c.point : "'" + c.text + "'") + " matched no control; dropped");
			}
			if (typed != null) {
				if (!focusSeen) { focusName = null; focusRect = null; }
				if (++typedPasses >= 2) {
					Debug.Log("Host: typed text '" + typed + "' reached no text field; dropped");
					typed = null;
				}
			}
		}

		internal static void Reset()
		{
			clicks.Clear();
			keys.Clear();
			typed = null;
			focusName = null;
			focusRect = null;
			depth = 0;
			Host.drawn = new List<Host.Drawn>();
			Event.current = new Event { type = EventType.Repaint };
			BeginOnGUI();
		}

		static Vector3 MousePoint()
		{
			Vector3 m = Input.mousePosition;
			return new Vector3(m.x, Screen.height - m.y, 0f);
		}

		// the rect on the screen after GUI.matrix
		static Rect ToScreen(Rect r)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0f)), b = matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax, 0f));
			return new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
		}

		static Host.Drawn Record(string kind, Rect position, GUIContent content)
		{
			Host.Drawn d = new Host.Drawn();
			d.kind = kind;
			d.rect = ToScreen(position);
			d.text = content.text.Length == 0 && content.image != null ? content.image.name : content.text;
			d.tooltip = content.tooltip;
			d.enabled = enabled;
			d.name = nextName;
			nextName = null;
			Host.drawn.Add(d);
			if (enabled && d.tooltip.Length > 0 && d.rect.Contains(MousePoint()))
				tip = d.tooltip;
			return d;
		}

		// the queued click, if it lands on this control
		static QueuedClick TakeClick(Host.Drawn d)
		{
			if (clicks.Count == 0 || clickUsed || !enabled) return null;
			QueuedClick c = clicks[0];
			if (c.at ? !d.rect.Contains(c.point) : c.text != d.text && c.text != d.tooltip) return null;
			clicks.RemoveAt(0);
			clickUsed = true;
			return c;
		}

		public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), null); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }
		public static bool Button(Rect position, Texture image) { return Button(position, new GUIContent(image), null); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image), style); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content, null); }
		/// <summary>
		/// The style is ignored and nothing is drawn. The button returns true only when the first
		/// click queued by the host lands in its rect or matches its text or tooltip. Unity instead
		/// reacts to the mouse being released over the button.
		/// </summary>
		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			if (TakeClick(Record("button", position, content)) == null) return false;
			changed = true;
			return true;
		}

		public static void Label(Rect position, string text) { Label(position, new GUIContent(text), null); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, new GUIContent(text), style); }
		public static void Label(Rect position, Texture image) { Label(position, new GUIContent(image), null); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, new GUIContent(image), style); }
		public static void Label(Rect position, GUIContent content) { Label(position, content, null); }
		/// <summary>
		/// The style is ignored, and the label is only recorded in Host.drawn.
		/// </summary>
		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			Record(content.text.Length == 0 && content.image != null ? "texture" : "label", position, content);
		}

		public static void Box(Rect position, string text) { Box(position, new GUIContent(text), null); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, new GUIContent(text), style); }
		public static void Box(Rect position, GUIContent content) { Box(position, content, null); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { Record("box", position, content); }

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
			if (image == null) {
				Debug.LogWarning("null texture passed to GUI.DrawTexture");
				return;
			}
			Record("texture", position, new GUIContent(image));
		}

		public static string TextField(Rect position, string text) { return TextField(position, text, -1, null); }
		public static string TextField(Rect position, string text, int maxLength) { return TextField(position, text, maxLength, null); }
		public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text, -1, style); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return Field(position, text, maxLength); }

		public static string TextArea(Rect position, string text) { return TextArea(position, text, -1, null); }
		public static string TextArea(Rect position, string text, int maxLength) { return TextArea(position, text, maxLength, null); }
		public static string TextArea(Rect position, string text, GUIStyle style) { return TextArea(position, text, -1, style); }
		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) { return Field(position, text, maxLength); }

		// typed text goes to the focused field (FocusControl or a click on it), else to the first field of the pass
		static string Field(Rect position, string text, int maxLength)
		{
			Host.Drawn d = Record("field", position, new GUIContent(text));
			if (TakeClick(d) != null) { focusRect = d.rect; focusName = null; }
			// If no control was focused by name or by a click, the first field drawn in the pass
			// takes the typed text. In Unity no field has keyboard focus until one is clicked or
			// focused.
			bool focused = focusName != null ? d.name == focusName : focusRect.HasValue ? d.rect == focusRect.Value : fieldsThisPass == 0;
			fieldsThisPass++;
			if (focused) focusSeen = true;
			if (typed != null && focused && enabled) {
				text = maxLength >= 0 && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
				typed = null;
				d.text = text;
				changed = true;
			}
			return text;
		}

		// a click inside the slider sets the value from the click's x
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Host.Drawn d = Record("slider", position, new GUIContent(""));
			QueuedClick c = TakeClick(d);
			if (c != null && c.at) {
				value = leftValue + (c.point.x - d.rect.x) / d.rect.width * (rightValue - leftValue);
				changed = true;
			}
			d.text = value.ToString("0.##");
			return value;
		}

		public static void SetNextControlName(string name) { nextName = name; }
		public static void FocusControl(string name) { focusName = name; focusRect = null; }
		public static string GetNameOfFocusedControl() { return focusName ?? ""; }
	}

	public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout, Used, Ignore }

	public class Event
	{
		public static Event current = new Event { type = EventType.Repaint };

		public EventType type;
		public Vector2 mousePosition;
		string key = "";

		public KeyCode keyCode
		{
			get { KeyCode k; Enum.TryParse(key, true, out k); return k; }
		}

		public static Event KeyboardEvent(string key) { return new Event { type = EventType.KeyDown, key = key.ToLowerInvariant() }; }

		public void Use() { type = EventType.Used; }

		public override bool Equals(object obj)
		{
			Event e = obj as Event;
			if (e == null || e.type != type) return false;
			return type != EventType.KeyDown && type != EventType.KeyUp || e.key == key;
		}

		public override int GetHashCode() { return type.GetHashCode() ^ key.GetHashCode(); }
		public override string ToString() { return type == EventType.KeyDown ? "Event:KeyDown " + key : "Event:" + type; }
	}
}
