/*
 * Runs one player or bot avatar in a networked Unity match: health, mana, experience and levels,
 * timed buffs, damage intake, death, respawn and kill credit. Each frame Update advances the
 * timers, levels the player up, checks for death, regenerates mana, refreshes visuals and then
 * ManageBuffs, which ticks every buff list and turns them into products fed to MovementController
 * and SpellGenerator. Damage comes in through the HitPlayer RPC or through DamagePlayer for damage
 * over time; both scale by damage-taken buffs and drain shields in list order. The RPC handlers
 * that change state act only on the machine whose networkView owns the avatar. InformOfDeath runs
 * on every machine and hands out kills, assists and experience.
 */
using UnityEngine;
using System.Collections.Generic; // for Lists!
/// <summary>
/// Health, mana and buff state is kept in this component's public fields and in the buff lists,
/// which other scripts reach through GetComponent.
/// </summary>
public class GameAIScript : MonoBehaviour 
{	
	public int playerID; // unique id for every player in the game
	public int teamID; // one of 2 potential teams for every player
	public string playerName;
	public int classID; // class id up to 3 in both game modes, in . 4 in FFA
	public float playerExperience; // stored experience for player
	public Vector3 position; // position in the game, less important but still used in manager
	public GameObject completeModel;
	public GameObject healthBar; // reference to the healthbar of the player
	public GameObject manaBar; // reference to the mana bar of the player
	public GameObject levelTexture; // reference for level texture object
	public GameObject levelText; // reference for level text
	public GameObject nameText; // reference to name text
	public GameObject levelUpEffect; // references leveling up effect
	public GameObject deathEffect;
	public bool mainCharacterForPlayer; // essentiall say if im the main player on this computer
	/// <summary>
	/// Overwritten in Start with BASE_HEALTH, so this default lasts only until the first frame.
	/// </summary>
	public float maxHealth = 15; // max health of player
	public float maxMana = 100; // max mana of player
	public float currentHealth = 100; // current health of player
	public float currentMana = 100; // current mana of player
	public int playerLevel = 1; // current level of player
	public float playerRequiredExperience = 100; // required experience for level up
	public float BASE_EXPERIENCE = 5; // the experience given to every player upon joining
	public bool alive = true;
	public Transform currentTarget; // current target being held by player
	public GameObject fireEffect; // holds fire effect
	public GameObject natureEffect; // holds nature effect
	public GameObject waterEffect; // holds water effect
	public GameObject graphic; // graphic of the player, parent object (to show stylized graphics for different classes)
	public GameObject minimapGlow;
	public float BASE_MANA = 100; // base mana
	private float MANA_PER_LEVEL_MULTIPLICITIVE = 1;// mana per level, multiplied
	/// <summary>
	/// Never assigned here, so it stays 0 and level-ups add no flat mana.
	/// </summary>
	private float MANA_PER_LEVEL_ADDITIVE;// mana per level, added
	public float BASE_HEALTH = 5; // base health
	private float HEALTH_PER_LEVEL_MULTIPLICITIVE = 1;// health per level, multiplied
	/// <summary>
	/// Never assigned here, so it stays 0; with the multiplier at 1, level-ups leave maxHealth
	/// unchanged.
	/// </summary>
	private float HEALTH_PER_LEVEL_ADDITIVE; // health per level, added
	private int BASE_LEVEL = 1; // base player level
	private float EXTRA_EXPERIENCE_PER_LEVEL_ADDITIVE = 50; // additive change in experience given per kill when getting to a higher level
	/// <summary>
	/// Applied after the additive step: a requirement of 100 becomes (100 + 50) * 1.2 = 180, then
	/// (180 + 50) * 1.2 = 276.
	/// </summary>
	private float EXTRA_EXPERIENCE_PER_LEVEL_MULTIPLICITIVE = 1.2f; // multiplier effect per level
	private int MAX_LEVEL = 20;
	public GameObject effects;
	
	
	public float MANA_REGENERATION = 8; // mana regeneration per second
	public float MANA_REGEN_PER_LEVEL_ADDITIVE = 0.3f; // how much more mana regeneration is given per level
	
	// a list of all the dots applied to this player
	public List<DoTLogic> activeDots = new List<DoTLogic>();
	public List<MovementBuff> activeMovementBuffs = new List<MovementBuff>();
	public List<CooldownBuff> activeCooldownBuffs = new List<CooldownBuff>();
	public List<DamageTakenBuff> activeDamageTakenBuffs = new List<DamageTakenBuff>();
	public List<DamageBuff> activeDamageBuffs = new List<DamageBuff>();
	public List<DamageShieldBuff> activeShieldBuffs = new List<DamageShieldBuff>();
	public List<Buff> activeBuffs = new List<Buff>();
	public List<DamageText> damageText = new List<DamageText>();
	public List<DamageText> buffText = new List<DamageText>();
	public GameObject cooldownBuffEffect;
	public GameObject damageReductionBuffEffect;
	public GameObject MovementBuffEffect;
	public GameObject gameMasterEffect;
	
	public int deaths = 0;
	public int assists = 0;
	public int kills = 0;
	public int statPoints = 0;
	public bool isDead = false;
	
	/// <summary>
	/// -1 means no attacker is recorded; HitPlayer sets it and CheckForDeath clears it after
	/// reporting the death.
	/// </summary>
	public int killerID = -1;
	
	
	[System.NonSerialized]
	public float assistTagged = 0;
	[System.NonSerialized]
	public float multikillBufferTimer = -1;
	
