/*
 * Drives a bot's spell use on the peer that owns it. At start it fills the four spell slots from
 * potentialSpells according to the bot's classID. Every frame it advances the per-slot cooldown
 * and global-cooldown timers, may cast the slot-3 spell at a nearby enemy, and then walks a
 * priority chain that casts at most one of slots 1, 2 and 0. IsCastable combines the mana check
 * with OnCooldown, and CastSpell network-spawns the spell, stamps it with owner, team and class,
 * restarts its cooldown and deducts mana.
 */
using UnityEngine;

public class BotSpellGenerator: MonoBehaviour {
	public float GLOBAL_COOLDOWN;			// Recommended for class 1: about 0.5. Class 2: 1. Class 3: 0.1
	[System.NonSerialized]
	public float spellCooldownModifier;		// In order to increase/decrease all cooldowns by a percent, or to put spells on cooldown
  public GameObject[] spells = new GameObject[4];
  public GameObject[] potentialSpells;				// All spells available to this class
	[System.NonSerialized]
	public float[] currentCooldowns = new float[]{1000f, 1000f, 1000f, 1000f};
	[System.NonSerialized]
	public float[] currentGlobalCooldowns = new float[] {1000f, 1000f, 1000f, 1000f};
	
	private int spellRandom;
	private PowerSpellCharge charge;
	
	void Start() {
    spellCooldownModifier = 1.0f;

    int classType = this.gameObject.GetComponent<GameAIScript>().classID;
    // Assign random spells from the list of available spells
    if(classType == 0) {
      // Random.Range with ints excludes its upper bound, so each of these slots picks one of two
      // adjacent entries (here 0 or 1, 2 or 3, 4 or 5), while slot 3 is fixed. Class 0 uses
      // entries 0 to 6, class 1 uses 7 to 13 and any other class uses 14 to 20, so potentialSpells
      // needs at least 21 entries for that last case.
      spells[0] = potentialSpells[Random.Range(0, 2)];
      spells[1] = potentialSpells[Random.Range(2, 4)];
      spells[2] = potentialSpells[Random.Range(4, 6)];
      spells[3] = potentialSpells[6];
    }
    else if (classType == 1) {
      spells[0] = potentialSpells[Random.Range(7, 9)];
      spells[1] = potentialSpells[Random.Range(9, 11)];
      spells[2] = potentialSpells[Random.Range(11, 13)];
      spells[3] = potentialSpells[13];
    }
    else {
      spells[0] = potentialSpells[Random.Range(14, 16)];
      spells[1] = potentialSpells[Random.Range(16, 18)];
      spells[2] = potentialSpells[Random.Range(18, 20)];
      spells[3] = potentialSpells[20];
    }
	}
	
	void Update() {
    if(!networkView.isMine)
      return;
    
		// Yields 0 to 4; the FlameSprint branch only fires when this is 2, about one frame in
		// five.
		spellRandom = Random.Range(0, 5);     // For some variation in spell usage
		
		// Timers advance before the cast checks, so a spell whose cooldown ends this frame can be
		// cast in the same frame.
		UpdateCooldowns();
		CheckForSpellCasts();
	}
	
	private void CheckForSpellCasts() {
    if(!this.gameObject.GetComponent<MovementController>().canControl)
      return;

    GameObject target = null;
    GameAIScript me = this.gameObject.GetComponent<GameAIScript>();
    // Check for an enemy in firing range
    foreach (GameObject networkAvatar in GameObject.FindGameObjectsWithTag("NetworkAvatar")) {       
      GameAIScript aiData = networkAvatar.GetComponent<GameAIScript>();
      if(me.teamID != aiData.teamID &&
        Vector3.Distance(this.gameObject.transform.position, networkAvatar.transform.position) < 50) {
          target = networkAvatar;
        }
    }

    // Offensive spell
    if(target != null && IsCastable(3)) {
      GameObject current = CastSpell(3);
      Vector3 heading = Vector3.Normalize(target.transform.position - current.transform.position);
      current.GetComponent<_SpellManager>().movementVector = heading;
    }

    float timeSinceHit = me.timeSinceCombat;
    float healthPercent = me.currentHealth / me.maxHealth;
    float manaPercent = me.currentMana / me.maxMana;
    string defensiveSpellName = spells[1].GetComponent<_SpellManager>().spellName;
    string utilitySpellName = spells[2].GetComponent<_SpellManager>().spellName;
    // Cast a heal if low health and out of combat
    if(defensiveSpellName == "RehydrationDefense" && timeSinceHit > 2.0f && healthPercent < 0.5f && IsCastable(1)) {
      CastSpell(1);
    }
    // Don't cast stealth in combat
    else if(defensiveSpellName == "EtherealStateDefense" && timeSinceHit < 1.0f && IsCastable(1)) {
    }
    // Otherwise, cast non defense heals
    else if (timeSinceHit < 2.0f && healthPercent < 0.8f && IsCastable(1)) {
      CastSpell(1);
    }
    else if(utilitySpellName == "FlameSprintUtility" && manaPercent > 0.2f && spellRandom == 2 && IsCastable(2)) {
      CastSpell(2);
    }
    else if(manaPercent > 0.2f && timeSinceHit > 10.0f && IsCastable(2)) {
      CastSpell(2);
    }
    //cast offensive spell...
	else if(manaPercent > 0.8f && IsCastable (0) && target != null) {
      GameObject current = CastSpell(0);
      Vector3 heading = Vector3.Normalize(target.transform.position - current.transform.position);
      current.GetComponent<_SpellManager>().movementVector = heading;
	}
	}
	
