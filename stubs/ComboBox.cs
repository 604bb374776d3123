// Replacement for the community ComboBox GUI script (a drop-down list), written from its caller
// LevelSelect: a button shows the chosen entry; clicking it opens the list; clicking an entry chooses it.
using UnityEngine;

public class ComboBox
{
	Rect rect;
	GUIContent buttonContent;
	GUIContent[] listContent;
	GUIStyle buttonStyle;
	GUIStyle listStyle;
	bool open;
	int selected;

	public ComboBox (Rect rect, GUIContent buttonContent, GUIContent[] listContent, string buttonStyle, string boxStyle, GUIStyle listStyle)
	{
		this.rect = rect;
		this.buttonContent = buttonContent;
		this.listContent = listContent;
		this.buttonStyle = buttonStyle;
		this.listStyle = listStyle;
	}

	// Draws the box (and the list while open) and returns the chosen index.
	public int Show ()
	{
		if (GUI.Button(rect, buttonContent, buttonStyle))
			open = !open;
		for (int i = 0; open && i < listContent.Length; i++) {
			if (GUI.Button(new Rect(rect.x, rect.y + rect.height * (i + 1), rect.width, rect.height), listContent[i], listStyle)) {
				selected = i;
				buttonContent = listContent[i];
				open = false;
			}
		}
		return selected;
	}
}
