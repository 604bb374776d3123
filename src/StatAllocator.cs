/*
 * Runs the stat screen shown while the local player is dead, and the respawn that follows.
 * PlayerDied starts the respawn countdown, marks the player dead for this screen and resets a
 * two-second delay. OnGUI draws "+"/"-" rows that move points between statPoints and skillStats,
 * plus a Respawn button. PerformLock applies the difference between skillStats and the last
 * applied properStats, then copies one into the other. Keeping both arrays lets "-" take back only
 * points that are not yet applied.
 */
using UnityEngine;

public class StatAllocator : MonoBehaviour {
	public GameObject player;
	public Texture backgroundTexture;
	
	public Rect location;
	
	public float borderPadding;
	public float itemPadding;
	public float headerSpace;
	
	public GUIStyle statStyle;
	public GUIStyle headerStyle;
	public GUIStyle nameStyle;
	public GUIStyle buttonStyle;
	public GUIStyle respawnStyle;
	
	public string tutorialMessage;
	
	public Texture statDescriptionTex;
	
	public Vector3 offset;
	
	/// <summary>
	/// The row loop draws NUMBER_OF_SKILLS-1 rows. With 9, index 8 (lifesteal) gets no row here,
	/// though PerformLock still applies it.
	/// </summary>
	public int NUMBER_OF_SKILLS = 9;
	
	/// <summary>
	/// skillStats holds the pending values and properStats the applied ones. PlayerDied treats 1 in
	/// every slot of properStats as "nothing spent yet".
	/// </summary>
	public int[] skillStats = new int[9];
	public int[] properStats = new int[9];
	public string[] skillDescriptions = new string[9];
	public string[] skillMainDescriptions = new string[9];
	
	public bool playerAlive = true;
	public float  respawnTime = 10;
	
	public float HEALTH_INCREASE;
	public float MANA_INCREASE;
	public float MANA_REGENERATION_INCREASE;
	public float MOVEMENT_SPEED_INCREASE;
	public float JUMP_HEIGHT_INCREASE;
	public float LIFESTEAL_INCREASE;
	
	public float delayTimer;
	
	// Use this for initialization
	void Start () {
		location = new Rect(Screen.width/2-180+offset.x,Screen.height/2-315+20+offset.y,360,550);
	}
	
	// Update is called once per frame
	void Update () {
		if (player == null)
		{
			player = GLOBALS.player;
		}
		else
		{
			// The countdown runs every frame once the player is found, whether alive or dead.
			// PlayerDied resets it before the screen appears.
			player.GetComponent<GameAIScript>().currentRespawnTime-=Time.deltaTime;
		}
		
		// OnGUI draws nothing until this reaches 2 seconds after a death.
		delayTimer += Time.deltaTime;
	}
	
	public void PlayerDied()
	{
		// The extra 2 seconds cover the two-second delay before the screen draws, so about
		// respawnTime is left when it appears.
		player.GetComponent<GameAIScript>().currentRespawnTime = player.GetComponent<GameAIScript>().respawnTime + 2;
		playerAlive = false;
		delayTimer = 0;
		
		bool pointsLocked = false;
		
		// pointsLocked becomes true if any applied stat is not 1. The tutorial therefore shows only
		// while every applied stat is still 1, that is before any point has been locked in.
		for (int i = 0; i < properStats.Length; i++)
		{
			if (properStats[i] !=1)
			{
				pointsLocked = true;
			}
		}
		
		if (!pointsLocked)
		{
			GameObject.FindGameObjectWithTag("TutorialMessager").GetComponent<Typewriter>().DisplayMessage(tutorialMessage);
		}
	}
	
