using UnityEngine;

/// <summary>
/// Sizes the experience bar from the tracked avatar's experience against the amount required for
/// the next level.
/// </summary>
public class ExperienceBar : MonoBehaviour 
{
	public GameObject playerToTrack;
	private float fullBarWidth = 113; //actually 113, trying to imitate WOW
	
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		//If the player has been created, set the item to track to the player's levelingscript
		if(GLOBALS.player && playerToTrack == null)
		{
			playerToTrack = GLOBALS.player;
		}
	}
	
	void OnGUI()
	{
		if(playerToTrack != null)
		{
			// Experience is clamped to the requirement here, so the bar never exceeds
			// fullBarWidth.
			GameAIScript playerScript = (GameAIScript)playerToTrack.GetComponent("GameAIScript");
			//if the player's exp somehow gets pushed over, limit it...
			//it shouldn't go over, but a precautionary measure nonetheless
			if(playerScript.playerExperience > playerScript.playerRequiredExperience)
			{
				playerScript.playerExperience = playerScript.playerRequiredExperience;
			}
			// With 113 pixels and 50 of 100 experience, the bar is 56.5 pixels; a zero requirement
			// makes the ratio undefined.
			float texWidth = fullBarWidth * (playerScript.playerExperience / playerScript.playerRequiredExperience);
			//get pixel inset
			Rect insetSetting = guiTexture.pixelInset;
			// The computed value goes into the inset height, so the bar grows vertically.
			insetSetting.height = texWidth;
			//assign it to the current inset
			guiTexture.pixelInset = insetSetting;
		}
	}

}
