using UnityEngine;

public class ManaGauge : MonoBehaviour {
	
	public Texture[] progressLevels;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (GLOBALS.player != null)
		{
			GameAIScript gameAiScript = GLOBALS.player.GetComponent<GameAIScript>();
			
			// Picks one of N textures by mana fraction. With 8 textures, 0.5 gives 4.
			int i = Mathf.FloorToInt((gameAiScript.currentMana/gameAiScript.maxMana)*progressLevels.Length);
			
			// Full mana gives N, which is clamped to the last texture.
			if (i == progressLevels.Length)
				i--;
			
		
			guiTexture.texture = progressLevels[i];
		}
	}
}
