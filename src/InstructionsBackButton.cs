using UnityEngine;

/// <summary>
/// Bottom-right button that returns to the main menu.
/// </summary>
public class InstructionsBackButton : MonoBehaviour {
	
	public GUIStyle style;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI() {
		// The rectangle extends 15 pixels past the screen bottom.
		if(GUI.Button(new Rect(Screen.width-230, Screen.height-65, 220, 80), string.Empty, style)) {
			Application.LoadLevel("MainMenu");
		}
	}
}