	[System.NonSerialized]
	public int currentMultikill;
	
	public float respawnTime;
	
	[System.NonSerialized]
	public float currentRespawnTime = 0;
	
	public AudioClip doubleKill;
	public AudioClip tripleKill;
	
	public float lifesteal = 0;
	
	
	// Use this for initialization
	void Start () 
	{
		// Class 1 gets 20% more base health, e.g. 5 becomes 6, before it is copied into current
		// and max health below.
		if(classID == 1) BASE_HEALTH *= 1.2f;
		// Only currentMana is set from BASE_MANA; maxMana keeps its own value.
		currentMana = BASE_MANA;
		currentHealth = BASE_HEALTH;
		maxHealth = BASE_HEALTH;
		playerLevel = BASE_LEVEL;
		playerExperience = BASE_EXPERIENCE;
		// Bots, and class 0 humans, move and jump 15% faster; the change goes into the initial
		// values that ManageBuffs scales every frame.
		if(isBot)
		{
			gameObject.GetComponent<MovementController>().initialMoveSpeed *= 1.15f;
			gameObject.GetComponent<MovementController>().jumpHeight *= 1.15f;
		}
		if(classID == 0 && !isBot)
		{
			gameObject.GetComponent<MovementController>().initialMoveSpeed *= 1.15f;
			gameObject.GetComponent<MovementController>().jumpHeight *= 1.15f;
		}
		if(classID == 2) MANA_REGENERATION *= 1.2f;
		// The spawned effect set is tied to this avatar through its owner field, and four of its
		// particle objects are cached. Index 3 is the movement effect and index 2 the arena-master
		// effect, so the order differs from the field order.
		GameObject tempEffects = (GameObject) Instantiate(effects, transform.position, Quaternion.identity);
		tempEffects.GetComponent<EffectManager>().owner = gameObject;
		
		cooldownBuffEffect = tempEffects.GetComponent<EffectManager>().effects[0];
		damageReductionBuffEffect = tempEffects.GetComponent<EffectManager>().effects[1];
		MovementBuffEffect = tempEffects.GetComponent<EffectManager>().effects[3];
		gameMasterEffect = tempEffects.GetComponent<EffectManager>().effects[2];
	}
	
	public void LookAtTarget(Vector3 target)
	{
		gameObject.GetComponentInChildren<ArmFollower>().lookAtPosition = target;
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		// Reset to 0 by HitPlayer and PerformDamageReaction; out-of-combat healing below starts
		// once it reaches 10 seconds.
		timeSinceCombat += Time.deltaTime;
		
		if(isBot) // automatic revive for bots
		{
			UpdateBotData();
		}
		
		
		multikillBufferTimer -= Time.deltaTime;
		if(multikillBufferTimer < 0)
		{
			currentMultikill = 0; // obligitary statement
		}
		
		assistTagged -= Time.deltaTime;
		
		
		// Passive experience is a fixed share of the current requirement, so each level takes at
		// most 75 seconds: at 100 required that is about 1.33 experience per second.
		playerExperience += playerRequiredExperience / 75 * Time.deltaTime; // 1 /75 = 1.333% of exp required per second
		
		// Levelling runs before CheckForDeath, and damage over time is applied inside ManageBuffs,
		// after the death check. A death from damage over time is therefore only handled on the
		// next frame.
		ManageExperience ();
		CheckForDeath ();
		RegenerateHealth ();
		RegenerateMana ();
		UpdateAnimations ();
		ManageBuffs ();
		
		// The chaos buffs added by ClearBuffs last 100000 seconds, so they are removed by name
		// here once chaos mode is off.
		if(!GLOBALS.chaosModeOn)
		{
			RemoveMovementBuffsWithName("Chaos Mode Speed");
			RemoveDamageBuffsWithName("Chaos Mode Strength");
		}
		
		// The display name is looked up again every frame from the server's player list; if no
		// entry matches playerID, the previous name is kept.
		GameObject gameServer = GameObject.FindGameObjectWithTag("Server");
		List<int> ids = gameServer.GetComponent<StartGameData>().playerIDs;
		List<string> names = gameServer.GetComponent<StartGameData>().playerNames;
		for(int i =0;i<ids.Count;i++)
		{
			if(ids[i] == playerID)
			{
				playerName = names[i];
			}
		}
		nameText.guiText.text = playerName;
		
		// Only the owning machine heals, at maxHealth / 90 per second, so a full bar takes 90
		// seconds after 10 seconds without combat.
		if(networkView.isMine && timeSinceCombat >= 10)
		{
			currentHealth += maxHealth / 90f * Time.deltaTime;
			if(currentHealth > maxHealth)
			{
				currentHealth = maxHealth;
			}
		}
		
		// The regular texture is set first and then replaced if any shield buff is named "Wooden
		// Form", so the look follows that buff as soon as it expires.
		bodyToChange.renderer.material.mainTexture = regularBody;
		for(int i = 0;i<activeShieldBuffs.Count;i++)
		{
			if(activeShieldBuffs[i].buffName == "Wooden Form")
			{
				bodyToChange.renderer.material.mainTexture = woodenForm;
			}
		}
	}
	
