/*
 * Drives a boomerang-style projectile. It flies out along a direction taken from the mouse or from
 * the spell manager, and once its range is used up or it first touches terrain it turns back
 * toward its owner. It is removed when it comes within 2 units of the owner. Start copies owner,
 * team and class from the attached _SpellManager, sets the direction and rank scaling, then folds
 * in the charge level on the local instance. Only the instance whose networkView is local moves,
 * steers and resolves hits: Update steers, FixedUpdate moves and spends range, and the trigger
 * handlers choose between bouncing, hitting a player or being destroyed.
 */
using UnityEngine;

public class MysticShurikenGeneric : MonoBehaviour {
	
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
	private Vector3 pointToTravelTo;
	/// <summary>
	/// Once true, the projectile homes on the owner every frame and stops following the spell
	/// manager's steering vector.
	/// </summary>
	private bool travellingToCharacter;
	/// <summary>
	/// Set on the first terrain contact or when range runs out; a later terrain contact can then
	/// destroy the projectile.
	/// </summary>
	private bool hasHitTerrain;
	private float distanceToTarget = 1000;
	private Vector3 playerBoostMovement;
	
	private bool isDestroyed;
	/// <summary>
	/// Seconds spent returning; terrain can only destroy the projectile after more than 0.1 of
	/// them, so the contact that caused the bounce does not end it at once.
	/// </summary>
	public float destroyBuffer;

	void Start () {
		// These reads run before the ownership check, so remote copies also get owner, team and
		// class.
		owner = gameObject.GetComponent<_SpellManager>().owner;
		teamID = gameObject.GetComponent<_SpellManager>().teamID;
		classID = gameObject.GetComponent<_SpellManager>().classID;
		CalculateSpellDirection();
		ScaleAttributes();
		if (!networkView.isMine) {
			return;
		}
		MetricsData.scorchingBoomarangCasts++;
		// Calculate Charge time
		float chargeModifier = 0.5f;
		if (!gameObject.GetComponent<_SpellManager>().owner.GetComponent<GameAIScript>().isBot) {
			PowerSpellCharge scriptRef =  GameObject.FindGameObjectWithTag("SpellCharger").GetComponent<PowerSpellCharge>();
			scriptRef.isCharging = false;
			chargeModifier = scriptRef.currentChargeTime / scriptRef.maxChargeTime;
		}
		// The factor is (1 + charge)/2, so zero charge halves speed and full charge keeps it; the
		// result is truncated, e.g. speed 15 at 0.5 gives (int)11.25 = 11.
		speed = (int)(speed * (1+chargeModifier)/2);
		// The damage factor is (0.75 + charge)/2: 0.375 at no charge, 0.625 for bots and 0.875 at
		// full charge.
		damage = damage * (3/4.0f + chargeModifier) / 2;
	}
	
	void Update () {
		if (travellingToCharacter) {
			// Accumulates only while the projectile is returning.
			destroyBuffer += Time.deltaTime;	
		}
		if (networkView.isMine) {
			currentTimeActive += Time.deltaTime;
			UpdateSpellDirection();
			// While outbound, a non-zero steering vector from the spell manager replaces the
			// direction and turns the owner's aim with it; once returning, homing takes over.
			if (gameObject.GetComponent<_SpellManager>().movementVector != Vector3.zero && !travellingToCharacter) {
				movementVector = gameObject.GetComponent<_SpellManager>().movementVector;
				owner.GetComponent<GameAIScript>().gunLookAtPosition = owner.transform.position + movementVector * 100;
			}
			CheckSpellLifetime();
		}
	}
	
	void FixedUpdate () {
		if (!networkView.isMine) {
			return;
		}
		UpdateSpellPosition();
	}
	
	void UpdateSpellDirection() {
		// UpdateSpellPosition decreases range, and reaching zero starts the return trip; it also
		// marks terrain as hit, so the next terrain contact after the buffer destroys the
		// projectile.
		if (range <= 0) {
			travellingToCharacter = true;
			hasHitTerrain = true;
		}
		
		if (travellingToCharacter) {
			pointToTravelTo = owner.transform.position;
			movementVector = Vector3.Normalize(pointToTravelTo - transform.position);
		}
		if (Vector3.Distance(owner.transform.position, transform.position) < 2.0f && travellingToCharacter) {
			DestroyProjectile();
		}
	}
	
	void OnTriggerEnter(Collider other) {
		DestroyOnTerrain(other);
		DestroyOnPlayer(other);
	}
	
