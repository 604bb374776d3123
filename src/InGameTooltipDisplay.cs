using UnityEngine;

/// <summary>
/// Mirrors the current GUI tooltip into the text, showing the backdrop only when a tooltip exists.
/// </summary>
public class InGameTooltipDisplay : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {		
	}
	
	void OnGUI() {
		Debug.Log(GUI.tooltip);
		guiText.text = GUI.tooltip;
		if(GUI.tooltip.Length == 0)
			guiTexture.enabled = false;
		else
			guiTexture.enabled = true;
	}
	
}
