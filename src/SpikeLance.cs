/*
 * Drives a straight-flying lance whose damage grows with the distance it has flown. Movement,
 * timing and hits run only on the local instance. Start takes owner, team and class from the
 * _SpellManager, aims from the mouse, scales by rank and charge, and captures the caster's
 * velocity. Update follows the spell manager's steering and checks lifetime, FixedUpdate moves the
 * lance and adds to distanceTravelled, and OnTriggerEnter ends the flight on terrain or on the
 * first enemy avatar. ToString builds the tooltip with the minimum and maximum damage.
 */
using UnityEngine;

public class SpikeLance : MonoBehaviour {
	
	public float damage;
	public float range;
	public float speed;
	public float lifetime;
	public Transform explosionEffect;
	public GameObject owner;
	private float currentTimeActive;
	public int teamID;
	public int classID;
	public Vector3 movementVector = new Vector3(0,0,0);
	
	/// <summary>
	/// Counts only speed times time, not the carried caster velocity, and feeds the distance bonus.
	/// </summary>
	private float distanceTravelled;
	/// <summary>
	/// Bonus fraction per 500 units on a player hit and per 1000 units on terrain.
	/// </summary>
	public float percentIncreasePer100;
	private Vector3 playerBoostMovement;
	private bool isDestroyed;

	void Start () {
		if (!gameObject.networkView.isMine) {
			return;
		}
		MetricsData.spikeLanceCasts++;
		owner = gameObject.GetComponent<_SpellManager>().owner;
		teamID = gameObject.GetComponent<_SpellManager>().teamID;
		classID = gameObject.GetComponent<_SpellManager>().classID;
		CalculateSpellDirection();
		ScaleAttributes();
		// Calculate Charge time
		float chargeModifier = 0.5f;
		if (!gameObject.GetComponent<_SpellManager>().owner.GetComponent<GameAIScript>().isBot) {
			PowerSpellCharge scriptRef =  GameObject.FindGameObjectWithTag("SpellCharger").GetComponent<PowerSpellCharge>();
			scriptRef.isCharging = false;
			chargeModifier = scriptRef.currentChargeTime / scriptRef.maxChargeTime;
		}
		// Speed scales by (1 + charge)/2 and damage by (2 + charge)/4: 1.0 and 0.75 at full
		// charge, 0.75 and 0.625 for bots.
		speed *= (1+chargeModifier)/2;
		damage *= (2+chargeModifier)/4;
		// The caster's velocity at cast time is added to every physics step.
		playerBoostMovement = owner.GetComponent<MovementController>().velocity;
	}
	
	void Update () {
		if (!gameObject.networkView.isMine) {
			return;
		}
		currentTimeActive += Time.deltaTime;
		if (gameObject.GetComponent<_SpellManager>().movementVector != Vector3.zero) {
			movementVector = gameObject.GetComponent<_SpellManager>().movementVector;
			owner.GetComponent<GameAIScript>().gunLookAtPosition = owner.transform.position + movementVector * 100;
		}
		CheckSpellLifetime();
		// Points the lance's forward axis along its direction every frame.
		transform.LookAt(transform.position + movementVector * 10);
	}
	
	void FixedUpdate () {
		if (!gameObject.networkView.isMine) {
			return;
		}
		UpdateSpellPosition();
	}
	
	void OnTriggerEnter(Collider other) {
		if (!gameObject.networkView.isMine) {
			return;
		}
		DestroyOnTerrain(other);
		DestroyOnPlayer(other);
	}
	
	void ScaleAttributes() {
		if (!gameObject.networkView.isMine) {
			return;
		}
		int spellRank = gameObject.GetComponent<_SpellManager>().spellRank;
		// At rank 2, damage first gains 0.06 and is then multiplied by 1.03² ≈ 1.0609; at rank 0
		// the added term is −0.06.
		float rankMultiplier = Mathf.Pow(1.03f, spellRank);
		damage += 0.06f * (spellRank - 1);
		range *= rankMultiplier;
		damage *= rankMultiplier;
		lifetime *= rankMultiplier;
		damage *= owner.GetComponent<GameAIScript>().damageModifier;
	}
	
