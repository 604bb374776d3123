/*
 * Below half health, sets this GUITexture's alpha to grow as health falls and to pulse.
 * flashAmount moves between 1 and 2 at one unit per second, reversing at each end. At half health
 * or more, alpha is 0.
 */
using UnityEngine;

public class LowHealthFlasher : MonoBehaviour 
{
	GameAIScript data;
	float flashAmount = 1.0f;
	bool increasing = true;
	
	// Use this for initialization
	void Start () 
	{
   		
	}
	
	// Update is called once per frame
	
	void Update () 
	{
    		if (GLOBALS.player != null)
    		{
      				data = GLOBALS.player.GetComponent<GameAIScript>();
    		}

    		if (data == null)
    		{
      				return;
    		}
			
    		float colorPercentage = data.currentHealth/data.maxHealth;

    		float alpha = 0;
    		if (colorPercentage < .5)
    		{
      				// Example: 25% health and flashAmount 2 give (1 - 0.5) * 0.2 = 0.1.
      				alpha = (1f-(colorPercentage/.5f))*(.1f*flashAmount);
    		}
			
			Color col = this.guiTexture.color;
			col.a = alpha;
			guiTexture.color = col;
			
			if(flashAmount < 1.0f)
			{ flashAmount = 1.0f; increasing = true; }
			if(flashAmount > 2.0f)
			{ flashAmount = 2.0f; increasing = false; }
			
			if(increasing)
				flashAmount += (Time.deltaTime * 1.0f);
			else
				flashAmount -= (Time.deltaTime * 1.0f);
  	}
}
