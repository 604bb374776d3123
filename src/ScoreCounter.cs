using UnityEngine;

/// <summary>
/// A team's score: the kills of every avatar on teamID, counted each frame and shown on its GUIText.
/// </summary>
public class ScoreCounter : MonoBehaviour {
	public int teamID;
	public int score;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// A player who leaves takes his kills with him; GameManager banks that drop.
		score = 0;
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("NetworkAvatar")) {
			GameAIScript stats = go.GetComponent<GameAIScript>();
			if (stats.teamID == teamID) {
				score += stats.kills;
			}
		}
		guiText.text = score.ToString();
	}
}
