using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Networked chat where newest lines stay while older ones drop off the closed view every five
/// seconds.
/// </summary>
public class InGameChat : MonoBehaviour {
	public bool chatDisplayed;
	public GUIStyle textStyle;
	public Texture chatBackground;
	
	List<string> chatList = new List<string>(); //server may want to shorten their lists eventually
	string inputText = string.Empty;
	private int numToShow = 0;
	private float messageDestroy = 0;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		messageDestroy += Time.deltaTime;
		// Each five quiet seconds hide one more of the oldest messages; a new message restarts the
		// wait.
		if(messageDestroy >= 5.0f) {
			if(chatList.Count > numToShow)
				numToShow++;
			messageDestroy = 0f;
		}
	}
	
	//When messages are received, add them to the chat list
	[RPC]
	void ReceiveMessage(string message) {
		chatList.Add(message);
		messageDestroy = 0f;

	}
	
	void OnGUI() {
		//if enter key is pressed, send the formatted text and clear input field
		if(Event.current.Equals(Event.KeyboardEvent("return"))) {
			if(this.chatDisplayed && inputText.Length > 0) {
				
				// "/metrics" prints local results and closes chat without sending anything.
				if (inputText == "/metrics")
				{
					MetricsData.PrintResults();
					inputText = string.Empty;
					chatDisplayed = false;
					return;
				}
				inputText = GLOBALS.player.GetComponent<GameAIScript>().playerName + ": " + inputText;
				// Sent to all peers, including this one, so the sender sees the line through the
				// same RPC.
				networkView.RPC("ReceiveMessage", RPCMode.All, inputText);
				inputText = string.Empty;
			}
			
			this.chatDisplayed = !this.chatDisplayed;
		}
		
		int showFromIndex = numToShow;
		
		if(chatDisplayed) {
			GUI.DrawTexture(new Rect(5, Screen.height - 420, 360, 210), chatBackground);
			GUI.SetNextControlName("ChatInput");
			// Input is limited to 200 characters.
			inputText = GUI.TextField(new Rect (5, Screen.height - 205, 350, 20), inputText, 200);
			GUI.FocusControl("ChatInput"); //let user type to input field
			// While open the full history is shown, including messages already hidden.
			showFromIndex = 0;
		}
		
		//put chat list together
		string pms = string.Empty;
		for(int x = showFromIndex; x < chatList.Count; x++) {
			pms += chatList[x] + "\n";
		}
						
		GUI.Label(new Rect(18, Screen.height - 405, 336, 200), pms, textStyle);
	}
}