	void UpdateAnimations()
	{
		if(graphic != null)
		{
			// The loop only runs for i = 0, so only the first material of the skinned mesh is
			// tinted by team.
			for(int i = 0;i<1;i++)
			{
				if(teamID == 1)
				{
					graphic.GetComponent<SkinnedMeshRenderer>().materials[i].color = Color.cyan;
				}
				if(teamID == 2)
				{
					graphic.GetComponent<SkinnedMeshRenderer>().materials[i].color = Color.magenta;
				}
			}
			
			if(classID == 0)
			{
				// Material index 7 of the gun renderer takes the class colour; classes other than
				// 0 to 2 leave it unchanged.
				gunObject.renderer.materials[7].color = Color.red;
			}
			if(classID == 1)
			{
				gunObject.renderer.materials[7].color = Color.blue;
			}
			if(classID == 2)
			{
				gunObject.renderer.materials[7].color = Color.green;
			}
			// Remote copies stop here, so buff particle effects are only driven on the owning
			// machine.
			if(!networkView.isMine)
			{
				return;
			}
			
			// Every emitter is turned off and then turned back on while a matching buff is active,
			// with or without a trailing "!", so each effect stops in the frame its buff goes
			// away.
			cooldownBuffEffect.particleEmitter.emit = false;
			damageReductionBuffEffect.particleEmitter.emit = false;
			MovementBuffEffect.particleEmitter.emit = false;
			gameMasterEffect.particleEmitter.emit = false;
			
			for(int i = 0;i<activeCooldownBuffs.Count;i++)
			{
				if(activeCooldownBuffs[i].buffName == "Resonating Speed" || activeCooldownBuffs[i].buffName == "Resonating Speed!")
				{
					cooldownBuffEffect.particleEmitter.emit = true;
				}
			}
			for(int i = 0;i<activeDamageTakenBuffs.Count;i++)
			{
				if(activeDamageTakenBuffs[i].buffName == "Resonating Tenacity" || activeDamageTakenBuffs[i].buffName == "Resonating Tenacity!")
				{
					damageReductionBuffEffect.particleEmitter.emit = true;
				}
			}
			for(int i = 0;i<activeMovementBuffs.Count;i++)
			{
				if(activeMovementBuffs[i].buffName == "Resonating Swiftness" || activeMovementBuffs[i].buffName == "Resonating Swiftness!")
				{
					MovementBuffEffect.particleEmitter.emit = true;
				}
			}
			for(int i = 0;i<activeDamageBuffs.Count;i++)
			{
				if(activeDamageBuffs[i].buffName == "Arena Master Supremacy" || activeDamageBuffs[i].buffName == "Arena Master Supremacy!")
				{
					gameMasterEffect.particleEmitter.emit = true;
				}
			}
		}
	}
	
	
	void ManageBuffs()
	{
		// first we factor dots
		int i; // for switching from dots to buffs
		// Damage is dealt before the expiry check, so a damage-over-time effect still hits in the
		// frame it expires. The index steps back after a removal so the item that shifts into this
		// slot is not skipped.
		for(i = 0;i<activeDots.Count;i++)
		{
			activeDots[i].UpdateBuff(); // update timer thing
			// damagePerSecond times the frame time spreads the damage evenly: 6 per second at 0.02
			// s per frame deals 0.12 in that frame.
			DamagePlayer(activeDots[i].damagePerSecond * Time.deltaTime,activeDots[i].elementType); // update damage for this frame
			if(activeDots[i].currentTimer > activeDots[i].buffDuration)
			{
				activeDots.Remove(activeDots[i]);
				i--;
			}
		}
		// then we factor damage reducation/increase
		int j;
		// These buffs only expire here; their modifiers are multiplied at hit time in
		// calculateDamageModifier.
		for(j = 0;j<activeDamageTakenBuffs.Count;j++)
		{
			activeDamageTakenBuffs[j].UpdateBuff(); // update timer thing
			if(activeDamageTakenBuffs[j].currentTimer > activeDamageTakenBuffs[j].buffDuration)
			{
				activeDamageTakenBuffs.Remove(activeDamageTakenBuffs[j]);
				j--;
			}
		}
		// now we factor the movement buffs, START WITH A VALUE OF 1
		float result = 1.0f;
		int k;
		// Only unexpired buffs enter the product, e.g. 1.25 and 0.8 give 1.0. With no buffs it
		// stays 1, so the base speed comes back.
		for(k = 0;k<activeMovementBuffs.Count;k++)
		{
			activeMovementBuffs[k].UpdateBuff(); // update timer thing
			if(activeMovementBuffs[k].currentTimer > activeMovementBuffs[k].buffDuration)
			{
				activeMovementBuffs.Remove(activeMovementBuffs[k]);
				k--;
			}
			else
			{
				result *= activeMovementBuffs[k].movementModifier;
			}
		}
		float initialMovementSpeed = gameObject.GetComponent<MovementController>().initialMoveSpeed;
		Vector3 initialVelocity = gameObject.GetComponent<MovementController>().initialMaxVelocity;
		// Walk speed and horizontal max velocity scale with the product, while vertical max
		// velocity is always reset to its initial value.
		gameObject.GetComponent<MovementController>().currentWalkSpeed = initialMovementSpeed * result;
		gameObject.GetComponent<MovementController>().currentMaxVelocity.x = initialVelocity.x * result;
		gameObject.GetComponent<MovementController>().currentMaxVelocity.y = initialVelocity.y;
		
		
		// now we factor the cooldown buff, starting at 1
		float cooldownResult = 1.0f;
		// Cooldown modifiers multiply the same way and are passed on only if the avatar has a
		// SpellGenerator.
		for(int m = 0; m<activeCooldownBuffs.Count;m++)
		{
			activeCooldownBuffs[m].UpdateBuff();
			if(activeCooldownBuffs[m].currentTimer > activeCooldownBuffs[m].buffDuration)
			{
				activeCooldownBuffs.Remove(activeCooldownBuffs[m]);
				m--;
			}
			else
			{
				cooldownResult *= activeCooldownBuffs[m].cooldownModifier;
			}
		}
		if(gameObject.GetComponent<SpellGenerator>() != null)
		{
			gameObject.GetComponent<SpellGenerator>().spellCooldownModifier = cooldownResult;
		}
		
		
		
		// factor shields
		for(int n = 0;n<activeShieldBuffs.Count;n++)
		{
			activeShieldBuffs[n].UpdateBuff(); // update timer
			if(activeShieldBuffs[n].currentTimer > activeShieldBuffs[n].buffDuration)
			{
				activeShieldBuffs.Remove(activeShieldBuffs[n]);
				n--;
			}
		}
		
		// factor damage modifier buffs
		damageModifier = 1; // start it off at 1, as always
		for(int p = 0;p<activeDamageBuffs.Count;p++)
		{
			activeDamageBuffs[p].UpdateBuff(); // update timer thing
			if(activeDamageBuffs[p].currentTimer > activeDamageBuffs[p].buffDuration)
			{
				activeDamageBuffs.Remove(activeDamageBuffs[p]);
				p--;
			}
			else
			{
				damageModifier *= activeDamageBuffs[p].damageModifier;
			}
		}
	}
	
	
	

