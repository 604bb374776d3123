/*
 * Captures the end-of-match results, then switches to the post-game scene and shows them there.
 * Start runs once and keeps this object across the level load. For each object tagged
 * "NetworkAvatar" it records the name, team, class and a kills/deaths/assists string. It chooses
 * the title from the GameManager's winning team and only then loads "PostGameLobby". OnGUI scales
 * a layout authored at originalWidth by originalHeight to the screen and draws both rosters and a
 * chat. Chat lines reach every peer through ReceiveMessage.
 */
using UnityEngine;
using System.Collections.Generic;

public class PostGameLobby : MonoBehaviour {
	/// <summary>
	/// Becomes "VICTORY" only when the local player's teamID equals the winning team.
	/// </summary>
	private string displayedMessage = "DEFEAT";
	
	/// <summary>
	/// Start fills names, kdas, teamIDs and classIDs together, so index i refers to the same avatar
	/// in all four lists.
	/// </summary>
	public List<string> names = new List<string>();
	public List<string> kdas = new List<string>();
	
	public List<int> teamIDs = new List<int>();
	public List<int> classIDs = new List<int>();
	
	public string playerName;
	/// <summary>
	/// OnGUI rebuilds this from chatList on every call, so text typed into the chat area does not
	/// persist.
	/// </summary>
	private string stringToEdit = string.Empty;
	private string inputText = string.Empty;
	
	private List<string> chatList = new List<string>();
	
	public float originalWidth;
	public float originalHeight;
	
	public Texture[] classTextures;
	public Texture teamBackground;
	
	public GUIStyle textStyle;
	public GUIStyle textStyleCentered;
	public GUIStyle titleStyle;
	private Vector3 scale;
	
	public GUIStyle buttonStyle;
	public GUIStyle textboxStyle;
	
	// Use this for initialization
	void Start () {
		// Without this, the level load at the end of Start would destroy this object and the data
		// it has just collected.
		DontDestroyOnLoad(gameObject);
		Screen.showCursor = true;
		// GLOBALS.player must be set when Start runs, because its team decides the title.
		GameAIScript aiScript = GLOBALS.player.GetComponent<GameAIScript>();
		playerName = aiScript.playerName;
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("NetworkAvatar"))
		{
			GameAIScript aiscript = obj.GetComponent<GameAIScript>();
			
			names.Add(aiscript.playerName);
			teamIDs.Add(aiscript.teamID);
			classIDs.Add(aiscript.classID);
			kdas.Add(aiscript.kills+" / "+aiscript.deaths+" / "+aiscript.assists);
		}
		
		int teamWon = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().teamWon;
		
		if (aiScript.teamID == teamWon)
			displayedMessage = "VICTORY";
		
		// The load comes last so that every avatar and the GameManager are read before the old
		// scene is unloaded.
		Application.LoadLevel("PostGameLobby");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	[RPC]
	void ReceiveMessage(string message)
	{
		chatList.Add(message);
	}
	
	void OnGUI()
	{
		// For example, a layout authored at 1920 by 1080 shown on a 960 by 540 screen gets a scale
		// of 0.5 on both axes. Every rect below is therefore given in authored units.
		scale.x = Screen.width/originalWidth; // calculate hor scale
 		scale.y = Screen.height/originalHeight; // calculate vert scale
 		scale.z = 1;
 		var svMat = GUI.matrix; // save current matrix
 		// substitute matrix - only scale is altered from standard
 		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		
		// Team 1 and team 2 rows both start at this height and each column advances by pad (50) on
		// its own. As a result, the two rosters stack independently.
		float innerYPos = originalHeight/2 - 170;
		float blueStartPos = originalHeight/2 - 170;
		float pad = 50;
		float yPos = 0;
		float padding = 0;
		
		GUI.Label(new Rect(0, 20, originalWidth, 150), displayedMessage, titleStyle);
		
		GUI.Label(new Rect(originalWidth/2 - 400, originalHeight/2-265, 300, 300), "Team 1", textStyleCentered);
		GUI.Label(new Rect(originalWidth/2 + 100, originalHeight/2-265, 300, 300), "Team 2", textStyleCentered);
		
		if (GUI.Button (new Rect (originalWidth/2 - 150, originalHeight-325, 300, 130), "Main Menu", buttonStyle)) {
			GameObject.FindGameObjectWithTag("Server").GetComponent<UDPConnectionGUI>().enabled = true;
			GameObject.FindGameObjectWithTag("Server").GetComponent<UDPConnectionGUI>().PerformDisconnectActions();
			Destroy(gameObject);
		}
		
		GUI.Label(new Rect(-50 + originalWidth/2 + 170-300-50, innerYPos-30, 200, 30), "Kills/Deaths/Assists", textStyle);
		GUI.Label(new Rect(425 + originalWidth/2 + 170-300-70, innerYPos-30, 200, 30), "Kills/Deaths/Assists", textStyle);
		
		
		
		for (int i = 0; i < names.Count; i++)
		{
			if (teamIDs[i] == 1)
			{
				yPos = innerYPos;
				innerYPos += pad;
			}
			
			if (teamIDs[i] == 2)
			{
				yPos = blueStartPos;
				blueStartPos += pad;
			}
			
			// Team 1 is drawn at an x offset of -65, and any other team at 400.
			if (teamIDs[i] == 1)
				padding = -65;
			else
				padding = 400;
			
			// classIDs index classTextures directly; a classID of -1 (no element chosen) draws no icon.
			if (classIDs[i] >= 0) GUI.DrawTexture(new Rect(padding + originalWidth/2 - 315, yPos - 10, 50, 50), classTextures[classIDs[i]]);
			GUI.Label(new Rect(padding + originalWidth/2 + 50-300, yPos, 100, 30), names[i], textStyle);
			GUI.Label(new Rect(padding + originalWidth/2 + 170-300, yPos, 100, 30), kdas[i], textStyle);
		}
		
		string textToDisplay;
		
		// A line is sent only when Enter arrives with non-empty input. RPCMode.All includes this
		// peer, so the sender's own line also arrives through ReceiveMessage.
		if (Event.current.Equals(Event.KeyboardEvent("return")) && inputText.Length > 0)
		{
			textToDisplay = playerName + ": "+inputText;
			
			networkView.RPC("ReceiveMessage", RPCMode.All, new object[]{textToDisplay});
			inputText = string.Empty;
		}
		stringToEdit = string.Empty;
		
		int start = 0;
		// More than 13 lines shows only the last 11, and 13 or fewer shows all of them. For
		// example, 14 lines gives start 3, which shows indices 3 to 13.
		if (chatList.Count > 13)
			start = chatList.Count-11;
		else
			start = 0;
		
		for (int i = start; i < chatList.Count; i++)
		{
			stringToEdit += chatList[i] + "\n";
		}
		// The returned text is assigned here but rebuilt from chatList on the next call.
		stringToEdit = GUI.TextArea(new Rect(originalWidth/2 - 300, originalHeight-135, 600, 105), stringToEdit, 2000);
		inputText = GUI.TextField(new Rect(originalWidth/2 - 300, originalHeight - 30, 600, 20), inputText, 200);
		
 		// restore matrix before returning
		GUI.matrix = svMat; 
		
	}
}