	void ScaleAttributes() {
		if (gameObject.networkView.isMine) {
			int spellRank = gameObject.GetComponent<_SpellManager>().spellRank;
			// Each rank multiplies damage, range and lifetime by 1.05, e.g. rank 4 gives about
			// 1.2155.
			float rankMultiplier = Mathf.Pow(1.05f, spellRank);
			damage *= rankMultiplier;
			range *= rankMultiplier;
			lifetime *= rankMultiplier;
			damage *= owner.GetComponent<GameAIScript>().damageModifier;
		}
	}
	
	void DestroyOnTerrain(Collider other) {
		if (!networkView.isMine) {
			return;
		}
		if (other.tag == "Terrain") {
			if (hasHitTerrain) {
				if (destroyBuffer > 0.1f) {
					Debug.Log("Should be destroyed!");
					DestroyProjectile();
					Instantiate(explosionEffect, transform.position, Quaternion.identity);
				}
			}
			else {
				// Steps back one frame of movement out of the terrain before turning around.
				transform.position -= movementVector * speed * Time.deltaTime;
				hasHitTerrain = true;
				travellingToCharacter = true;
			}
		}
	}
	
	void DestroyOnPlayer(Collider other) {
		if (other.tag == "NetworkAvatar") {
			GameAIScript hittingPlayerScript = other.GetComponent<GameAIScript>();
			GameAIScript ownerScript = owner.GetComponent<GameAIScript>();
			if (!networkView.isMine) {
				return;
			}
			// Teammates, including the owner, are ignored, and an enemy hit does not destroy the
			// projectile, so it keeps flying.
			if (hittingPlayerScript.teamID == ownerScript.teamID) {
				return;
			}
			// Hit the player!
			other.networkView.RPC("HitPlayer", RPCMode.All,
				damage, classID, ownerScript.playerID);
			MetricsData.scorchingBoomarangHits++;
			MetricsData.scorchingBoomarangDamage += damage;
			Instantiate(explosionEffect, transform.position, Quaternion.identity);
		}
	}
	
	/// <summary>
	/// The flag stops a second Network.Destroy when several destroy paths fire close together.
	/// </summary>
	void DestroyProjectile() {
		if (!isDestroyed) {
			isDestroyed = true;
			Network.Destroy(gameObject);
		}
	}
	
	void UpdateSpellPosition() {
		if (travellingToCharacter) {
			transform.position += movementVector * speed * Time.deltaTime;
		}
		else {
			// Outbound movement adds playerBoostMovement, while the return trip uses only the
			// homing vector.
			transform.position += movementVector * speed * Time.deltaTime + playerBoostMovement * Time.deltaTime;
		}
		// Range shrinks by speed times deltaTime each step, not counting the boost.
		range -= Vector3.Magnitude(movementVector * speed * Time.deltaTime);
	}
	
	void CheckSpellLifetime() {
		if (currentTimeActive >= lifetime) {
			DestroyProjectile();
		}
	}
	
	void CalculateSpellDirection() {
		Vector3 myPosition = this.gameObject.transform.position;
    	Vector3 screenMousePosition;
    	// Using the negated camera z as depth puts the unprojected point on the z = 0 plane for a
    	// camera looking along +z.
    	screenMousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1);
    	Vector3 clickPosition = Camera.main.ScreenToWorldPoint(screenMousePosition);
    	clickPosition.z = 0;
		pointToTravelTo = clickPosition;
		// A direction set before Start takes precedence over the mouse position.
		if (movementVector == Vector3.zero) {
    		movementVector = clickPosition - myPosition;
		}
    	movementVector.Normalize();
		transform.RotateAround(new Vector3(0, 0, 1), Mathf.Atan2(movementVector.y, movementVector.x));
	}
	
	public override string ToString() {
		string returnString =  
			"Scorching Boomarang" + 
			"\n\n" +
			"Fires a flaming boomarang in the given direction. " +
			"When it reaches its destination, it will travel back to the player. " +
			"Enemies hit suffer damage.";
		int spellRank = gameObject.GetComponent<_SpellManager>().spellRank;
		float rankMultiplier = Mathf.Pow(1.05f, spellRank);
		// The display applies the 1.05-per-rank factor and the local player's damage modifier,
		// then shows ten times the value, truncated.
		float displayDamage = damage * rankMultiplier;
		displayDamage *= GLOBALS.player.GetComponent<GameAIScript>().damageModifier;
		returnString += "\n";
		returnString += "\nDamage Per Hit: " + ((int)(10 * displayDamage));
		return returnString;
	}
}
