using UnityEngine;

public class HealthGauge : MonoBehaviour {
	
	public Texture[] progressLevels;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (GLOBALS.player != null)
		{
			GameAIScript gameAiScript = GLOBALS.player.GetComponent<GameAIScript>();
			
			// Picks one of N textures by health fraction. With 10 textures, 0.55 gives 5.
			int i = Mathf.FloorToInt((gameAiScript.currentHealth/gameAiScript.maxHealth)*progressLevels.Length);
			
			// Full health gives N, which is clamped to the last texture.
			if (i == progressLevels.Length)
				i--;
			
		
			guiTexture.texture = progressLevels[i];
		}
	}
}
