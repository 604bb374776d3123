/*
 * Holds this peer's lobby choices (name, ID, team, element, three spell IDs) for LobbyScript, and
 * hides its GUI texture once GLOBALS.player exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class StartGameData : MonoBehaviour {
	
	public string playerName;
	
	public List<int> playerIDs = new List<int>();
	public List<string> playerNames = new List<string>();
	
	public string element;
	
	public int playerID;
	public int[] chosenSpells = new int[3];
	
	public bool isHost;
	
	public string levelToLoad;
	
	public int levelPrefix;
	
	public int teamID = 1;

	void Start() {
		// Option 0 of each slot for element index 0.
		chosenSpells = new int[3] {0, 2, 4};
	}
	
	void Update() {
		if (GLOBALS.player != null) {
			guiTexture.enabled = false;
		}
	}
}