	private void OnControllerColliderHit(ControllerColliderHit hit) 
	{
	}
	
	
	
	void OnTriggerEnter(Collider other) 
	{
	}
	
	void RegenerateMana()
	{
		if(currentMana < maxMana)
		{
			// The regeneration rate grows by MANA_REGEN_PER_LEVEL_ADDITIVE per level: at level 5,
			// 8 + 5 * 0.3 = 9.5 mana per second, or 11.1 for class 2 with its base of 9.6.
			currentMana += (MANA_REGENERATION + playerLevel * MANA_REGEN_PER_LEVEL_ADDITIVE) * Time.deltaTime;
		}
		// The cap is checked separately because the last regeneration step can overshoot maxMana.
		if(currentMana > maxMana)
		{
			currentMana = maxMana;
		}
	}
	
	void RegenerateHealth()
	{
	}
	
	
	
	/// <summary>
	/// Cooldown, damage, damage-taken, damage-over-time and movement lists are replaced with new
	/// empty lists. Shield buffs and activeBuffs are kept.
	/// </summary>
	public void ClearBuffs()
	{
		activeCooldownBuffs = new List<CooldownBuff>();
		activeDamageBuffs = new List<DamageBuff>();
		activeDamageTakenBuffs = new List<DamageTakenBuff>();
		activeDots = new List<DoTLogic>();
		activeMovementBuffs = new List<MovementBuff>();
		if(GLOBALS.chaosModeOn)
		{
			// In chaos mode the chaos buffs (2x damage, 1.25x speed) are put back at once, so a
			// death or bot respawn does not remove them.
			activeDamageBuffs.Add(new DamageBuff("Chaos Mode Strength","Damage increased by 100% for the last five kills of the round.",100000,2,true,0,GLOBALS.gameTextures[7]));
			activeMovementBuffs.Add(new MovementBuff("Chaos Mode Speed","Speed increased by 25% for the last five kills of the round.",100000,1.25f,true,0,GLOBALS.gameTextures[1]));
			
		}
	}
	
	void CheckForDeath()
	{
		if(currentHealth <= 0)
		{
			// Only the owning machine resolves a death; other copies wait for its RPCs.
			if(!networkView.isMine)
			{
				return;
			}
			ClearBuffs ();
			Network.Instantiate(deathEffect,gameObject.transform.position,Quaternion.identity,0);
			// Health is refilled at once, so the check fails on the next frame and each death is
			// handled only once.
			currentHealth = maxHealth;
			currentMana = maxMana;
			deaths++; // increment deaths number
			
			gameObject.GetComponent<MovementController>().Kill();
			if(networkView.isMine)
			{
				GameObject.FindGameObjectWithTag("InGameChat").networkView.RPC ("ReceiveMessage",RPCMode.All, playerName + " has been slain!");
			}
			
			
			// update the scoreboard
			networkView.RPC ("InformOfDeath",RPCMode.All,killerID);
			killerID = -1;
			if(!isBot)
			{
				if(networkView.isMine)
				{
					GameObject.FindGameObjectWithTag("StatAllocator").GetComponent<StatAllocator>().PlayerDied();
				}
			}
			else
			{
				// Bots grow 3.5 health and mana per death; currentHealth rises by the same amount,
				// so the refilled bar stays full.
				maxHealth += 3.5f;
				currentHealth += 3.5f;
				maxMana += 3.5f;
			}
			isDead = true;
		}
	}
	
