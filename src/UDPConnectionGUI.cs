/*
 * Lobby connection screen built on Unity's legacy Network API. Start copies isHost from the
 * MainMenu-tagged object into StartGameData, and OnGUI reads it on every pass: the host gets a
 * port field and Start Server, a client also gets a host address and Connect. OnServerInitialized
 * enables LevelSelect and then takes the same path as OnConnectedToServer, which enables
 * LobbyScript and sets connected. Once connected, only the Main Menu button is drawn. A failed
 * connect shows its error under the buttons.
 */
using UnityEngine;

public class UDPConnectionGUI : MonoBehaviour {
	
	public bool connected = false;
	
	public string remoteIP = "127.0.0.1";
	public int port = 25000;
	
	string message = string.Empty;
	
	void Start() {
		GetComponent<StartGameData>().isHost = GameObject.FindWithTag("MainMenu").GetComponent<MainMenu>().isHost;
	}
	
	void OnGUI() {
		//The lobby clears connected when the host stops answering
		if (GUI.Button(new Rect(10, 10, 150, 40), "Main Menu") || (!connected && Network.isClient)) {
			PerformDisconnectActions();
		}
		
		if (connected) {
			return;
		}
		
		bool isHost = GetComponent<StartGameData>().isHost;
		
		if (!isHost) {
			GUI.Label(new Rect(Screen.width/2 - 100, Screen.height/2 - 110, 200, 25), "Host Address");
			remoteIP = GUI.TextField(new Rect(Screen.width/2 - 100, Screen.height/2 - 85, 200, 25), remoteIP, 40);
		}
		
		GUI.Label(new Rect(Screen.width/2 - 100, Screen.height/2 - 55, 200, 25), "Port");
		// If the typed text is not a number, TryParse sets port to 0, so an empty field shows 0 on
		// the next pass. The field is capped at 5 characters.
		int.TryParse(GUI.TextField(new Rect(Screen.width/2 - 100, Screen.height/2 - 30, 200, 25), port.ToString(), 5), out port);
		
		if (isHost && GUI.Button(new Rect(Screen.width/2 - 100, Screen.height/2 + 10, 200, 40), "Start Server")) {
			Network.InitializeServer(32, port, false);
		}
		
		if (!isHost && GUI.Button(new Rect(Screen.width/2 - 100, Screen.height/2 + 10, 200, 40), "Connect")) {
			Network.Connect(remoteIP, port);
		}
		
		GUI.Label(new Rect(Screen.width/2 - 100, Screen.height/2 + 60, 400, 25), message);
	}
	
	void OnServerInitialized() {
		GetComponent<LevelSelect>().enabled = true;
		OnConnectedToServer();
	}
	
	void OnConnectedToServer() {
		GetComponent<LobbyScript>().enabled = connected = true;
	}
	
	void OnFailedToConnect(NetworkConnectionError error) {
		message = "Could not connect: " + error;
	}
	
	public void PerformDisconnectActions() {
		Network.Disconnect();
		Destroy(GameObject.FindWithTag("MainMenu"));
		Application.LoadLevel("MainMenu");
	}
}
