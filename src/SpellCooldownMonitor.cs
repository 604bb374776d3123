using UnityEngine;

public class SpellCooldownMonitor : MonoBehaviour {
	public int spellIndex;
	
	GameObject obj;
	SpellGenerator spellLib;
	public Color col;
	
	// Use this for initialization
	void Start () {
		guiText.material.color = col;
	}
	
	// Update is called once per frame
	void Update () {
		// Reads cooldowns from this instance's own avatar each frame.
		obj = GLOBALS.player;
		if(obj == null) { 
		} else {
			spellLib = obj.GetComponent<SpellGenerator>();
			if(spellLib.spells[spellIndex] == null) { 
				return;
			}
			// The shown maximum is the base cooldown scaled by the player's modifier.
			float maxCooldown = spellLib.spells[spellIndex].GetComponent<_SpellManager>().cooldown 
			    * spellLib.spellCooldownModifier;
			float currCooldown = spellLib.currentCooldowns[spellIndex];
			float actualCooldown = maxCooldown - currCooldown;
			// Spells with a base cooldown under one second show no number.
			if(currCooldown >= maxCooldown || spellLib.spells[spellIndex].GetComponent<_SpellManager>().cooldown < 1) {
				guiText.text = string.Empty;
			}
			else {
				// Rounds up so 0.2 seconds left shows 1, never 0.
				guiText.text = (Mathf.CeilToInt(actualCooldown)).ToString();
			}
		}
		
	}
	
	void OnGUI() {
		
	}
}
