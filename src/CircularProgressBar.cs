/*
 * Each frame, shows a cooldown sweep frame from progressLevels for the spell at spellIndex on the
 * player's SpellGenerator. It uses that spell's own cooldown first, then the global cooldown, and
 * clears the texture when neither is running. The first frame that finds GLOBALS.player only
 * stores it.
 */
using UnityEngine;

public class CircularProgressBar : MonoBehaviour {
	public int spellIndex;
	private GameObject obj;
	SpellGenerator spellLib;
	public Color col;
	public Texture[] progressLevels;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(obj == null) {
			obj = GLOBALS.player;
			return;
		}
		
		spellLib = obj.GetComponent<SpellGenerator>();
		
		float maxCooldown = spellLib.spells[spellIndex].GetComponent<_SpellManager>().cooldown * spellLib.spellCooldownModifier;
		float currentCooldown = spellLib.currentCooldowns[spellIndex];
		float cooldownRemaining = maxCooldown - currentCooldown;
		
		// Cooldowns of 0.25 or less, after the modifier, skip the spell sweep and show the global
		// cooldown instead.
		if(cooldownRemaining > 0 && maxCooldown > 0.25f) {
			//there is a spell cooldown!
			int iconIndex = Mathf.FloorToInt((currentCooldown / maxCooldown) * progressLevels.Length);
			// Example: 8 frames with 3 of 6 seconds elapsed gives floor(0.5 * 8) = 4.
			guiTexture.texture = progressLevels[iconIndex];
		}
		else {
			//check global cooldown
			float maxGlobalCooldown = spellLib.GLOBAL_COOLDOWN;
			float globalCooldown = spellLib.currentGlobalCooldowns[spellIndex];
			if(globalCooldown < maxGlobalCooldown) {
				int iconIndex = Mathf.FloorToInt((globalCooldown / maxGlobalCooldown) * progressLevels.Length);
				guiTexture.texture = progressLevels[iconIndex];
			}
			else
				guiTexture.texture = null;
		}
	}
}
