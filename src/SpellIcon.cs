/*
 * Sets this object's GUITexture icon once in Start, using the spell library. A slot within
 * chosenSpells shows that chosen spell. A slot past the end of chosenSpells shows an auto attack.
 */
using UnityEngine;

public class SpellIcon : MonoBehaviour {
	public int iconToSearch;
	public int[] autoAttacks;
	
	// Use this for initialization
	void Start () {
		
		StartGameData gameData = GameObject.FindWithTag("Server").GetComponent<StartGameData>();
		SpellLibrary sl = GameObject.FindWithTag("SpellLibrary").GetComponent<SpellLibrary>();
		
		if (iconToSearch >= gameData.chosenSpells.Length)
		{
			// The auto attack index is Fire 0, Water 1, Nature 2. Any other element falls back to
			// 0.
			int element = 0;
			
			if (gameData.element == "Fire")
				element = 0;
			if (gameData.element == "Water")
				element = 1;
			if (gameData.element == "Nature")
				element = 2;
			
			int spellID = autoAttacks[element];
			gameObject.guiTexture.texture = sl.iconLists[spellID];
		}
		else
		{ 
			int spellID = gameData.chosenSpells[iconToSearch];
			gameObject.guiTexture.texture = sl.iconLists[spellID];
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
