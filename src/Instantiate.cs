/*
 * Spawns this client's networked avatar once, when the level finishes loading. It turns off the
 * lobby components on the object tagged Server, then copies team, player ID, element and chosen
 * spells from StartGameData onto the avatar and respawns it at its team's spawn point. The host
 * also spawns one networked bot for each listed player ID of 100000 or more, filled in from the
 * lobby's lists. When a player disconnects, their buffered RPCs and networked objects are removed.
 */
using UnityEngine;

/*
Instantiate the network player
*/
public class Instantiate : MonoBehaviour
{
	public Transform SpaceCraft;
	public GameObject botTemplate;
	
	/// <summary>
	/// Set to true at the end of the handler, so a second level-loaded call spawns nothing.
	/// </summary>
	bool used = false;
    
	public void OnNetworkLoadedLevel(){
		if(!used) {
        	
			// The avatar is spawned in network group 0 at this object's position and rotation.
			Transform spawned = (Transform)Network.Instantiate(SpaceCraft, transform.position, transform.rotation, 0);
			
			// The avatar just spawned is the one returned; other players' avatars may exist already.
			GameObject player = spawned.gameObject;
			GameAIScript gameAI = player.GetComponent<GameAIScript>();
			
			GameObject server = GameObject.FindWithTag("Server");
			
			LobbyScript lobbyScript = server.GetComponent<LobbyScript>();
			lobbyScript.enabled = false;
			
			UDPConnectionGUI udpConnectionGUI = server.GetComponent<UDPConnectionGUI>();
			udpConnectionGUI.enabled = false;
			
			LevelSelect levelSelect = server.GetComponent<LevelSelect>();
			levelSelect.enabled = false;
			StartGameData startGameData = server.GetComponent<StartGameData>();
			gameAI.teamID = startGameData.teamID;
			gameAI.playerID = startGameData.playerID;
			// Maps the element name to a class ID: None to -1, Fire 0, Water 1, Nature 2; any
			// other string leaves classID unchanged.
			if(startGameData.element == "None")
				gameAI.classID = -1;
			if(startGameData.element == "Fire")
				gameAI.classID = 0;
			if(startGameData.element == "Water")
				gameAI.classID = 1;
			if(startGameData.element == "Nature")
				gameAI.classID = 2;
			
			MovementController movementController = player.GetComponent<MovementController>();
			// The spawn tag is built from the team ID, so team 2 looks up "RespawnTeam2".
			movementController.spawnPoint = GameObject.FindWithTag("RespawnTeam" + gameAI.teamID);
			movementController.Respawn();
			
			SpellGenerator spells = player.GetComponent<SpellGenerator>();
			SpellLibrary sl = GameObject.FindWithTag("SpellLibrary").GetComponent<SpellLibrary>();
			GameObject[] spellLists = sl.spellLists;
			// Each chosen spell is an index into the library's spellLists array, and all three
			// slots are filled.
			spells.spells[0] = spellLists[startGameData.chosenSpells[0]];
			spells.spells[1] = spellLists[startGameData.chosenSpells[1]];
			spells.spells[2] = spellLists[startGameData.chosenSpells[2]];
			
			// Instantiate the bots, if servers.
			LobbyScript ls = server.GetComponent<LobbyScript>();
			
			
			if(startGameData.isHost) {
				Debug.Log("Is host!");
				
				for(int i = 0; i < startGameData.playerIDs.Count; i++) {
					// IDs of 100000 or more mark bots; the same index i is then used into the
					// lobby's team, class, ID and name lists.
					if(startGameData.playerIDs[i] >= 100000) {
						Debug.Log("Found player to create!");
						
						Vector3 respawnLocation;
						
						// Team 1 spawns at RespawnTeam1 and any other team at RespawnTeam2.
						if(ls.teamIDs[i] == 1) {
							respawnLocation = GameObject.FindGameObjectWithTag("RespawnTeam1").transform.position;
						} else {
							respawnLocation = GameObject.FindGameObjectWithTag("RespawnTeam2").transform.position;
						}
						
						GameObject bot = (GameObject)Network.Instantiate(botTemplate, respawnLocation, transform.rotation, 0);
						
						
						GameAIScript botAi = bot.GetComponent<GameAIScript>();
						
						botAi.classID = ls.classIDs[i];
						botAi.teamID = ls.teamIDs[i];
						botAi.playerID = ls.playerIDs[i];
						botAi.playerName = ls.playerNames[i];
						botAi.activeMovementBuffs.Add(new MovementBuff(string.Empty, string.Empty, 10.0f, 0.0f, true, 0, new Texture()));
					}
				}
			}
		}
		
		used = true;
	}
	
	public void OnPlayerDisconnected(NetworkPlayer player) {
		// Removes the player's buffered RPCs in group 0 and then destroys the objects that player
		// instantiated over the network.
		Network.RemoveRPCs(player, 0);
		Network.DestroyPlayerObjects(player);
	}
}
