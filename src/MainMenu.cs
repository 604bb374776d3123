/*
 * Shows the main menu and survives scene loads, so the lobby can later read the host flag, name
 * and ID from it. Start makes a random ID and default name, restores the saved name and volume,
 * and destroys a leftover Server or PostGameLobby object. Host and Join both load the UDPServer
 * scene, differing only in isHost. The Instructions, Tutorial, Options and Credits buttons destroy
 * this object before loading their scene. While a Server-tagged object exists the menu draws
 * nothing.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	/// <summary>
	/// Read by LobbyScript; set only by the Host button.
	/// </summary>
	public bool isHost;
	
	public GUIStyle style;
	
	public int playerID;
	
	public GUIStyle buttonStyle;
	
	public string playerName = string.Empty;
	
	public AudioClip buttonRollover;
	public AudioClip buttonPress;
	
	/// <summary>
	/// Starts as a space, so hovering a first button counts as a change and plays the rollover
	/// sound.
	/// </summary>
	string previousTooltip = " ";
	
	bool showOptions = false;	
	float volume = 1.0f;
	public Texture backgroundTexture;
	
	public Font f1, f2, f3;
		
	public GUIStyle textStyle;
	
	public GUIStyle inputStyle;

	void Start() {
		
		Screen.showCursor = true;
		
		DontDestroyOnLoad(gameObject);
		
		// IDs span 10000 to 99998, as the int Random.Range excludes its maximum; a saved name
		// replaces the default.
		playerID = Random.Range(10000, 99999);
		playerName = "Player" + playerID.ToString();
		
		playerName = PlayerPrefs.GetString("Name", playerName);
		volume = PlayerPrefs.GetFloat("Volume", 1.0f);
		AudioListener.volume = volume;
		
		GameObject servReference = GameObject.FindGameObjectWithTag("Server");
		if (servReference != null) {
			Destroy(servReference);
		}
		
		GameObject postGameLobbyReference = GameObject.FindGameObjectWithTag("PostGameLobby");
		if (postGameLobbyReference != null) {
			Destroy(postGameLobbyReference);
		}
		
		// A saved VolumeControl value overrides the Volume value applied above.
		if (PlayerPrefs.HasKey("VolumeControl")) {
			AudioListener.volume = PlayerPrefs.GetFloat("VolumeControl");
		}
	}
	
	void Update() {
	}

	void OnGUI() {
		
		// Once the server scene has its Server object, this surviving menu stops drawing.
		if (GameObject.FindGameObjectWithTag("Server") != null) {
			return;
		}
		
		GUI.Label(new Rect(Screen.width/2 - 150, Screen.height/2 - 100 - 215, 300, 40), "Name", textStyle);
		
		// Names are capped at 15 characters, and every button that leaves the menu saves the
		// current name first.
		playerName = GUI.TextField(new Rect(Screen.width/2 - 100, Screen.height/2 - 90 - 190, 200, 25), playerName, 15);

		if (showOptions == false) {
			if (GUI.Button(new Rect(Screen.width/2 - 196 - 200, Screen.height/2 + 100 - 100 - 230, 393/1, 140/1), new GUIContent("Host Game", "Host"), buttonStyle)) {
				PlayerPrefs.SetString("Name", playerName);				

				audio.PlayOneShot(buttonPress);
				
				isHost = true;
				Application.LoadLevel("UDPServer");
			}

			if (GUI.Button(new Rect(Screen.width/2 - 196 + 200, Screen.height/2 + 100 - 100 - 230, 393/1, 140/1), new GUIContent("Join Game", "Join"), buttonStyle)) {
				PlayerPrefs.SetString("Name", playerName);
				
				audio.PlayOneShot(buttonPress);
				
				Application.LoadLevel("UDPServer");	
			}
			
			if (GUI.Button(new Rect(Screen.width/2 - 196 - 200, Screen.height/2 + 100 - 85 - 100, 393/1, 140/1), new GUIContent("Instructions", "Instructions"), buttonStyle)) {
				PlayerPrefs.SetString("Name", playerName);
				
				audio.PlayOneShot(buttonPress);
				
				Destroy(this.gameObject);
				Application.LoadLevel("Instructions");	
			}
			
			if (GUI.Button(new Rect(Screen.width/2 - 196 + 200, Screen.height/2 + 100 - 85 - 100, 393/1, 140/1), new GUIContent("Tutorial", "Tutorial"), buttonStyle)) {
				PlayerPrefs.SetString("Name", playerName);
				
				audio.PlayOneShot(buttonPress);
				
				Destroy(this.gameObject);
				Application.LoadLevel("Tutorial");	
			}
			
			if (GUI.Button(new Rect(Screen.width/2 - 196 - 200, Screen.height/2 + 100 - 85 - 100 + 145, 393/1, 140/1), new GUIContent("Options", "Options"), buttonStyle)) {
				PlayerPrefs.SetString("Name", playerName);
				
				audio.PlayOneShot(buttonPress);
				
				Destroy(this.gameObject);
				Application.LoadLevel("Options");	
			}
			
			if (GUI.Button(new Rect(Screen.width/2 - 196 + 200, Screen.height/2 + 100 - 85 - 100 + 145, 393/1, 140/1), new GUIContent("Credits", "Credits"), buttonStyle)) {
				PlayerPrefs.SetString("Name", playerName);
				
				audio.PlayOneShot(buttonPress);
				
				Destroy(this.gameObject);
				Application.LoadLevel("Credits");		
			}
			
			if (GUI.Button(new Rect(Screen.width/2 - 196, Screen.height/2 + 100 - 85 - 100 + 145 + 145, 393/1, 140/1), new GUIContent("Quit", "Quit"), buttonStyle)) {				
				Application.Quit();
			}
			
			// Each button has a distinct tooltip, so moving between buttons changes it and plays
			// one quiet rollover sound.
			if ( GUI.tooltip != previousTooltip && GUI.tooltip.Length > 0 ) {
				audio.PlayOneShot(buttonRollover, 0.1f);
				previousTooltip = GUI.tooltip;
			}
			
			
			
		}
		
		if (showOptions == true) {
			GUI.DrawTexture(new Rect(Screen.width/2 - 100, Screen.height/2 - 75, 200, 300), backgroundTexture);
			
			GUI.Label(new Rect(Screen.width/2 - 27, Screen.height/2 - 35, 100, 60), "Options");
			
			GUI.Label(new Rect(Screen.width/2 - 47, Screen.height/2 + 50, 100, 60), "Volume Control");
			
			volume = GUI.HorizontalSlider(new Rect(Screen.width/2 - 50, Screen.height/2 + 75, 100, 60), volume, 0.0f, 1.0f);
			
			if (GUI.Button(new Rect(Screen.width/2 - 50, Screen.height/2 + 150, 100, 25), "Close Window")) {
				showOptions = false;
				
				AudioListener.volume = volume;
				PlayerPrefs.SetFloat("Volume", volume);
			}
		}
	}
}
