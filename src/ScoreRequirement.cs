using UnityEngine;

public class ScoreRequirement : MonoBehaviour {
	
	public GUIStyle style;

	// Use this for initialization
	void Start () {
		// Uses the same five-points-per-player goal as the game manager, read only once at start.
		guiText.text = "Score Requirement - " + (GLOBALS.playersInGame*5);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