	void OnGUI()
	{
		bool displayedMessage = false;
		
		// The rect is rebuilt on every call so it follows screen size changes. It uses the same
		// formula as Start.
		location = new Rect(Screen.width/2-180+offset.x,Screen.height/2-315+20+offset.y,360,550);
		if (!playerAlive)
		{
		if (delayTimer < 2)
			return;
		
		GameAIScript gameAiScript = player.GetComponent<GameAIScript>();
		
		// Names and descriptions for slots 0 to 3 are read from the equipped spells. Slots 4 to 8
		// keep their inspector values.
		skillDescriptions[0] = player.GetComponent<SpellGenerator>().spells[0].GetComponent<_SpellManager>().spellName;
		skillDescriptions[1] = player.GetComponent<SpellGenerator>().spells[1].GetComponent<_SpellManager>().spellName;
		skillDescriptions[2] = player.GetComponent<SpellGenerator>().spells[2].GetComponent<_SpellManager>().spellName;
		skillDescriptions[3] = player.GetComponent<SpellGenerator>().spells[3].GetComponent<_SpellManager>().spellName;
		
		
		skillMainDescriptions[0] = player.GetComponent<SpellGenerator>().spells[0].GetComponent<_SpellManager>().spellDescription;
		skillMainDescriptions[1] = player.GetComponent<SpellGenerator>().spells[1].GetComponent<_SpellManager>().spellDescription;
		skillMainDescriptions[2] = player.GetComponent<SpellGenerator>().spells[2].GetComponent<_SpellManager>().spellDescription;
		skillMainDescriptions[3] = player.GetComponent<SpellGenerator>().spells[3].GetComponent<_SpellManager>().spellDescription;
		
		GUI.DrawTexture(location, backgroundTexture, ScaleMode.StretchToFill, true);
		
		GUI.Label(new Rect(location.xMin + location.width/2-95, location.yMin + 420-26, location.width, location.height), 
			"Points Available: "+gameAiScript.statPoints, statStyle);
		
		for (int i = 0; i < NUMBER_OF_SKILLS-1; i++)
		{
			GUI.Label(new Rect(location.xMin + borderPadding, location.yMin + borderPadding+i*itemPadding+5+headerSpace, location.width, location.height), 
				skillDescriptions[i], nameStyle);
			
			// "+" is disabled when no points are left, or when the value already exceeds
			// playerLevel. For example, at level 3 a value of 3 can still rise to 4, and then "+"
			// disables.
			if (gameAiScript.statPoints == 0)
				GUI.enabled = false;
			
			if (skillStats[i] > gameAiScript.playerLevel)
				GUI.enabled = false;
			
			GUIContent panHelp = new GUIContent("+", skillMainDescriptions[i]);
	
			
			if (GUI.Button (new Rect (location.xMax - borderPadding-60, location.yMin + borderPadding+i*itemPadding+headerSpace, 30, 30), panHelp, buttonStyle)) {
				gameAiScript.statPoints -= 1;
				skillStats[i] += 1;
			}
			
			GUI.enabled = true;
			// "-" is disabled at 1 and at the applied value. For example, with properStats 2 and
			// skillStats 4, two presses are allowed. Each press returns a point to statPoints.
			if (skillStats[i] == 1 || skillStats[i] == properStats[i])
				GUI.enabled = false;
			
			if (GUI.Button (new Rect (location.xMax - borderPadding-100, location.yMin + borderPadding+i*itemPadding+headerSpace, 30, 30), "-", buttonStyle)) {
				gameAiScript.statPoints += 1;
				skillStats[i] -= 1;
			}
			
			GUI.enabled = true;
			
			GUI.Label(new Rect(location.xMax - borderPadding-15, location.yMin + borderPadding+i*itemPadding+5+headerSpace, 30, 30), 
				skillStats[i].ToString(), nameStyle);
			
			// The description drawn is the current row's own text. displayedMessage limits it to
			// one row per call.
			if (GUI.tooltip.Length > 0 && !displayedMessage)
			{
				displayedMessage = true;
				GUI.DrawTexture(new Rect(location.xMax - borderPadding + 30, 
								location.yMin + borderPadding+i*itemPadding+2+headerSpace-16+5+10, 350, 30),
								statDescriptionTex);
				
				GUI.Label(new Rect(location.xMax - borderPadding + 33, 
								location.yMin + borderPadding+i*itemPadding+5+headerSpace, 500, 30), 
								skillMainDescriptions[i]);
			}
		}
			
		

		// While the countdown is non-negative, the label shows whole seconds and the Respawn
		// button is disabled. For example, 3.7 shows "Respawn in 3...". GUI.enabled is restored
		// after the button.
		if (player.GetComponent<GameAIScript>().currentRespawnTime >= 0)
		{
			GUI.Label(new Rect(location.xMin + location.width/2-46, location.yMax-119, 120, 30), 
				"Respawn in "+((int)player.GetComponent<GameAIScript>().currentRespawnTime).ToString()+"...", nameStyle);
			
			GUI.enabled = false;
		}
		
		if (GUI.Button (new Rect (location.xMin + location.width/2 - 100, location.yMax-60-38, 200, 50), "Respawn", respawnStyle)) {
			// PerformLock also sets playerAlive, which stops this screen from drawing on later
			// calls.
			PerformLock();
			GLOBALS.player.GetComponent<MovementController>().Respawn();
			player.GetComponent<GameAIScript>().isDead = false;
			player.GetComponent<GameAIScript>().ClearBuffs();
		}
		GUI.enabled = true;
		}
	}
	