	/* Places all cooldowns on global except for the
	 * cast spell index
	 */
	public void PlaceAllOnGlobalCD(int spellCast) {
		for(int i = 0; i < currentGlobalCooldowns.Length; i++) {
			if(i != spellCast) {
				currentGlobalCooldowns[i] = 0;
			}
		}
	}
	
	void UpdateCooldowns() {
		
		for(int i = 0; i < currentCooldowns.Length; i++) {
			currentCooldowns[i] += Time.deltaTime;
		}
		
		for(int i = 0; i < currentGlobalCooldowns.Length; i++) {
			currentGlobalCooldowns[i] += Time.deltaTime;
		}
	}
	
	bool ManaAvailable(int i) {
		float manaCost = spells[i].GetComponent<_SpellManager>().manaCost;
		float currentMana = gameObject.GetComponent<GameAIScript>().currentMana;
		return currentMana >= manaCost;
	}
	
	/// <summary>
	/// A slot is blocked while its scaled cooldown exceeds the time since it was cast, or while its
	/// global timer is under GLOBAL_COOLDOWN. For example, cooldown 4 with spellCooldownModifier
	/// 0.5 and 1.5 seconds since casting gives 2 &gt; 1.5, so the slot is still on cooldown.
	/// </summary>
	public bool OnCooldown(int i) {
		float cooldown = spells[i].GetComponent<_SpellManager>().cooldown;
		cooldown *= spellCooldownModifier;
		return cooldown > currentCooldowns[i] || currentGlobalCooldowns[i] < GLOBAL_COOLDOWN;
	}
	
	void ChargeMana(int i) {
		float manaCost = spells[i].GetComponent<_SpellManager>().manaCost;
		gameObject.GetComponent<GameAIScript>().currentMana -= manaCost;
	}
	
	/// <summary>
	/// Performs no mana or cooldown check of its own, so callers check IsCastable first; zeroing
	/// currentCooldowns[i] restarts this slot's cooldown.
	/// </summary>
	public GameObject CastSpell(int i) {
		//put spell on cooldown
    currentCooldowns[i] = 0.0f;
		
    Vector3 spawnPoint = this.gameObject.GetComponent<GameAIScript>().spellSpawn.transform.position;
    // The depth is forced to 0, so the spell spawns at z = 0 whatever the depth of the spawn
    // marker.
    spawnPoint.z = 0.0f;
		GameObject currentSpell = (GameObject)Network.Instantiate(spells[i], 
																																spawnPoint,
																															 	Quaternion.identity,
																															 	0);
		currentSpell.GetComponent<_SpellManager>().owner = gameObject;
		currentSpell.GetComponent<_SpellManager>().teamID = gameObject.GetComponent<GameAIScript>().teamID;
		currentSpell.GetComponent<_SpellManager>().classID = gameObject.GetComponent<GameAIScript>().classID;
		// Mana is deducted after spawning and without a floor, so it depends on the earlier
		// ManaAvailable check to stay non-negative.
		ChargeMana(i);
		
		return currentSpell;
	}
		
	public bool IsCastable(int i) {
		return ManaAvailable(i) && !OnCooldown(i);
	}
	
	
}
