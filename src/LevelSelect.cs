using UnityEngine;

public class LevelSelect : MonoBehaviour
{
	public GUIContent[] comboBoxList;
	private ComboBox comboBoxControl;
	public GUIStyle listStyle = new GUIStyle();
	public string levelToLoad = "Level1.2Import";
	
	/// <summary>
	/// Start needs at least one entry in comboBoxList; an empty list throws here.
	/// </summary>
	void Start() {
		//Initializing color, hoverstyle and other attributes for combobox drop down menu for level selection
		listStyle.normal.textColor = Color.white;
		listStyle.onHover.background = new Texture2D(2, 2);
		listStyle.hover.background = new Texture2D(2,2);
		listStyle.padding.left = 4;
		listStyle.padding.right = 4;
		listStyle.padding.top = 4;
		listStyle.padding.bottom = 4;
		
		//Initializing the combobox and setting the dropdown list to the positions in the list
		comboBoxControl = new ComboBox(new Rect(Screen.width * 0.75f - 150, 10, 200, 30), comboBoxList[0], comboBoxList, "button", "box", listStyle);
		// Replaces the default level name with the first entry's text. The box then sits at x =
		// 0.75 * Screen.width - 150.
		levelToLoad = comboBoxList[0].text;
	}
	
	void OnGUI()
	{	
		levelToLoad = comboBoxList[comboBoxControl.Show()].text;
	}
}
