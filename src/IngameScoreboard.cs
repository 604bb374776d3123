/*
 * While Tab is held, draws a 600 by 450 panel centred on screen, one row per NetworkAvatar. Each
 * row shows class icon, name, level, stat points and kills/deaths/assists from GameAIScript. Team
 * 1 fills the upper block and every other team a block 190 pixels lower, each row 40 pixels below
 * the last. Dead players get an overlay and their respawn seconds.
 */
using UnityEngine;

public class IngameScoreboard : MonoBehaviour {
	public Texture backgroundTexture;
	public Texture[] classTextures;
	public Texture deadTexture;
	public Vector3 offset;
	public GUIStyle style;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI() {
		// Per-team row counters. Each drawn row increments its team's counter, which sets the next
		// row's y.
		int red = 0;
		int blue = 0;
		
		// Returning before any drawing means the panel exists only on frames where Tab is down.
		if (!Input.GetKey (KeyCode.Tab)) return;
		GUI.DrawTexture(new Rect(Screen.width/2 - 300, Screen.height/2-250, 600, 450), backgroundTexture);
		
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("NetworkAvatar")) {
			GameAIScript stats = go.GetComponent<GameAIScript>();
			
			// A classID of -1 (no element chosen) has no class texture, and no icon is drawn.
			Texture classTex = stats.classID >= 0 ? classTextures[stats.classID] : null;
			string name = stats.playerName;
			int level = stats.playerLevel;
			int kills = stats.kills;
			int assists = stats.assists;
			int deaths = stats.deaths;
			int statpoints = stats.statPoints;
			
			string kda = kills.ToString() +" / " + deaths.ToString() + " / "+ assists.ToString();
			
			// The cast truncates toward zero, so 3.9 seconds shows 3.
			int timeToRespawn = (int)stats.currentRespawnTime;
			GUI.depth = 0;
			
			if (stats.teamID == 1) {
				if (classTex != null) GUI.DrawTexture(new Rect(Screen.width/2-300+offset.x, Screen.height/2-200+offset.y+(40*red), 30, 30), classTex);
				GUI.Label(new Rect(Screen.width/2-300+offset.x+50, Screen.height/2-200+offset.y+(40*red), 150, 30), name, style);
				GUI.Label(new Rect(Screen.width/2-300+offset.x+220, Screen.height/2-200+offset.y+(40*red), 30, 30), level.ToString(), style);
				GUI.Label(new Rect(Screen.width/2-300+offset.x+325, Screen.height/2-200+offset.y+(40*red), 30, 30), statpoints.ToString(), style);
				GUI.Label(new Rect(Screen.width/2-300+offset.x+430, Screen.height/2-200+offset.y+(40*red), 80, 30), kda, style);
				if (stats.isDead) {
					if (timeToRespawn >= 0) {
						// The respawn time sits at a fixed x of 25 inside the panel, without
						// offset.x, so it sits to the left of the name column.
						GUI.Label(new Rect(Screen.width/2-300+25, Screen.height/2-200+offset.y+(40*red), 150, 30), timeToRespawn.ToString(), style);
					}
					// The overlay covers 584 of the panel's 600 pixels and starts 5 pixels above
					// the row.
					GUI.DrawTexture(new Rect(Screen.width/2-300+6, Screen.height/2-200+offset.y+(40*red)-5, 584, 40), deadTexture);
				}
				red++;
			} else {
				// Uses the same columns as team 1, 190 lower. With offset.y 0, the second row here
				// sits at Screen.height/2 - 200 + 40 + 190.
				if (classTex != null) GUI.DrawTexture(new Rect(Screen.width/2-300+offset.x, Screen.height/2-200+(offset.y+40*blue) + 190, 30, 30), classTex);
				GUI.Label(new Rect(Screen.width/2-300+offset.x+50, Screen.height/2-200+(offset.y+40*blue) + 190, 150, 30), name, style);
				GUI.Label(new Rect(Screen.width/2-300+offset.x+220, Screen.height/2-200+(offset.y+40*blue) + 190, 30, 30), level.ToString(), style);
				GUI.Label(new Rect(Screen.width/2-300+offset.x+325, Screen.height/2-200+(offset.y+40*blue) + 190, 30, 30), statpoints.ToString(), style);
				GUI.Label(new Rect(Screen.width/2-300+offset.x+430, Screen.height/2-200+(offset.y+40*blue) + 190, 80, 30), kda, style);
				if (stats.isDead) {
					if (timeToRespawn >= 0) {
						GUI.Label(new Rect(Screen.width/2-300+25, Screen.height/2-200+(offset.y+40*blue) + 190, 150, 30), timeToRespawn.ToString(), style);
					}
					GUI.DrawTexture(new Rect(Screen.width/2-300+6, Screen.height/2-200+offset.y+(40*blue)-5 + 190, 584, 40), deadTexture);
				}
				blue++;
			}
		}	
	}
	
	/// <summary>
	/// Class IDs 0, 1 and 2 map to names. Any other value, including -1, gives No Class.
	/// </summary>
	public string GetClassName(int i) {
		if (i == 0) return "Fire";
		if (i == 1) return "Water";
		if (i == 2) return "Nature";
		return "No Class";
	}
	
	public Texture GetClassTexture(int i) {
		if (i == 0) return null;
		if (i == 1) return null;
		if (i == 2) return null;
		return null;
	}
	
	
}