	void UpdateBotData()
	{
		// The timer only counts down while dead and is set back to 10 on respawn, so bots come
		// back 10 seconds after each death.
		if(isDead)
		{
			botRespawnTimer -= Time.deltaTime;
		}
		
		if(botRespawnTimer <= 0)
		{
			botRespawnTimer = 10;
			MovementController mc = gameObject.GetComponent<MovementController>();
			// A missing spawn point is filled in from the team tag: team 1 uses RespawnTeam1 and
			// any other team uses RespawnTeam2.
			if(mc.spawnPoint == null)
			{
				if(teamID == 1)
				{
					mc.spawnPoint = GameObject.FindGameObjectWithTag("RespawnTeam1");
				}
				else
				{
					mc.spawnPoint = GameObject.FindGameObjectWithTag("RespawnTeam2");
				}
			}
			gameObject.GetComponent<MovementController>().Respawn();
			isDead = false;
			// Bots hit harder the more they have died: 3 deaths give 1 + 0.1 * 3 = 1.3. ClearBuffs
			// runs first, so this buff is not wiped straight away.
			float multAmount = 1 + 0.1f * deaths;
			ClearBuffs();
			activeDamageBuffs.Add(new DamageBuff("BOT POWER","BOT POWERRR",10000,multAmount,true,0,new Texture()));
			Debug.Log ("Respawning...");
		}
	}
	
	/// <summary>
	/// Returns the charge count of the first damage buff with this name, or 0 when none matches.
	/// </summary>
	public int SearchDamageBuffsForName(string buffName)
	{
		for(int i = 0; i < activeDamageBuffs.Count; i ++)
		{
			if(activeDamageBuffs[i].buffName == buffName)
				return activeDamageBuffs[i].numCharges;
		}
		return 0;
	}
	
	void ManageExperience()
	{
		// At most one level is gained per frame, and experience above the requirement carries
		// over. At MAX_LEVEL experience keeps growing but no more levels are gained.
		if (playerExperience >= playerRequiredExperience && playerLevel < MAX_LEVEL) 
		{
			playerLevel++;
			if(gameObject == GLOBALS.player)
			{
				audio.PlayOneShot(levelUp,1.0f);
			}
			statPoints+=3;
			playerExperience -= playerRequiredExperience;
			playerRequiredExperience += EXTRA_EXPERIENCE_PER_LEVEL_ADDITIVE;
			playerRequiredExperience *= EXTRA_EXPERIENCE_PER_LEVEL_MULTIPLICITIVE;
			
			float previousHealth = maxHealth;
			maxHealth += HEALTH_PER_LEVEL_ADDITIVE;
			maxHealth *= HEALTH_PER_LEVEL_MULTIPLICITIVE;
			// Current health rises by the same share of the gain that it held of the old maximum:
			// 5 of 10 with a new maximum of 12 becomes 6, keeping it at 50%.
			currentHealth += (maxHealth-previousHealth) * (currentHealth/previousHealth);
			
			float previousMana = maxMana;
			maxMana += MANA_PER_LEVEL_ADDITIVE;
			maxMana *= MANA_PER_LEVEL_MULTIPLICITIVE;
			currentMana += (maxMana - previousMana) * (currentMana / previousMana);
			
			Instantiate(levelUpEffect,gameObject.transform.position,Quaternion.identity);
			
		}
		levelText.guiText.text = playerLevel.ToString();
	}
	
	/// <summary>
	/// Damage path for damage over time. Unlike HitPlayer it does not reset timeSinceCombat or set
	/// killerID, and it leaves the death check to Update.
	/// </summary>
	public bool DamagePlayer(float damage, int damageClassID)
	{
		
		// first we need to multiply via damage buffs
		float damageModificationIHaveToNameReallyStupidForSomeReasonAlso = calculateDamageModifier();
		float typeModification = calculateTypeModifier(damageClassID);
		
		float actualDamage = damageModificationIHaveToNameReallyStupidForSomeReasonAlso *typeModification *damage;
		// Shields only soak positive damage; zero or negative amounts skip them, and negative
		// amounts heal up to the cap below.
		if(actualDamage > 0)
		{
			for(int i = 0;i<activeShieldBuffs.Count;i++)
			{
				// Shields are used up in list order: with shields of 3 and 10 and 5 damage, the
				// first is removed, 2 damage is left, and the second drops to 8.
				if(activeShieldBuffs[i].shieldAmount < actualDamage)
				{
					actualDamage -= activeShieldBuffs[i].shieldAmount;
					activeShieldBuffs.Remove(activeShieldBuffs[i]);
					i--;
					continue;
				}
				else 
				{
					activeShieldBuffs[i].shieldAmount -= actualDamage;
					actualDamage = 0;
					break;
				}
			}
		}
		if(isDead)
			actualDamage= 0;
		currentHealth -= actualDamage;
		if(gameObject.GetComponent<DamageTextController>() != null && gameObject == GLOBALS.player)
		{
			// The number shown is the raw damage passed in, before buffs and shields.
			gameObject.GetComponent<DamageTextController>().ManageData(damage);
		}
		if(currentHealth > maxHealth)
			currentHealth = maxHealth;
		// Returns true once health is at or below 0.
		return currentHealth <= 0;
		
	}
	
