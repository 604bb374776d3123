/*
 * Keeps a GUITexture bar over a world target. Each frame it projects the target's position plus
 * offset to viewport coordinates and moves there. It then sets its pixel-inset width to baseWidth
 * times the health or mana fraction from GameAIScript, read from a child named Model when one
 * exists. It hides its GUIText and GUITexture when the target's z exceeds 50.
 */
using UnityEngine;

public class HealthBarPos : MonoBehaviour 
{
	public GameObject target;
	public Texture tex;
	public Vector3 offset = new Vector3(4, 6, 0);
	public float baseWidth = 100;
	
	public BAR_TYPE barType;
	public enum BAR_TYPE { Mana, Health };
	
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(target != null)
		{
			// Any exception while positioning or sizing is swallowed, so the visibility step below
			// still runs.
			try {
				Vector3 playerPosition = target.transform.position;
				playerPosition += offset;
				
				// Viewport coordinates run from 0 to 1 across the screen, which is the space
				// GUITexture positions use.
				Vector3 pos2DPoint = Camera.main.WorldToViewportPoint(playerPosition);
				this.transform.position = pos2DPoint;
			
				GameAIScript characterScript;
				if (target.transform.Find("Model") == null)
				{
					characterScript = target.GetComponent<GameAIScript>();
				} else {
					characterScript = target.transform.Find("Model").GetComponent<GameAIScript>();
				}
	
				float texWidth = 0;
				if(barType == BAR_TYPE.Health)
				{
					//100% health ~ 100% width  (W_target /H_target) * H_health)
					texWidth = baseWidth * (characterScript.currentHealth / characterScript.maxHealth);
					float colorPercentage = characterScript.currentHealth / characterScript.maxHealth;
					// Full health gives green (0.1, 1, 0); half health gives (0.6, 0.5, 0),
					// turning redder as health drops.
					this.guiTexture.color = new Color(1.1f - colorPercentage, colorPercentage, 0, 1.0f);
				}
				else if(barType == BAR_TYPE.Mana)
				{
					texWidth = baseWidth * (characterScript.currentMana / characterScript.maxMana);
				}
				
				Rect insetSetting = this.guiTexture.pixelInset;
				insetSetting.width = texWidth;
				this.guiTexture.pixelInset = insetSetting;
			}catch {}
			
			if(target.transform.position.z > 50)
			{
				if(guiText != null) {
					guiText.enabled = false;
				}
				
				if(guiTexture != null) {
					guiTexture.enabled = false;
				}
			}
			else {
				if(guiText != null) {
					guiText.enabled = true;
				}
				
				if(guiTexture != null) {
					guiTexture.enabled = true;
				}
			}
		}
	}
}