	void DestroyOnTerrain(Collider other) {
		if (other.tag == "Terrain") {
			// On terrain the bonus is distance/1000 times the percentage, uncapped; no player is
			// damaged here, and the value is only logged before the lance is removed.
			float damageIncreasePercentage = distanceTravelled / 1000;
			damageIncreasePercentage *= percentIncreasePer100;
			damage *= 1 + damageIncreasePercentage;
			Debug.Log(damage);
			DestroyProjectile();
			Network.Instantiate(explosionEffect, transform.position, Quaternion.identity, 0);
		}
	}
	
	void DestroyOnPlayer(Collider other) {
		if (!gameObject.networkView.isMine) {
			return;
		}
		if (other.tag == "NetworkAvatar") {
			GameAIScript hittingPlayerScript = other.GetComponent<GameAIScript>();
			GameAIScript ownerScript = owner.GetComponent<GameAIScript>();
			if (teamID != hittingPlayerScript.teamID) {
				// Hit the player!
				float damageIncreasedPercent = distanceTravelled / 500;
				damageIncreasedPercent *= percentIncreasePer100;
				if (damageIncreasedPercent > 1) {
					damageIncreasedPercent = 1;
				}
				damage *= 1 + damageIncreasedPercent;
				ownerScript.PerformDamageReaction(damage);
				// Marks the victim so the caster can receive assist credit.
				hittingPlayerScript.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;
				other.networkView.RPC("HitPlayer", RPCMode.All,
					damage, 0, ownerScript.playerID);
				MetricsData.spikeLanceHits++;
				MetricsData.spikeLanceDamage += damage;
				Network.Instantiate(explosionEffect, transform.position, Quaternion.identity, 0);
				DestroyProjectile();
			}
		}
	}
	
	void DestroyProjectile() {
		// The flag stops a second Network.Destroy when the lifetime and a hit both fire.
		if (!isDestroyed) {
			isDestroyed = true;
			Network.Destroy(gameObject);
		}
	}
	
	void UpdateSpellPosition() {
		transform.position += movementVector * speed * Time.deltaTime + playerBoostMovement * Time.deltaTime;
		// Adds only the lance's own speed, so the caster's boost does not raise the distance
		// bonus.
		distanceTravelled += speed * Time.deltaTime;
	}
	
	void CheckSpellLifetime() {
		if (currentTimeActive >= lifetime) {
			DestroyProjectile();
		}
	}
	
	void CalculateSpellDirection() {
		Vector3 myPosition = this.gameObject.transform.position;
    	Vector3 screenMousePosition;
    	screenMousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1);
    	Vector3 clickPosition = Camera.main.ScreenToWorldPoint(screenMousePosition);
    	clickPosition.z = 0;
		if (movementVector == Vector3.zero) {
    		movementVector = clickPosition - myPosition;
		}
    	movementVector.Normalize();
		transform.RotateAround(new Vector3(0, 0, 1), Mathf.Atan2(movementVector.y, movementVector.x));
	}
	
	public override string ToString() {
		int spellRank = gameObject.GetComponent<_SpellManager>().spellRank;
		float rankMultiplier = Mathf.Pow(1.03f, spellRank);
		// The minimum repeats ScaleAttributes' rank math with the local player's modifier, without
		// charge.
		float displayMinDamage = damage + 0.06f * (spellRank - 1);
		displayMinDamage *= rankMultiplier;
		displayMinDamage *= GLOBALS.player.GetComponent<GameAIScript>().damageModifier;
		// The maximum uses the distance flown at full charge over the whole ranked lifetime, with the
		// same 500-unit divisor and cap as a player hit.
		float damageIncreasedPercent = speed * lifetime * rankMultiplier / 500 * percentIncreasePer100;
		if (damageIncreasedPercent > 1) {
			damageIncreasedPercent = 1;
		}
		float displayMaxDamage = displayMinDamage * (1 + damageIncreasedPercent);
		string returnString =  
			"Spike Lance" + 
			"\n\n" +
			"Fires a spear at the given location. " +
			"The spear does more damage the longer it travels before it hits a target.";
		returnString += "\n";
		// Both values are truncated to whole numbers and not multiplied by ten.
		returnString += "\nMinimum Damage: " + (int)displayMinDamage + ".";
		returnString += "\nMaximum Damage: " + (int)displayMaxDamage + ".";
		return returnString;
	}
}