	public float calculateDamageModifier()
	{
		float damageModificationIHaveToNameReallyStupidForSomeReasonAlso = 1;
		// The damage-taken modifiers multiply, e.g. 0.8 and 0.5 give 0.4; with no buffs the result
		// is 1.
		for(int i = 0;i<activeDamageTakenBuffs.Count;i++)
		{
			damageModificationIHaveToNameReallyStupidForSomeReasonAlso *= activeDamageTakenBuffs[i].damageTakenModifier;
		}
		if(isBot)
			return damageModificationIHaveToNameReallyStupidForSomeReasonAlso;
		// A human avatar whose MovementController reports not alive takes no damage, because the
		// multiplier becomes 0.
		if(gameObject.GetComponent<MovementController>().isAlive)
		{
			return damageModificationIHaveToNameReallyStupidForSomeReasonAlso;
		}
		else return 0;
	}
	
	private float calculateTypeModifier(int damageClassID)
	{
		if(classID == 0 &&
		   damageClassID == 2)
		{
			return 1;
		}
		if(classID == 1 && 
		   damageClassID == 0)
		{
			return 1;
		}
		if(classID == 2 &&
		   damageClassID == 1)
		{
			return 1;
		}
		return 1;
	}
	
	[RPC]
	public void HitPlayer(float damage,int damageType,int playerID)
	{
		// Damage text runs before the ownership check, so it appears on any machine where either
		// the attacker or this avatar is the local player.
		if(gameObject.GetComponent<DamageTextController>() != null)
		{
			if(GLOBALS.player.GetComponent<GameAIScript>().playerID == playerID || gameObject == GLOBALS.player)
			{
				gameObject.GetComponent<DamageTextController>().ManageData(damage);
			}
		}
		if(!networkView.isMine)
		{
			return;
		}
		
		timeSinceCombat = 0;
		float damageModificationIHaveToNameReallyStupidForSomeReasonAlso = calculateDamageModifier();
		float typeModification = calculateTypeModifier(damageType);
		
		float actualDamage = damageModificationIHaveToNameReallyStupidForSomeReasonAlso *typeModification *damage;
		// Damage is zeroed before the shield loop, so a dead avatar does not use up its shields.
		if(isDead)
			actualDamage= 0;
		for(int i = 0;i<activeShieldBuffs.Count;i++)
		{
			if(activeShieldBuffs[i].shieldAmount < actualDamage)
			{
				actualDamage -= activeShieldBuffs[i].shieldAmount;
				activeShieldBuffs.Remove(activeShieldBuffs[i]);
				i--;
				continue;
			}
			else 
			{
				activeShieldBuffs[i].shieldAmount -= actualDamage;
				actualDamage = 0;
				break;
			}
		}
		currentHealth -= actualDamage;
		// The attacker is recorded before the death check so that InformOfDeath can credit it.
		killerID = playerID;
		CheckForDeath();
	}
	
	public void AddToKillStreak() // for temporary killing sprees
	{
		currentMultikill ++;
		// Each kill restarts the window; kills two to five inside it are announced, and kills
		// beyond five are not.
		multikillBufferTimer = GLOBALS.MULTIKILL_BUFFER;
		if(currentMultikill == 2)
		{
			gameObject.networkView.RPC ("KillMessage",RPCMode.All,playerName + " has scored a DOUBLE KILL!");
		}
		if(currentMultikill == 3)
		{
			gameObject.networkView.RPC ("KillMessage",RPCMode.All,playerName + " has scored a TRIPLE KILL!");

		}
		if(currentMultikill == 4)
		{
			gameObject.networkView.RPC ("KillMessage",RPCMode.All,playerName + " has scored a QUADRA KILL!");
		}
		if(currentMultikill == 5)
		{
			gameObject.networkView.RPC ("KillMessage",RPCMode.All,playerName + " has scored a PENTA KILL!");
		}
	}
	
	[RPC]
	public void AddMoveBuff(string name, string desc, float dur,float mod, int isBuff,int maxStacks,int texture)
	{
		if(!networkView.isMine)
		{
			return;
		}
		// Stacks rise by one until maxStacks, and the buff is rebuilt with a fresh duration. With
		// mod 0.9, a buff at 1 stack with max 3 becomes 2 stacks and 0.81.
		int currentStacks = GetCurrentStacks(name);
		if(currentStacks != maxStacks)
			currentStacks ++;
		RemoveMovementBuffsWithName(name); // we remove the old versions of the buff
		float newMod = Mathf.Pow(mod,currentStacks);
		// Zero stacks happen only when maxStacks is 0; the raw mod is used then because mod to the
		// power 0 would be 1.
		if(currentStacks == 0)
			newMod = mod;
		bool isBeneficial = false;
		// The flag arrives as an int; 0 means harmful and any other value beneficial.
		if(isBuff == 0)
		{
			isBeneficial = false;
		}
		else 
		{
			isBeneficial = true;
		}
		// texture indexes GLOBALS.gameTextures.
		MovementBuff someBuff = new MovementBuff(name,desc,dur,newMod,isBeneficial,currentStacks,GLOBALS.gameTextures[texture]);
		activeMovementBuffs.Add(someBuff);
	}
	
	[RPC]
	public void AddDOT(string name, string desc, float dur, int dType, float mod, int isBuff, int maxStacks, int damagerId, int texture)
	{
		if(!networkView.isMine)
		{
			return;
		}
		int currentStacks = GetCurrentDOTStacks(name);
		if(currentStacks != maxStacks)
			currentStacks ++;
		// Damage over time scales linearly, not by powers: 4 damage per second at 3 stacks deals
		// 12.
		float newMod = mod * currentStacks;
		if(currentStacks == 0)
			newMod = mod;
		RemoveDotsWithName(name); // we remove the old versions of the buff
		bool isBeneficial = false;
		if(isBuff == 0)
		{
			isBeneficial = false;
		}
		else 
		{
			isBeneficial = true;
		}
		// damagerId is stored with the effect.
		DoTLogic someBuff = new DoTLogic(name,desc,dur,dType,damagerId,newMod,isBeneficial,currentStacks,GLOBALS.gameTextures[texture]);
		activeDots.Add(someBuff);
	}
	
