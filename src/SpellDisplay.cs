/*
 * Draws three 60-pixel labels above the bottom of the screen. Each label holds texture t and a
 * tooltip with the text of spell slots 0 to 2 from the player's SpellGenerator. Update retries the
 * lookup until GLOBALS.player exists, and OnGUI draws nothing before then.
 */
using UnityEngine;

public class SpellDisplay : MonoBehaviour {
	
	public Texture t = new Texture();
	
	private SpellGenerator spellGen;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (spellGen == null)
		{
			GameObject player = GLOBALS.player;
			if (player != null)
				spellGen = player.GetComponent<SpellGenerator>();
		}
	}
	
	void OnGUI()
	{
		if (spellGen != null)
		{
			string s1 = spellGen.spells[0].ToString();
			GUIContent gui1 = new GUIContent(t, s1);
		
			GUI.Label(new Rect(Screen.width/2 - 105, Screen.height-120, 60, 60), gui1);
			
			string s2 = spellGen.spells[1].ToString();
			GUIContent gui2 = new GUIContent(t, s2);
		
			GUI.Label(new Rect(Screen.width/2 - 25, Screen.height-120, 60, 60), gui2);
			
			string s3 = spellGen.spells[2].ToString();
			GUIContent gui3 = new GUIContent(t, s3);
		
			GUI.Label(new Rect(Screen.width/2 + 55, Screen.height-120, 60, 60), gui3);
		}
	}
}