	/// <summary>
	/// Applies only the per-index change since the last lock. For example, properStats[4] 1 and
	/// skillStats[4] 3 add 2 times HEALTH_INCREASE to maxHealth. Indices 0 to 3 change spell ranks
	/// instead.
	/// </summary>
	private void PerformLock()
	{
		GameAIScript gameAiScript = player.GetComponent<GameAIScript>();
		
		if (properStats[0] != skillStats[0])
		{
			GameObject sp0 = player.GetComponent<SpellGenerator>().spells[0];
			sp0.GetComponent<_SpellManager>().spellRank += skillStats[0]-properStats[0];
		}
		
		if (properStats[1] != skillStats[1])
		{
			GameObject sp1 = player.GetComponent<SpellGenerator>().spells[1];
			sp1.GetComponent<_SpellManager>().spellRank += skillStats[1]-properStats[1];
		}
		
		if (properStats[2] != skillStats[2])
		{
			GameObject sp2 = player.GetComponent<SpellGenerator>().spells[2];
			sp2.GetComponent<_SpellManager>().spellRank += skillStats[2]-properStats[2];
		}
		
		if (properStats[3] != skillStats[3])
		{
			GameObject sp3 = player.GetComponent<SpellGenerator>().spells[3];
			sp3.GetComponent<_SpellManager>().spellRank += skillStats[3]-properStats[3];
		}
		if (properStats[4] != skillStats[4])
		{
			gameAiScript.maxHealth += HEALTH_INCREASE*(skillStats[4]-properStats[4]);
			
			Debug.Log(gameAiScript.maxHealth);
			
			// Health is refilled only when the health stat changed. Mana below follows the same
			// rule.
			gameAiScript.currentHealth = gameAiScript.maxHealth;
			
		}
		if (properStats[5] != skillStats[5])
		{
			gameAiScript.maxMana += MANA_INCREASE*(skillStats[5]-properStats[5]);
			
			gameAiScript.currentMana = gameAiScript.maxMana;
		}
		if (properStats[6] != skillStats[6])
		{
			gameAiScript.MANA_REGENERATION += MANA_REGENERATION_INCREASE*(skillStats[6]-properStats[6]);
		}
		if (properStats[7] != skillStats[7])
		{
			MovementController movementScript = player.GetComponent<MovementController>();
			
			// One stat raises move speed and maximum x velocity by the same step, and also raises
			// jump height.
			movementScript.initialMoveSpeed += MOVEMENT_SPEED_INCREASE*(skillStats[7]-properStats[7]);
			
			movementScript.initialMaxVelocity.x += MOVEMENT_SPEED_INCREASE*(skillStats[7]-properStats[7]);
			movementScript.jumpHeight+=JUMP_HEIGHT_INCREASE*(skillStats[7]-properStats[7]);
		}
		if (properStats[8] != skillStats[8])
		{
			player.GetComponent<GameAIScript>().lifesteal+=LIFESTEAL_INCREASE*(skillStats[8]-properStats[8]);
		}
		
		// After this copy, the next lock applies only later changes, and "-" cannot go below these
		// values.
		for (int i = 0; i < properStats.Length; i++)
		{
			properStats[i] = skillStats[i];
		}
		
		playerAlive = true;
	}
}