	[RPC]
	public void AddDamageMod(string name, string desc, float dur,float mod, bool isBuff, int maxStacks, int texture)
	{
		if(!networkView.isMine)
		{
			return;
		}
		int currentStacks = GetCurrentStacks(name);
		if(currentStacks != maxStacks)
			currentStacks ++;
		// Any damage-taken buff with this name is replaced; its modifier, mod to the power of the
		// stack count, is used at hit time by calculateDamageModifier.
		RemoveDamageReductionBuffsWithName(name);
		float newMod = Mathf.Pow(mod,currentStacks);
		if(currentStacks == 0)
			newMod = mod;
		DamageTakenBuff someBuff = new DamageTakenBuff(name,desc,dur,newMod,isBuff,currentStacks,GLOBALS.gameTextures[texture]);
		activeDamageTakenBuffs.Add(someBuff);
	}
	
	[RPC]
	public void ActiveDamageIncMod(string name, string desc, float dur,float mod, bool isBuff, int maxStacks, int texture)
	{
		if(!networkView.isMine)
		{
			return;
		}
		// Stacks are read from the damage buff list; the resulting modifier goes into
		// damageModifier through ManageBuffs.
		int currentStacks = GetCurrentDamageStacks(name);
		if(currentStacks != maxStacks)
			currentStacks ++;
		RemoveDamageBuffsWithName(name); // we remove the old versions of the buff
		float newMod = Mathf.Pow(mod,currentStacks);
		if(currentStacks == 0)
			newMod = mod;
		DamageBuff someBuff = new DamageBuff(name,desc,dur,newMod,isBuff,currentStacks,GLOBALS.gameTextures[texture]);
		activeDamageBuffs.Add(someBuff);
		
	}
	
	[RPC]
	public void KillMessage(string message)
	{
		GameObject.FindWithTag("GameMessager").GetComponent<UIMessager>().SendUiMessage(message);
	}
	
	
	/// <summary>
	/// These lookups return the charge count of the first entry with the given name, or 0 when
	/// there is none.
	/// </summary>
	int GetCurrentStacks(string buffName)
	{
		for(int i = 0; i < activeMovementBuffs.Count; i ++)
		{
			if(activeMovementBuffs[i].buffName == buffName)
				return activeMovementBuffs[i].numCharges;
		}
		return 0;
	}	
	
	int GetCurrentDamageStacks(string buffName)
	{
		for(int i = 0; i < activeDamageBuffs.Count; i ++)
		{
			if(activeDamageBuffs[i].buffName == buffName)
				return activeDamageBuffs[i].numCharges;
		}
		return 0;
	}	
	
	int GetCurrentDOTStacks(string buffName)
	{
		for(int i = 0; i < activeDots.Count; i ++)
		{
			if(activeDots[i].buffName == buffName)
				return activeDots[i].numCharges;
		}
		return 0;
	}
	
	public void RemoveDotsWithName(string name)
	{
		// Removes every entry with the name; the index steps back after each removal so
		// neighbouring duplicates are not skipped.
		for(int i = 0; i < activeDots.Count; i ++)
		{
			if(activeDots[i].buffName == name)
			{
				activeDots.Remove(activeDots[i]);
				i --;
			}
		}
	}
	
	public void RemoveMovementBuffsWithName(string name)
	{
		for(int i = 0; i < activeMovementBuffs.Count; i ++)
		{
			if(activeMovementBuffs[i].buffName == name)
			{
				activeMovementBuffs.Remove(activeMovementBuffs[i]);
				i --;
			}
		}
	}	
	
	public void RemoveCooldownBuffsWithName(string name)
	{
		for(int i = 0; i < activeCooldownBuffs.Count; i ++)
		{
			if(activeCooldownBuffs[i].buffName == name)
			{
				activeCooldownBuffs.Remove(activeCooldownBuffs[i]);
				i --;
			}
		}
	}
	
	public void RemoveDamageReductionBuffsWithName(string name)
	{
		for(int i = 0; i < activeDamageTakenBuffs.Count; i ++)
		{
			if(activeDamageTakenBuffs[i].buffName == name)
			{
				activeDamageTakenBuffs.Remove(activeDamageTakenBuffs[i]);
				i --;
			}
		}
	}
	
	public void RemoveDamageBuffsWithName(string name)
	{
		for(int i = 0; i < activeDamageBuffs.Count; i ++)
		{
			if(activeDamageBuffs[i].buffName == name)
			{
				activeDamageBuffs.Remove(activeDamageBuffs[i]);
				i --;
			}
		}
	}	
	
	public void RemoveShieldBuffsWithName(string name)
	{
		for(int i = 0; i < activeShieldBuffs.Count; i ++)
		{
			if(activeShieldBuffs[i].buffName == name)
			{
				activeShieldBuffs.Remove(activeShieldBuffs[i]);
				i --;
			}
		}
	}
	
