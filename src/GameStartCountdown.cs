/*
 * Runs the pre-match countdown. While gameBegun is false, Update advances a local timer and keeps
 * locally owned bots still. OnGUI covers the screen with the last count received. Only the host
 * turns its timer into whole seconds and sends each new value to everyone through the SetTimer
 * RPC, so all clients show the host's count. SetTimer holds the player still until it receives 0.
 * At 0 it enables PowerSpellCharge, sets gameBegun and releases the player and local bots. At 1
 * the host also network-spawns arenaMaster.
 */
using UnityEngine;

public class GameStartCountdown : MonoBehaviour {
	
	public float countdownTime;
	public GUIStyle countdownStyle;
	public Texture backgroundTexture;
	public bool gameBegun = false;
	
	private float currentTimer = 0;
	/// <summary>
	/// Holds the last count from SetTimer. Because it starts at 11, the host's first count below 11
	/// differs from it and is sent.
	/// </summary>
	private int previouslyDisplayed = 11;
	private bool isHost = false;
	public GameObject arenaMaster;
	
	// Use this for initialization
	void Start () {
	}
		
	// Update is called once per frame
	void Update () {
		if(!gameBegun)
		{
			currentTimer += Time.deltaTime;
			//disable all bot movements until game starts
			GameObject[] avatars = GameObject.FindGameObjectsWithTag("NetworkAvatar");
			for(int i = 0; i < avatars.Length; i++)
			{
				if(avatars[i].GetComponent<GameAIScript>().isBot && avatars[i].networkView.isMine)
					avatars[i].GetComponent<MovementController>().canControl = false;
			}
		
		}
	}
	
	void OnGUI() {
		isHost = GameObject.FindGameObjectWithTag("Server").GetComponent<StartGameData>().isHost;

		
		if(!gameBegun && GLOBALS.player != null) 
		{
			
			if(isHost)
			{
				int timeToDisplay = Mathf.CeilToInt(countdownTime - currentTimer);
				// Sends only when the whole-second count changes: 4.3 seconds left rounds up to 5
				// and is sent once, until it becomes 4.
				if(previouslyDisplayed != timeToDisplay) {
					//call RPC here
					networkView.RPC("SetTimer", RPCMode.All, timeToDisplay);
				}
			}
			
			//draw background
			Rect background = new Rect(0, 0, Screen.width,Screen.height);
			
			// The host's timer only decides when the background stops. The number drawn is always
			// the value received through SetTimer.
			int timeToDraw = Mathf.CeilToInt(countdownTime - currentTimer);
			if(timeToDraw > 0) {
				GUI.DrawTexture(background, backgroundTexture);
				GUI.Label(background, previouslyDisplayed.ToString(), countdownStyle);
			}
				
		}
	}
	
	[RPC]
	public void SetTimer(int timeToDisplay) {
		if(timeToDisplay == 1 && GameObject.FindGameObjectWithTag("Server").GetComponent<StartGameData>().isHost)
		{
			Network.Instantiate(arenaMaster, new Vector3(-211.7526f,-107.0741f, 4.581697f), Quaternion.identity, 0);
		}
		
		previouslyDisplayed = timeToDisplay;
		//game starts!
		if(previouslyDisplayed == 0) {
			GameObject.FindGameObjectWithTag("SpellCharger").GetComponent<PowerSpellCharge>().enabled = true;
			gameBegun = true;
			GLOBALS.player.GetComponent<MovementController>().canControl = true;	// Allow the player to move their character
		} else {
			GLOBALS.player.GetComponent<MovementController>().canControl = false;	// Do not let the player move anywhere
		}
	
		GameObject[] avatars = GameObject.FindGameObjectsWithTag("NetworkAvatar");
		for(int i = 0; i < avatars.Length; i++)
		{
			if(previouslyDisplayed == 0 && avatars[i].GetComponent<GameAIScript>().isBot && avatars[i].networkView.isMine)
			{
				if(previouslyDisplayed == 0)
					avatars[i].GetComponent<MovementController>().canControl = true;
				else
					avatars[i].GetComponent<MovementController>().canControl = false;
			}
	
		}
	}
}
