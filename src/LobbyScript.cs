/*
 * Runs the pre-game lobby on every peer: a roster kept as five parallel lists, the team, element
 * and spell pickers, and chat, all kept in step over RPCs. Each peer sends its own state to the
 * host with InformHost. The host merges it and rebroadcasts the whole roster through
 * ReceiveInformation, and each peer applies those rows by player ID. A short timer armed on each
 * send and cleared by the first reply disables the lobby if the host never answers. Chat and
 * countdown text travel through ReceiveMessage, and one exact countdown string locks team changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbyScript : MonoBehaviour {
	
	/// <summary>
	/// Index i in this list and in the four below describes one player, so every add or removal
	/// must touch all five. Start replaces this list and playerNames with StartGameData's own list
	/// objects, so changes here show up there too.
	/// </summary>
	public List<int> playerIDs = new List<int>();
	public List<string> playerNames = new List<string>();
	public List<int> teamIDs = new List<int>();
	public List<int> classIDs = new List<int>();
	public List<bool> isReadys = new List<bool>();
	
	public bool isHost;
	/// <summary>
	/// Seconds since the lobby started; at 3.5 s the join message and first state update go out
	/// once, guarded by sent.
	/// </summary>
	float startTimer;
	public bool sent = false;
	
	/// <summary>
	/// Reply timeout in seconds: ClientUpdateData sets it to 2, ReceiveInformation pushes it far
	/// out, and below zero Update disables the lobby.
	/// </summary>
	public float timer = 20;

	string stringToEdit = string.Empty; //Chat
	string inputText = string.Empty;
	List<string> chatList = new List<string>();
	
	public string[] classNames;
	public GUIContent[] classContent;
	public GUIContent[] spellContent;
	
	public GUIStyle ipStyle;
	public Texture selectedTexture;
	public int iconSize;
	
	public GUIStyle descriptionTextStyle;
	public GUIStyle spellDescriptionTextStyle;
	
	public Texture descriptionBackground;
	public Texture teamBackground;
	
	public GUIStyle buttonStyle;
	public GUIStyle buttonStyleSelected;
	
	public GUIStyle tempButtonStyle;
	
	public GUIStyle spellStyle;
	
	public bool gameCountdownStarted = false;
	float currCountdownTime;
	public float countdownTime;
	/// <summary>
	/// Next whole second at which the countdown posts a message; it starts at 0, so the first
	/// message goes out on the first counted frame.
	/// </summary>
	int timeToDisplay;
	
	public float originalWidth;
	public float originalHeight;
		
	Vector3 scale;
	
	/// <summary>
	/// Set once the five-second countdown message arrives; from then on the team buttons stay
	/// disabled on every peer, host included.
	/// </summary>
	bool teamLocked = false;
	
	bool isChange;
	string message;
	
	public Texture[] spellBackground;
	
	/// <summary>
	/// bufferText takes the tooltip from the latest GUI pass, and Update copies it into
	/// displayedText once per frame, so all OnGUI passes in a frame draw the same description.
	/// </summary>
	string bufferText = string.Empty;
	string displayedText;
	
	public Texture offensiveTexture;
	public Texture defensiveTexture;
	public Texture utilityTexture;
	
	public string offensiveDescription;
	public string defensiveDescription;
	public string utilityDescription;
	
	public bool isReady = false;
	public Texture readyTexture;
	
	public GUIStyle textBoxStyle;
	public Texture[] selectedClassTextures;
		
	public string[] botNames;
	
	public GUIStyle closeStyle;
	
	/// <summary>
	/// True when no roster entry is unready, which includes an empty roster.
	/// </summary>
	public bool allReady = false;
	
	float disconnectTimer;
	
	void Start() {
		LoadAbilities();
		StartGameData gameData = gameObject.GetComponent<StartGameData>();
		
		// Spell IDs are element index × 6 + slot × 2 + option, and here option 0 is taken for each
		// slot. GetElementID runs before element is set below, so it uses whatever element
		// StartGameData already holds, or index 0.
		gameData.chosenSpells[0] = GetElementID() * 6;
		gameData.chosenSpells[1] = GetElementID() * 6 + 2;
		gameData.chosenSpells[2] = GetElementID() * 6 + 4;
		
		gameData.element = "Fire";
		
		playerIDs = gameData.playerIDs;
		playerNames = gameData.playerNames;
		
		isHost = GameObject.FindWithTag("MainMenu").GetComponent<MainMenu>().isHost;
		
		gameData.playerName = GameObject.FindWithTag("MainMenu").GetComponent<MainMenu>().playerName;
		gameData.playerID = GameObject.FindWithTag("MainMenu").GetComponent<MainMenu>().playerID;
		
		// The host counts as ready from the start, and OnGUI gives it no Ready button.
		isReady = isHost;
	}
	
	/// <summary>
	/// Starts the countdown run in Update; the peer that calls this is the one that broadcasts
	/// every countdown message.
	/// </summary>
	public void GameStarting() {
		gameCountdownStarted = true;
	}
	
	[RPC]
	void HostRemovePlayer(int playerID) {
		if (isHost) {
			networkView.RPC("RemovePlayer", RPCMode.All, playerID);
		}
	}
	
	[RPC]
	void RemovePlayer(int playerID) {
		Debug.Log("Removing Player...");
		for (int i = 0; i < playerIDs.Count; i++) {
			if (playerIDs[i] == playerID) {
				playerIDs.RemoveAt(i);
				playerNames.RemoveAt(i);
				
				classIDs.RemoveAt(i);
				teamIDs.RemoveAt(i);
				
				isReadys.RemoveAt(i);
			}
		}
		if (gameObject.GetComponent<StartGameData>().playerID == playerID) {
			GameObject.FindGameObjectWithTag("Server").GetComponent<UDPConnectionGUI>().PerformDisconnectActions();
		}
	}
	
	
	
	[RPC]
	void InformHost(string playerName, int playerID, int teamID, int classID, bool isReady) {
		if (isHost) {		
			ServerReceiveInformation(playerName, playerID, teamID, classID, isReady);
			for (int i = 0; i < playerNames.Count; i++) {
				networkView.RPC("ReceiveInformation", RPCMode.All, playerNames[i],playerIDs[i],teamIDs[i],classIDs[i],isReadys[i]);
			}
		}
	}
	
	/// <summary>
	/// Upserts by player ID: a known ID is overwritten in place and the method returns. An unknown
	/// ID appends one entry to each list, keeping indexes aligned.
	/// </summary>
	void ServerReceiveInformation(string playerName, int playerID, int teamID, int classID, bool isReady) {
		for (int i = 0; i < playerIDs.Count; i++) {
			if (playerID == playerIDs[i]) {
				playerNames[i] = playerName;
				classIDs[i] = classID;
				teamIDs[i] = teamID;
				isReadys[i] = isReady;
				return;
			}
		}
		playerNames.Add(playerName);
		playerIDs.Add(playerID);
		teamIDs.Add(teamID);
		classIDs.Add(classID);
		isReadys.Add(isReady);
	}
	
	[RPC]
	void ReceiveInformation(string playerName, int playerID, int teamID, int classID, bool isReady) {
		// Any row from the host proves the connection is live, so the timeout is pushed about 100
		// million seconds out.
		timer = 100000000;
		
		for (int i = 0; i < playerIDs.Count; i++) {
			if (playerID == playerIDs[i]) {
				playerNames[i] = playerName;
				classIDs[i] = classID;
				teamIDs[i] = teamID;
				isReadys[i] = isReady;
				return;
			}
		}
		playerNames.Add(playerName);
		playerIDs.Add(playerID);
		classIDs.Add(classID);
		teamIDs.Add(teamID);
		isReadys.Add(isReady);
	}
	
	/// <summary>
	/// Sends name, ID, team, element index (as classID) and ready flag towards the host; spell
	/// choices are not part of it.
	/// </summary>
	void ClientUpdateData() {
		StartGameData gameData = gameObject.GetComponent<StartGameData>();
		
		string playerName = gameData.playerName;
		int playerID = gameData.playerID;
		int classID = GetElementID();
		int teamID = gameData.teamID;
		
		// If no ReceiveInformation arrives within these two seconds, Update disables the lobby.
		timer = 2;
		
		networkView.RPC("InformHost", RPCMode.All, playerName, playerID, teamID, classID, isReady);
	}
	
	/// <summary>
	/// Blanks the text of every class and spell GUIContent so buttons show only images; tooltips
	/// stay as set.
	/// </summary>
	void LoadAbilities() {
		for (int i = 0; i < classContent.Length; i++) {
			classContent[i].text = string.Empty;
		}
		for (int i = 0; i < spellContent.Length; i++) {
			spellContent[i].text = string.Empty;
		}
	}
	
	void Update() {
		GLOBALS.playersInGame = playerNames.Count;
		
		startTimer += Time.deltaTime;
		timer -= Time.deltaTime;
		
		// Timeout path: the lobby disables itself and the server object's connected flag is
		// cleared.
		if (timer < 0) {
			gameObject.GetComponent<LobbyScript>().enabled = false;
			GameObject.FindGameObjectWithTag("Server").GetComponent<UDPConnectionGUI>().connected = false;
		}
		if (startTimer > 3.5f && !sent) {
			StartGameData gameData = gameObject.GetComponent<StartGameData>();
			
			string message = gameData.playerName + " has joined the game!";
			networkView.RPC("ReceiveMessage", RPCMode.Others, message);
			
			ClientUpdateData();
			sent = true;
		}
		if (gameCountdownStarted) {
			currCountdownTime += Time.deltaTime;
			// Posts one message per whole second. With countdownTime 5: on the first frame (int)(5
			// - 0.02) + 1 = 5; after one second (int)(3.98) + 1 = 4; and so on down to 1, which
			// also ends the countdown.
			if (currCountdownTime > timeToDisplay) {
				int timeToDisplayInt = (int)(countdownTime - currCountdownTime) + 1;
				if (timeToDisplayInt == 1) {
					gameCountdownStarted = false;
				}
				string message = "Server: Game starting in " + timeToDisplayInt.ToString();
				if (timeToDisplayInt == 1){
					message += " second.";
				}
				else {
					message += " seconds.";
				}
				networkView.RPC("ReceiveMessage", RPCMode.All, message);
				timeToDisplay++;
			}
		}
		displayedText = bufferText;
		
		bool allPlayersReady = true;
		for (int i = 0; i < isReadys.Count; i++) {
			if (isReadys[i] == false) {
				allPlayersReady = false;
				break;
			}
		}
		allReady = allPlayersReady;
	}
	
	[RPC]
	void ReceiveMessage(string message) {
		
		chatList.Add(message);
		
		// Must match the countdown text built in Update exactly, or teams never lock.
		if (message == "Server: Game starting in 5 seconds.") {
			teamLocked = true;
		}
	}

	void OnGUI() {
		// Draws in a fixed design space of originalWidth × originalHeight scaled to the screen;
		// the previous matrix is restored at the end.
		scale.x = Screen.width/originalWidth;
		scale.y = Screen.height/originalHeight;
		scale.z = 1;
		Matrix4x4 svMat = GUI.matrix; 
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

		int team1Rows = 0;
		int team2Rows = 0;	
		
		float textPosX = 0;
		float textPosY = 0;
		
		float elementPanelX = originalWidth/2;
		float elementPanelY = originalHeight/4 - 25;
		
		float spellPanelX = originalWidth/2;
		float spellPanelY = originalHeight/3;
		
		StartGameData gameData = gameObject.GetComponent<StartGameData>();

		// Only non-host peers get the Ready/Change button, checked through StartGameData's host
		// flag; each toggle sends the new state.
		if (isReady == false) {
			if (!gameObject.GetComponent<StartGameData>().isHost && GUI.Button(new Rect(originalWidth/2 - 150, originalHeight - 290, 300, 100), "Ready", buttonStyle)) {
				isReady = true;
				ClientUpdateData();
			}
		} else {
			if (!gameObject.GetComponent<StartGameData>().isHost && GUI.Button(new Rect(originalWidth/2 - 150, originalHeight - 290, 300, 100), "Change", buttonStyle)) {
				isReady = false;
				ClientUpdateData();
			}
		}

		GUI.enabled = true;
		
		// Team 1 fills the left column and any other team the right, each row 110 units lower.
		// Counters are bumped before the check below, so at most four players per column are
		// drawn: the fifth sees a count of 5.
		for (int i = 0; i < playerNames.Count; i++) {
			if (teamIDs[i] == 1) {
				textPosX = 140;
				textPosY = team1Rows * 110 + 60;
				team1Rows++;
			} else {
				textPosX = originalWidth - 215;
				textPosY = team2Rows * 110 + 60;
				team2Rows++;
			}
			Debug.Log(team1Rows + " : " + team2Rows);
			if (((team1Rows < 5) && teamIDs[i] == 1) || ((team2Rows < 5) && teamIDs[i] == 2))
			{

			int classIndex = classIDs[i];
			// An out-of-range classID draws the name without an icon instead of throwing.
			Texture classTexture = (classIndex >= 0 && classIndex < classContent.Length) ? classContent[classIndex].image : null;
		
			GUI.Label(new Rect(textPosX - 115, 95 + textPosY,300,30), playerNames[i], descriptionTextStyle);
		
			if (classTexture != null) {
				GUI.DrawTexture(new Rect(textPosX, 100 + textPosY + 20, iconSize, iconSize), classTexture);
			}
			
			// Needs both host flags. After sending RemovePlayer the index steps back and the row
			// is skipped, so the loop resumes at whichever entry takes this index once the row is
			// gone.
			if (gameObject.GetComponent<StartGameData>().isHost && isHost && GUI.Button(new Rect(textPosX + 30, 100 + textPosY + 20, 30, 30), "X", closeStyle)) {
				networkView.RPC("RemovePlayer", RPCMode.All, playerIDs[i]);
				i--;
				continue;
			} 
			
			if (teamIDs[i] == 1 && isReadys[i]) {
				GUI.DrawTexture(new Rect(textPosX + 90, 100 + textPosY + 40, 30, 30), readyTexture);
			}
			
			if (teamIDs[i] == 2 && isReadys[i]) {
				GUI.DrawTexture(new Rect(textPosX + 90, 100 + textPosY + 40, 30, 30), readyTexture);
			}
			
			}
		}

		// The chat line goes to every peer, this one included, so the sender sees its own message
		// only through the RPC.
		if (Event.current.Equals(Event.KeyboardEvent("return")) && inputText.Length > 0) {
			string chatMessage = gameData.playerName + ": " + inputText;
			networkView.RPC("ReceiveMessage", RPCMode.All, chatMessage);
			inputText = string.Empty;
		}
		// Team buttons are disabled while locked or while this peer is ready; the host may still
		// switch until the lock.
		if (teamLocked || isReady) {
			GUI.enabled = false;
		}
		
		if (isHost && teamLocked == false) {
			GUI.enabled = true;
		}
		
		GUIStyle teamStyle = new GUIStyle();
		if (gameData.teamID == 1) {
			teamStyle = buttonStyleSelected;
		} else {
			teamStyle = buttonStyle;
		}
		if (GUI.Button (new Rect(elementPanelX - 2.6f * iconSize, 70, 204, 73), new GUIContent("Team 1", string.Empty), teamStyle)) {
			gameData.teamID = 1;
			ClientUpdateData();
		}
		
		if (gameData.teamID == 2) {
			teamStyle = buttonStyleSelected;
		} else {
			teamStyle = buttonStyle;
		}
		if (GUI.Button (new Rect(elementPanelX + 0.25f * iconSize, 70, 204, 73), new GUIContent("Team 2", string.Empty), teamStyle)) {
			gameData.teamID = 2;
			ClientUpdateData();
		}
		
		
		GUI.enabled = true;
		
		// Element buttons follow only the ready flag, not the lock, again with the host exempt
		// until locked.
		GUI.enabled = !isReady;
		
		if (isHost && teamLocked == false) {
			GUI.enabled = true;
		}
		
		for (int i = 0; i < classNames.Length; i++) {
			Rect elementRect = new Rect();
			
			// The chosen element's button grows by 20 and moves 10 left and up so it stays centred
			// on its slot.
			if (gameData.element == classNames[i]) {
				elementRect = new Rect(elementPanelX - 1.5f * iconSize + i * iconSize, elementPanelY, iconSize, iconSize);
				elementRect.width += 20;
				elementRect.height += 20;
				
				elementRect.x -= 10;
				elementRect.y -= 10;
				
			} else {
				elementRect = new Rect(elementPanelX - 1.5f * iconSize + i * iconSize, elementPanelY, iconSize, iconSize);
			}
			
			if (GUI.Button(elementRect, classContent[i], tempButtonStyle)) {
				// A new element resets each slot to its first option: for element index 1 the
				// spells become 6, 8 and 10. Clicking the current element keeps the picks.
				if (gameData.element != classNames[i]) {
					gameData.element = classNames[i];
					
					gameData.chosenSpells[0] = i * 6;
					gameData.chosenSpells[1] = i * 6 + 2;
					gameData.chosenSpells[2] = i * 6 + 4;
					
					ClientUpdateData();
				}
			}
		}
		
		// Three slots, each with two options stacked. For element 2, slot 1 offers 14 and 15, so
		// spellContent needs six entries per element and spellBackground at least three.
		for (int i = 0; i < 3; i++) {
			GUI.DrawTexture (new Rect(spellPanelX - 1.875f * iconSize + iconSize * i * 1.25f + 5 - 5 - 12, spellPanelY + 8, 100, 220), spellBackground[i]);
			
			Rect spellRect1 = new Rect();
			
			if (gameData.chosenSpells[i] == GetElementID() * 6 + i * 2) {
				spellRect1 = new Rect(spellPanelX - 1.875f * iconSize + i * 1.25f * iconSize, spellPanelY + 60, iconSize - 16, iconSize - 16);
				spellRect1.width += 30;
				spellRect1.height += 30;
				
				spellRect1.x -= 15;
				spellRect1.y -= 15;
				
			} else {
				spellRect1 = new Rect(spellPanelX - 1.875f * iconSize + i * 1.25f * iconSize, spellPanelY + 60, iconSize - 16, iconSize - 16);
			}
			
			if (GUI.Button(spellRect1, spellContent[GetElementID() * 6 + i * 2], spellStyle)) {
				// Spell picks change only local StartGameData; nothing is sent to other peers.
				gameData.chosenSpells[i] = GetElementID() * 6 + i * 2;
			}
			
			Rect spellRect2 = new Rect();
			
			if (gameData.chosenSpells[i] == GetElementID() * 6 + i * 2 + 1) {
				spellRect2 = new Rect(spellPanelX - 1.875f * iconSize + i * 1.25f * iconSize, spellPanelY + iconSize - 8 + 60, iconSize - 16, iconSize - 16);
				spellRect2.width += 30;
				spellRect2.height += 30;
				
				spellRect2.x -= 15;
				spellRect2.y -= 15;
				
			} else {
				spellRect2 = new Rect(spellPanelX - 1.875f * iconSize + i * 1.25f * iconSize, spellPanelY + iconSize - 8 + 60, iconSize - 16, iconSize - 16);
			}
			
			if (GUI.Button(spellRect2, spellContent[GetElementID() * 6 + i * 2 + 1], spellStyle)) {
				gameData.chosenSpells[i] = GetElementID() * 6 + i * 2 + 1;
			}
		}
		
		// Host only. A bot joins team 1 if it has fewer than four members, with a random ID and a
		// botNames draw repeated up to 50 times until the name is not on the roster; if none is
		// free the last draw is kept.
		if (gameObject.GetComponent<StartGameData>().isHost && GUI.Button(new Rect(originalWidth/2 - 590, originalHeight - 185, 200, 90), "Add Bot", buttonStyle)) {
			
			int team1Count = 0;
			
			for (int i = 0; i < teamIDs.Count; i++) {
				if (teamIDs[i] == 1) {
					team1Count++;
				} 
			}
			
			if (team1Count < 4) {
				
				int id = Random.Range(100000, 999999);
				string name = string.Empty;
				for (int i = 0; i < 50; i++) {
					name = botNames[Random.Range(0, botNames.Length)];
					
					bool isUnique = true;
					
					for (int j = 0; j < playerNames.Count; j++) {
						if (playerNames[j] == name) {
							isUnique = false;
						}
					}
					if (isUnique) {
						break;
					}
				}
				
				
				// The int Random.Range excludes its maximum, so this gives element index 0, 1 or
				// 2.
				int classID = Random.Range(0, 3);
			
				int teamID = 1;
			
				// Calling InformHost locally adds the bot as ready and broadcasts the roster like
				// any player update.
				InformHost(name, id, teamID, classID, true);
			}
		}
		
		// Same as above for team 2; its ID range ends a little lower.
		if (gameObject.GetComponent<StartGameData>().isHost && GUI.Button(new Rect(originalWidth/2 + 390, originalHeight - 175, 200, 90), "Add Bot", buttonStyle)) {
			
			int team2Count = 0;
			
			for (int i = 0; i < teamIDs.Count; i++) {
				if (teamIDs[i] == 2) {
					team2Count++;
				} 
			}
			
			if (team2Count < 4) {
				
				int id = Random.Range(100000, 999990);
				string name = string.Empty;
				for (int i = 0; i < 50; i++) {
					name = botNames[Random.Range(0, botNames.Length)];
					
					bool isUnique = true;
					
					for (int j = 0; j < playerNames.Count; j++) {
						if (playerNames[j] == name) {
							isUnique = false;
						}
					}
					if (isUnique) {
						break;
					}
				}
			
				int classID = Random.Range(0, 3);
			
				int teamID = 2;
			
				InformHost(name, id, teamID, classID, true);
			}
		}
		
		// Invisible labels over the three spell columns carry the offensive, defensive and utility
		// descriptions as tooltips.
		GUI.Label(new Rect(550, 250, 40, 60), new GUIContent(new Texture(), offensiveDescription));
		GUI.Label(new Rect(649, 250, 35, 65), new GUIContent(new Texture(), defensiveDescription));
		GUI.Label(new Rect(742, 250, 35, 70), new GUIContent(new Texture(), utilityDescription));
		
		if (GUI.tooltip.Length > 0) {
			GUI.DrawTexture(new Rect(originalWidth/2 + 150 - 10 - 100, 140, 500, 380), descriptionBackground);
		}
		
		bufferText = GUI.tooltip;
		
		// isChange flips on each call, so message takes the tooltip on every second GUI pass.
		if (isChange) {
			message = GUI.tooltip;
		}
		isChange = !isChange;

		GUI.enabled = true;
		
		stringToEdit = string.Empty;
		// Only the last nine chat lines are shown, and the area is rebuilt each pass, so typing
		// into it is discarded.
		int startIndex = 0;
		if (chatList.Count > 9) {
			startIndex = chatList.Count - 9;
		}
		for (int i = startIndex; i < chatList.Count; i++) {
			stringToEdit = stringToEdit + chatList[i] + "\n";
		}
		stringToEdit = GUI.TextArea(new Rect(originalWidth/2 - 208, originalHeight - 210, 430, 150), stringToEdit,2000, textBoxStyle);
		
		inputText = GUI.TextField (new Rect(originalWidth/2 - 208, originalHeight - 60, 430, 20), inputText,200);
		
		GUI.Label(new Rect(originalWidth - 200, originalHeight - 20, 200, 30), Network.player.ipAddress, ipStyle);
		
		Rect wordWrapRect = new Rect(originalWidth/2 + 150, 200, 290, 800);
		
		Font f = spellDescriptionTextStyle.font;

		// Draws the description Update copied, word-wrapped, with the style's one font used for
		// all three font arguments.
		FancyLabel.Label(wordWrapRect, displayedText, f, f, f, TextAlignment.Left, spellDescriptionTextStyle);
		
		GUI.matrix = svMat; // restore matrix before returning
	}
	
	/// <summary>
	/// Index of StartGameData's element in classNames, used in spell IDs and sent as classID; an
	/// unknown or unset element yields 0.
	/// </summary>
	int GetElementID() {
		StartGameData gameData = gameObject.GetComponent<StartGameData>();
		string name = gameData.element;
		for (int i = 0; i < classNames.Length; i++) {
			if (classNames[i] == name) {
				return i; 
			}
		}
		return 0;
	}
}