	[RPC]
	public void ApplyKnockback(Vector3 change)
	{
		// There is no ownership check, so any copy that receives this adds the change to its
		// velocity.
		gameObject.GetComponent<MovementController>().velocity += change;
	}
	
	
	[RPC]
	public void ToggleMap()
	{
		GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().ToggleCrystals();
	}
	
	/// <summary>
	/// Broadcast to every machine. This script belongs to the victim, so playerName,
	/// playerRequiredExperience and assistTagged below are the victim's values.
	/// </summary>
	[RPC]
	public void InformOfDeath(int killer)
	{
		// obtain yourself (won't work for bots)
		GameObject player = GLOBALS.player;
		GameAIScript playerScript = player.GetComponent<GameAIScript>();
		Debug.Log("Informed of death, player id: " + killer);
		Debug.Log("Is my network view");
		GameObject[] avatars = GameObject.FindGameObjectsWithTag("NetworkAvatar");
		string killerName = "none";
		for(int i = 0;i<avatars.Length;i++)
		{
			if(avatars[i].GetComponent<GameAIScript>().playerID == killer)
			{
				killerName = avatars[i].GetComponent<GameAIScript>().playerName;
			}
		}
		
		// If no NetworkAvatar carries the killer id, including the -1 case, the death is announced
		// as a suicide.
		if(killerName != "none")
		{
			string message = (killerName + " has slain " + playerName + "!");
			GameObject.FindWithTag("GameMessager").GetComponent<UIMessager>().SendUiMessage(message);
		}
		else 
		{
			string message = playerName + " has comitted suicide!";
			GameObject.FindWithTag("GameMessager").GetComponent<UIMessager>().SendUiMessage(message);
		}
		int living1Team = 0;
		int living2Team = 0;
		bool firstKiller = false;
		for(int i =0;i<avatars.Length;i++)
		{
			GameAIScript curScript = avatars[i].GetComponent<GameAIScript>();
			Vector3 position = avatars[i].transform.position;
			// Only avatars at exactly z = 0 count as living for the team-wipe check.
			if(position.z == 0 && curScript.teamID == 1)
			{
				living1Team++;
			}
			if(position.z == 0 && curScript.teamID == 2)
			{
				living2Team ++;
			}
			// Each machine credits only the avatars it owns, so every award is applied once across
			// the network.
			if(avatars[i].networkView.isMine)
			{
				if(curScript.playerID == killer)
				{
					if(!firstKiller)
					{
						curScript.AddToKillStreak();
						curScript.kills ++;
						// Kill experience is 17.5% of the victim's requirement: 180 gives 31.5,
						// shown rounded as 31.5 * 25 = 788.
						curScript.playerExperience += 0.175f * playerRequiredExperience; // for killing
						if(!curScript.isBot)
						{
							GameObject.FindGameObjectWithTag("ExperienceViewer").GetComponent<ExperienceViewer>().DisplayExperience(Mathf.Round(0.175f * playerRequiredExperience * 25.0f));
							assistTagged = 0;
						}
						firstKiller = true;
					}	
				}
				else 
				{
					// An assist needs the victim's tag still running, a non-bot victim, and an
					// owned avatar on the other team; it pays 10% of the victim's requirement.
					if(assistTagged > 0 && !isBot && curScript.teamID != teamID)
					{
						curScript.assists ++;
						curScript.playerExperience += 0.1f * playerRequiredExperience; // for assisting
						if(!curScript.isBot)
						{
							GameObject.FindGameObjectWithTag("ExperienceViewer").GetComponent<ExperienceViewer>().DisplayExperience(Mathf.Round(0.1f * playerRequiredExperience * 25.0f));
							assistTagged = 0;
						}
					}
				}
			}
		}
		// The team-death sound plays when either team has no avatar left at z = 0.
		if(living1Team == 0 || living2Team == 0)
		{
			audio.PlayOneShot(teamDeath,1.0f);
		}
	}
	
	public void PerformDamageReaction(float amount)
	{
		timeSinceCombat = 0;
		// Experience is 2.5 per point of damage dealt, and lifesteal heals amount * lifesteal,
		// e.g. 4 damage at 0.25 heals 1, capped at maxHealth.
		playerExperience += (amount)*2.5f; // 2.5 points for every damage done
		currentHealth += amount * lifesteal;
		if(currentHealth > maxHealth)
			currentHealth = maxHealth;
		// Only the owning human shows the gain, and only for amounts above 1; the shown number is
		// amount * 25 rounded.
		if(networkView.isMine && amount > 1 && !isBot)
		{
			GameObject.FindGameObjectWithTag("ExperienceViewer").GetComponent<ExperienceViewer>().DisplayExperience(Mathf.Round(amount*25.0f));
		}
	}
	
	public GameObject animatedCharacter;
	public GameObject chargeEffect; // effect used to demonstrate charging up the character
	public GameObject spellSpawn; // place from which to spawn everything
	public GameObject gunObject;
	public Vector3 gunLookAtPosition;
	public AudioClip levelUp;
	public AudioClip teamDeath;
	
	public bool isBot;
	
	public float timeSinceCombat;
	/// <summary>
	/// Only counted down by UpdateBotData while isDead is set.
	/// </summary>
	float botRespawnTimer = 10;
	
	/// <summary>
	/// Product of the active damage buff modifiers, rebuilt every frame in ManageBuffs.
	/// </summary>
	public float damageModifier;
	
	public GameObject bodyToChange;
	
	public Texture regularBody;
	public Texture woodenForm;
	
}
