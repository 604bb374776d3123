/*
 * Sets this GUITexture's pixel-inset width to barWidth times the player's mana fraction, caching
 * GameAIScript once GLOBALS.player exists.
 */
using UnityEngine;

public class GUIManaBar : MonoBehaviour

{ GameAIScript data;

	public float barWidth;
	
	// Use this for initialization
	void Start () 
	{
		
	}
		
		
	// Update is called once per frame
	void Update () 
	{
		if (data == null)
		{
			GameObject player = GLOBALS.player;
			if (player != null)
			{
				data = player.GetComponent<GameAIScript>();
			}
		}
	}
		
		
	void OnGUI()
	{
		if (data != null)
		{
			// Example: barWidth 100 and 30 of 120 mana give width 25.
			float texWidth = barWidth * (data.currentMana / data.maxMana);
			Rect insetSetting = this.guiTexture.pixelInset;
			insetSetting.width = texWidth;
			this.guiTexture.pixelInset = insetSetting;
		}			
	}
}
