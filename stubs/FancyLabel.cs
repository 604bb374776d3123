// Replacement for the community FancyLabel GUI script, written from its caller LobbyScript: draws the
// text word-wrapped in the rect with the given style and normal font (no markup, one alignment).
using UnityEngine;

public static class FancyLabel
{
	public static void Label (Rect rect, string text, Font normalFont, Font boldFont, Font italicFont, TextAlignment alignment, GUIStyle style)
	{
		style.font = normalFont;
		style.wordWrap = true;
		GUI.Label(rect, text, style);
	}
}
