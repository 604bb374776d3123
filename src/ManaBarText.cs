using UnityEngine;

public class ManaBarText : MonoBehaviour {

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
			obj = GLOBALS.player;
		
		}
		else
		{
			GameAIScript gameAiScript = obj.GetComponent<GameAIScript>();
			// Mana is shown truncated with no scaling, so 45.9 of 100 reads "45/100".
			guiText.text = (int)(gameAiScript.currentMana) + "/" + (int)(gameAiScript.maxMana);
		}
	}
}
