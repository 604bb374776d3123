using UnityEngine;

/// <summary>
/// The player's caster. Instantiate fills spells 0-2 with the lobby's choices and Start adds the auto
/// attack of the avatar's class; then it casts them from the local player's input by cooldown and
/// mana. Only the network owner reads input.
/// </summary>
public class SpellGenerator: MonoBehaviour {
	public float GLOBAL_COOLDOWN;
	[System.NonSerialized]
	public float spellCooldownModifier;		// In order to increase/decrease all cooldowns by a percent, or to put spells on cooldown
	public GameObject[] spells = new GameObject[4];
	public GameObject[] autoAttacks;		// One for each class: Fire, Water, Nature
	[System.NonSerialized]
	public float[] currentCooldowns = new float[]{1000f, 1000f, 1000f, 1000f};
	[System.NonSerialized]
	public float[] currentGlobalCooldowns = new float[] {1000f, 1000f, 1000f, 1000f};
	
	private PowerSpellCharge charge;
	
	void Start() {
		spellCooldownModifier = 1.0f;
		
		// The fourth slot is always the auto attack of the class, as for the bots.
		int classType = this.gameObject.GetComponent<GameAIScript>().classID;
		if(classType == 0)
			spells[3] = autoAttacks[0];
		else if(classType == 1)
			spells[3] = autoAttacks[1];
		else
			spells[3] = autoAttacks[2];
	}
	
	void Update() {
		if(!networkView.isMine)
			return;
		
		UpdateCooldowns();
		CheckForSpellCasts();
	}
	
	/* Slot 0 is the power attack: PowerSpellCharge starts the charge and casts it at its
	 * autoReleaseTime, releasing the button casts it sooner. Slot 3 fires while its button is held.
	 */
	private void CheckForSpellCasts() {
		if(!this.gameObject.GetComponent<MovementController>().canControl)
			return;
		
		if(charge == null)
			charge = GameObject.FindGameObjectWithTag("SpellCharger").GetComponent<PowerSpellCharge>();
		
		// Releasing ends the charge; the check skips a charge that released itself this frame.
		if(Input.GetButtonUp("Power Attack") && charge.isCharging) {
			charge.isCharging = false;
			if(IsCastable(0))
				CastSpell(0);
		}
		if(Input.GetButtonDown("Defensive Spell") && IsCastable(1))
			CastSpell(1);
		if(Input.GetButtonDown("Utility Spell") && IsCastable(2))
			CastSpell(2);
		if(Input.GetButton("Auto Attack") && IsCastable(3))
			CastSpell(3);
	}
	
	/* Places all cooldowns on global except for the
	 * cast spell index
	 */
	void PlaceAllOnGlobalCD(int spellCast) {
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
	
	bool OnCooldown(int i) {
		float cooldown = spells[i].GetComponent<_SpellManager>().cooldown;
		cooldown *= spellCooldownModifier;
		return cooldown > currentCooldowns[i] || currentGlobalCooldowns[i] < GLOBAL_COOLDOWN;
	}
	
	void ChargeMana(int i) {
		float manaCost = spells[i].GetComponent<_SpellManager>().manaCost;
		gameObject.GetComponent<GameAIScript>().currentMana -= manaCost;
	}
	
	/// <summary>
	/// Puts the slot on its cooldown and the others on the global cooldown, spawns the spell at the
	/// spell spawn on the z = 0 plane and charges its mana. Nothing checks castability here.
	/// </summary>
	public GameObject CastSpell(int i) {
		currentCooldowns[i] = 0.0f;
		PlaceAllOnGlobalCD(i);
		
		Vector3 spawnPoint = this.gameObject.GetComponent<GameAIScript>().spellSpawn.transform.position;
		spawnPoint.z = 0.0f;
		GameObject currentSpell = (GameObject)Network.Instantiate(spells[i], spawnPoint, Quaternion.identity, 0);
		currentSpell.GetComponent<_SpellManager>().owner = gameObject;
		currentSpell.GetComponent<_SpellManager>().teamID = gameObject.GetComponent<GameAIScript>().teamID;
		currentSpell.GetComponent<_SpellManager>().classID = gameObject.GetComponent<GameAIScript>().classID;
		ChargeMana(i);
		
		return currentSpell;
	}
	
	public bool IsCastable(int i) {
		return ManaAvailable(i) && !OnCooldown(i);
	}
}
