// Stand-in for Unity's engine: the GUI part of the host's own entry (not a Unity API): queue clicks and typed text, read what OnGUI drew.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public static partial class Host
	{
		// one control drawn by the last OnGUI pass, its rect after GUI.matrix
		public class Drawn
		{
			public string kind, text, tooltip, name;
			public Rect rect;
			public bool enabled;

			public override string ToString() { return "[" + kind + "] " + text + (enabled ? "" : " (disabled)"); }
		}

		public static List<Drawn> drawn = new List<Drawn>();

		// the next GUI.Button whose text or tooltip equals it returns true once
		public static void Click(string textOrTooltip) { GUI.QueueClick(textOrTooltip); }

		// a click at a GUI point (top-left origin): a button, text field (focus) or slider there takes it
		public static void ClickAt(float x, float y) { GUI.QueueClickAt(x, y); }

		// the next text field pass returns this text (the focused field, else the first)
		public static void Type(string text) { GUI.QueueText(text); }

		public static string ScreenText()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Drawn d in drawn) sb.AppendLine(d.ToString());
			foreach (GUIText t in Object.FindObjectsOfType(typeof(GUIText)))
				if (t.enabled && t.gameObject.activeInHierarchy) sb.AppendLine("[guiText] " + t.text);
			foreach (GUITexture t in Object.FindObjectsOfType(typeof(GUITexture)))
				if (t.enabled && t.gameObject.activeInHierarchy)
					sb.AppendLine("[guiTexture] " + (t.texture != null ? t.texture.name : "none") + ", alpha " + t.color.a.ToString("0.00"));
			return sb.ToString();
		}
	}
}
