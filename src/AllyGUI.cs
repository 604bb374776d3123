/*
 * Draws an ally roster in the bottom-right corner on each GUI pass. Every object tagged
 * "NetworkAvatar" whose GameAIScript teamID matches the local player's gets a name, a level,
 * health and mana bars, and, for class IDs 0 to 2, a class icon. Nothing is drawn while
 * GLOBALS.player is null.
 */
using UnityEngine;

public class AllyGUI : MonoBehaviour {

	// Here we-ll hold the icons for the Mage specs.
    public Texture fireText;
    public Texture waterText;
    public Texture natureText;

    public Texture healthBarTexture;
    public Texture manaBarTexture;

    public GUIStyle textStyle;
    
   
    
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnGUI() {
        GameObject[] networkplayers = GameObject.FindGameObjectsWithTag("NetworkAvatar");
        // The row's y position grows by 15 px per index i. Because i also counts skipped enemy
        // avatars, rows can have gaps.
        for (int i = 0; i < networkplayers.Length; ++i)
        {
            if (GLOBALS.player == null)
                return;
            
            GameAIScript npdata = networkplayers[i].GetComponent<GameAIScript>();
            GameAIScript myplay = GLOBALS.player.GetComponent<GameAIScript>();
            if (npdata.teamID != myplay.teamID)
                continue;
            
            string alliedname = npdata.playerName;
            string alliedlvl = npdata.playerLevel.ToString();
            if (npdata.classID == 0)
            {
                GUI.DrawTexture(new Rect(Screen.width - (Screen.width * 0.15f), Screen.height - (152 - (i * 15)), 20, 20), fireText);
            }
            else if (npdata.classID == 2)
            {
                GUI.DrawTexture(new Rect(Screen.width - (Screen.width * 0.15f), Screen.height - (152 - (i * 15)), 20, 20), natureText);
            }
            else if (npdata.classID == 1)
            {
                GUI.DrawTexture(new Rect(Screen.width - (Screen.width * 0.15f), Screen.height - (152 - (i * 15)), 20, 20), waterText);
            }
            // The fractions scale the 50 px bar widths, so 75 of 100 health gives a 37.5 px bar.
            float health = (npdata.currentHealth / npdata.maxHealth);
            float mana= (npdata.currentMana / npdata.maxMana);
            GUI.Label(new Rect(Screen.width - (Screen.width * 0.15f) + 40, Screen.height - (150 - (i * 15)), 300, 30), alliedname, textStyle);
            GUI.Label(new Rect(Screen.width - 90, Screen.height - (150 - (i * 15)), 300, 30), alliedlvl, textStyle);
            // The health bar sits 5 px above the label row and the mana bar 5 px below it.
            GUI.DrawTexture(new Rect(Screen.width - 65, Screen.height - (150 - i * 15) - 5, 50*health,
                10), healthBarTexture);
            GUI.DrawTexture(new Rect(Screen.width - 65, Screen.height -(150 - i * 15) + 5, 50*mana,
                10), manaBarTexture);
        }
    }
}
