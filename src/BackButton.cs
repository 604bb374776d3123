using UnityEngine;

public class BackButton : MonoBehaviour {
public GUIStyle style;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
void OnGUI()
{
    // A 400 px wide button, centred horizontally and three quarters of the way down the screen.
    if (GUI.Button(new Rect(Screen.width/2-200, Screen.height * 0.75f, 400, 160), "Main Menu", style))
    {
        Application.LoadLevel("MainMenu");
    }
}
	
}
