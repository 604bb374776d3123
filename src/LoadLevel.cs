/*
 * Runs once: disables the lobby, connection GUI and level select on the Server-tagged object, sets
 * the network level prefix from StartGameData, then loads its level.
 */
using UnityEngine;

public class LoadLevel : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GameObject server = GameObject.FindWithTag("Server");
		StartGameData startGameData = server.GetComponent<StartGameData>();

		server.GetComponent<LobbyScript>().enabled = false;
		server.GetComponent<UDPConnectionGUI>().enabled = false;
		server.GetComponent<LevelSelect>().enabled = false;

		Network.SetLevelPrefix(startGameData.levelPrefix);
		Application.LoadLevel(startGameData.levelToLoad);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
