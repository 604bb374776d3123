using UnityEngine;

public class HealthBarText : MonoBehaviour {
	
	public Color textColor;
	private GameObject obj = null;
	// Use this for initialization
	void Start () {
		guiText.material.color = textColor;
	}
	
	// Update is called once per frame
	void Update () {
		if (obj == null)
		{	
			// Looked up each frame until the player exists.
			obj = GLOBALS.player;
		
		}
		else
		{
			GameAIScript gameAiScript = obj.GetComponent<GameAIScript>();
			// Health is shown times ten and truncated, so 12.34 of 20 reads "123/200".
			guiText.text = (int)(gameAiScript.currentHealth*10) + "/" + (int)(gameAiScript.maxHealth*10);
		}
	}
}
