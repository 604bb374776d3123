using UnityEngine;

/// <summary>
/// Covers the unearned part of the experience bar, shrinking as experience grows.
/// </summary>
public class ExperienceBarMask : MonoBehaviour 
{
	public float startingPosition;
	public float maxHeight; //maxHeight is the height of the full bar.
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		//if the player doesn't exist yet, don't bother.
		if(GLOBALS.player == null)
		{
			return;
		}
		
		Rect newSettings = guiTexture.pixelInset;
		//assuming the object size is 113 pix (this is the same one as the actual experience bar)
		float playerExperience = GLOBALS.player.GetComponent<GameAIScript>().playerExperience;
		float playerTotalExperience = GLOBALS.player.GetComponent<GameAIScript>().playerRequiredExperience;
		
		// The mask covers the missing fraction plus a 0.03 margin, capped at full height; at 50 of
		// 100 experience it covers 0.53 of maxHeight.
		float percentage = 1.0f - (playerExperience / playerTotalExperience);
		if(percentage < 0.97f) {
			percentage += 0.03f;
		} else {
			percentage = 1f;
		}
		
		// Moving y down by the height keeps the mask's top edge fixed at startingPosition.
		float newYPosition = startingPosition - (maxHeight * percentage);
		float newHeight = maxHeight * percentage;
		newSettings.height = newHeight;
		newSettings.y = newYPosition;
		
		guiTexture.pixelInset = newSettings;
		
	}
}
