using UnityEngine;

//Stores all public variables used across the entire project, so there won't be problems when referencing one script's variables in another script

public class GLOBALS : MonoBehaviour {
	//Time limit for players to be eligble for assists
	public static float ASSIST_CREDIT_TIME = 10.0f;
	public static float MULTIKILL_BUFFER = 10.0f;
	
	//Store all different descriptions for the tooltip in the bottom left hand corner
	public static string mushroomDescription = "Mushrooms heal players and provide temporary buffs.\nAfter use, a mushroom needs to regrow before it can be used again.";
	public static string crystalDescription = "Crystals are scattered all throughout the map.\nLightly coloured crystals provide players with strong buffs.\nDark red crystals damage all nearby players.";
	public static string gameMasterDescription = "The arena master is INVULNERABLE.\nIf he is in a good mood, he will have a yellow aura and give out damage boosts.\nIf he is in a bad mood, he will have a red aura and damage players.";
	public static string powerAttackDescription = "Power attacks can be charged up before use.\nThe longer you charge them, the stronger they will be.";
	
	//Stores all the textures used for buffs so they can be referenced in any script freely
	public static Texture fireDebuff1;
	/// <summary>
	/// Filled in the Inspector, then copied into the static field above in Start, since static
	/// fields do not show in the Inspector.
	/// </summary>
	public Texture fireDebuff1Assign;
	
	public static Texture movementCrystalBuff;
	public Texture movementCrystalBuffAssign;

	public static Texture movementCrystalBuffFull;
	public Texture movementCrystalBuffFullAssign;
	
	public static Texture cooldownBuff;
	public Texture cooldownBuffAssign;
	
	public static Texture cooldownBuffFull;
	public Texture cooldownBuffFullAssign;
	
	public static Texture damageReductBuff;
	public Texture damageReductBuffAssign;
	
	public static Texture damageReductBuffFull;
	public Texture damageReductBuffFullAssign;
	
	//Stores the player's own avatar (hooked up to this game instance)
	public static GameObject player;
	//Stores all the other players in the game
	public static GameObject[] players;
	
	//Stores all game textures
	public static Texture[] gameTextures;
	public Texture[] gameTexturesAssign;
	
	//Stores if tooltips are currently being displayed (after they have been chosen for display by their respective scripts)
	public static bool crystalTooltipDisplayed;
	public static bool mushroomTooltipDisplayed;
	public static bool gameMasterTooltipDisplayed;
	public static bool lavaTooltipDisplayed;
	public static bool statTooltipDisplayed;
	
	//Stores whether the player's gun is currently in use (so we can display the power attack aura around the player if it is)
	public static bool powerAttackDisplayed;
	
	//Stores whether the assault map has hidden traps (lava) or has them all revealed
	public static bool chaosModeOn;
	
	//Stores how many players are in the game at the moment
	public static int playersInGame;
	
	/// <summary>
	/// Other scripts that read the static textures before this Start has run will find them null.
	/// </summary>
	void Start() {
		
		//Setting buff textures
		movementCrystalBuff = movementCrystalBuffAssign;
		movementCrystalBuffFull = movementCrystalBuffFullAssign;
		fireDebuff1 = fireDebuff1Assign;
		cooldownBuff = cooldownBuffAssign;
		cooldownBuffFull = cooldownBuffFullAssign;
		damageReductBuff = damageReductBuffAssign;
		damageReductBuffFull = damageReductBuffFullAssign;
		
		gameTextures = gameTexturesAssign;
	}
	
	//Constantly update the list of players so we can integrate with their player stats and the minimap.
	void Update() {
		// Retried every frame until this instance's own avatar exists: the "NetworkAvatar" it owns
		// that is not a bot.
		if(player == null) {
			foreach(GameObject avatar in GameObject.FindGameObjectsWithTag("NetworkAvatar"))
				if(avatar.networkView.isMine && !avatar.GetComponent<GameAIScript>().isBot)
					player = avatar;
		}
		
		// Rebuilt every frame, so it holds an empty array when no avatars exist and never keeps a
		// destroyed one.
		players = GameObject.FindGameObjectsWithTag("NetworkAvatar");
	}
	
	//Scales the GUI correctly depending on the resolution the game is being played at
	void OnGUI() {
	    // The GUI is laid out for 1680x1050 and stretched to the real screen. At 840x525, for
	    // example, rx and ry are both 0.5. On other aspect ratios x and y scale differently.
	    float rx = Screen.width / 1680.0f;
        float ry = Screen.height / 1050.0f;
	    GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3 (rx, ry, 1)); 
	}
}
