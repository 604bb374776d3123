using UnityEngine;

/// <summary>
/// Screen health bar whose width and colour follow the local player's health ratio.
/// </summary>
public class GUIHealthBar : MonoBehaviour 
{ 
	GameAIScript data;
	public float barWidth; //This MUST match the same amount the image is in your editor to fully fit the healthbar
	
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
		
	//Called after Update is completed
	void OnGUI()
	{
        if (data != null)
        {
            // With barWidth 200 at 30 of 60 health the bar is 100 pixels wide.
            float texWidth = barWidth * (data.currentHealth / data.maxHealth);
            Rect insetSetting = this.guiTexture.pixelInset;
            insetSetting.width = texWidth;
            this.guiTexture.pixelInset = insetSetting;

            float colorPercentage = data.currentHealth / data.maxHealth;
            // The colour goes from green at full health to red when empty, and both channels are
            // then halved to darken it.
            Color col = new Color(1.0f - colorPercentage, colorPercentage, 0, 1.0f);
            col.r = col.r * 0.50f;
            col.g = col.g * 0.50f;
            this.guiTexture.color = col;
        }			
	}
}
