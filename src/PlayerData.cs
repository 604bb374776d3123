using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-player level, experience, health and mana, with regeneration and respawn.
/// </summary>
public class PlayerData : MonoBehaviour{
	
	//Metadata for the player
	public int playerID;
	public int teamID;
	public string playerName;
	public float playerExperience;
	public Vector3 position;
	
	//Components
	public GameObject completeModel;
	public GameObject healthBar;
	public GameObject manaBar;
	public GameObject levelTexture;
	public GameObject levelText;
	public GameObject levelUpEffect;
	public GameObject deathEffect;
	
	//Leveling and character attibutes
	public float BASE_HEALTH = 5;
	public float BASE_MANA = 100;
	public float BASE_EXPERIENCE = 5;
	private float HEALTH_PER_LEVEL_ADDITIVE = 4;
	private float HEALTH_PER_LEVEL_MULTIPLICITIVE = 1.1f;
	private float MANA_PER_LEVEL_ADDITIVE = 4;
	private float MANA_PER_LEVEL_MULTIPLICITIVE = 4;
	private float MANA_REGENERATION = 4;
	private float MANA_REGEN_PER_LEVEL_ADDITIVE = 0.3f;
    private int BASE_LEVEL = 1;
	private float EXTRA_EXPERIENCE_PER_LEVEL_ADDITIVE = 50;
	private float EXTRA_EXPERIENCE_PER_LEVEL_MULTIPLICITIVE = 1.2f;
	private int MAX_LEVEL = 20;
	public float maxHealth = 15;
	public float maxMana =100;
	public float currentHealth = 100;
	public float currentMana = 100;
	public int playerLevel = 1;
	public float playerRequiredExperience = 100f;
	public bool alive = true;
	private int deaths;
	
	//For buffs
	public List<DoTLogic> activeDots = new List<DoTLogic>();
	public List<MovementBuff> activeMovementBuffs = new List<MovementBuff>();
	public List<CooldownBuff> activeCooldownBuffs = new List<CooldownBuff>();
	public List<DamageTakenBuff> activeDamageTakenBuffs = new List<DamageTakenBuff>();
	public List<DamageBuff> activeDamageBuffs = new List<DamageBuff>();
	public List<Buff> activeBuffs = new List<Buff>();
	public Transform currentTarget;
	public bool mainCharacterForPlayer;

	void Start(){
		currentMana = BASE_MANA;
		currentHealth = BASE_HEALTH;
		maxHealth = BASE_HEALTH;
		playerLevel = BASE_LEVEL;
		playerExperience = BASE_EXPERIENCE;
	}
	
	/// <summary>
	/// Levelling runs before the death check, so a level-up in the same frame raises the max that
	/// death refills to.
	/// </summary>
	void Update(){
		ManageExperience();
		CheckForDeath();
		RegenerateHealth();
		RegenerateMana();
	}
	
	/// <summary>
	/// Stepping i back after a removal keeps the next buff from being skipped. A buff expires once
	/// currentTimer passes buffDuration.
	/// </summary>
	void ManageBuffs(){
		for(var i = 0; i < activeBuffs.Count; i++){
			activeBuffs[i].UpdateBuff();
			if(activeBuffs[i].currentTimer > activeBuffs[i].buffDuration){
				activeBuffs.Remove(activeBuffs[i]);
				i--;
			}
		}
	}
	
	//Manages the player's regeneration in mana
	void RegenerateMana(){
		if(currentMana < maxMana){
			// The rate per second is 4 + level × 0.3: 4.3 at level 1 and 10 at level 20. The clamp
			// below catches the overshoot of the last step.
			currentMana += (MANA_REGENERATION + (playerLevel * MANA_REGEN_PER_LEVEL_ADDITIVE)) * Time.deltaTime;
		}
		if(currentMana > maxMana){
			currentMana = maxMana;
		}
	}
	
	void RegenerateHealth(){
	
	}
	
	/// <summary>
	/// Death doesn't remove the player. Health and mana refill to max, deaths is counted, and
	/// MovementController.Respawn must exist on this object.
	/// </summary>
	void CheckForDeath(){
		if(currentHealth <= 0){
			Instantiate(deathEffect, gameObject.transform.position, Quaternion.identity);
			
			currentHealth = maxHealth;
			currentMana = maxMana;
			deaths++;
			gameObject.GetComponent<MovementController>().Respawn();
		}
	}
	
	//Manage player experience. When you reach a certain amount of points, you level, gaining attributes.
	void ManageExperience(){
		//Maximum level is 20, the player should not be able to level past it.
		if(playerExperience >= playerRequiredExperience && playerLevel < MAX_LEVEL){
			playerLevel++;
			// levelText must have a GUIText.
			levelText.guiText.text = playerLevel.ToString();
			playerExperience -= playerRequiredExperience;
			// Required experience is (old + 50) × 1.2: 100, then 180, then 276.
			playerRequiredExperience += EXTRA_EXPERIENCE_PER_LEVEL_ADDITIVE;
			playerRequiredExperience *= EXTRA_EXPERIENCE_PER_LEVEL_MULTIPLICITIVE;

			//Adjust Health
			float preModifyMaxHealth = maxHealth;
			maxHealth += HEALTH_PER_LEVEL_ADDITIVE;
			// From the Start value of 5 this gives (5 + 4) × 1.1 = 9.9.
			maxHealth *= HEALTH_PER_LEVEL_MULTIPLICITIVE;
			//Also update current health by the equivalent percentage it gained
			currentHealth += ((maxHealth - preModifyMaxHealth) * (currentHealth / preModifyMaxHealth));
			
			//Adjust Mana
			float preModifyMaxMana = maxMana;
			maxMana += MANA_PER_LEVEL_ADDITIVE;
			// The multiplier is 4, so 100 mana becomes (100 + 4) × 4 = 416.
			maxMana *= MANA_PER_LEVEL_MULTIPLICITIVE;
			//Also update current mana by the equivalent percentage it gained
			currentMana += ((maxMana - preModifyMaxMana) * (currentMana / preModifyMaxMana));
			
			//And begin the particle effect
			Instantiate(levelUpEffect, gameObject.transform.position, Quaternion.identity);
		}
	}
}
