using UnityEngine;

public class ArmorScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (GLOBALS.player != null)
		{
			float modifier = GLOBALS.player.GetComponent<GameAIScript>().calculateDamageModifier();
			// A zero modifier is treated as 1 so the division below never divides by zero.
			if (modifier == 0)
				modifier = 1;
			
			// Armor is 100 divided by the damage modifier, so 0.8 shows 125.
			guiText.text = "ARMOR " + Mathf.RoundToInt((100/modifier));
		}
	}
}
