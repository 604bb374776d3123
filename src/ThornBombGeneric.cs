/*
 * Drives a bomb that flies toward the clicked point and bursts into a ring of thorn projectiles.
 * Start copies owner, team and class from the _SpellManager, aims at the mouse and scales stats by
 * the owner's level. On the local instance it then adjusts thorn count and damage for charge.
 * Update watches the distance to the target point and bursts once that distance starts growing,
 * which means the point was passed; terrain or any other player's avatar also trigger the burst.
 * SpawnThorns network-instantiates evenly spaced thorns carrying the bomb's thorn stats, team and
 * owner, while timing out removes the bomb without a burst.
 */
using UnityEngine;

public class ThornBombGeneric : MonoBehaviour {
	public float bombRange;
	public float bombSpeed;
	public float bombLifetime;
	public float thornDamage;
	public float thornRange;
	public float thornSpeed;
	public float thornLifetime;
	public int thornsToSpawn;
	public GameObject thornObject;
	public int teamID;
	public int classID;
	
	public Vector3 movementVector = new Vector3(0,0,0);
	private Vector3 pointToTravelTo;
	/// <summary>
	/// Last measured distance to the target point; the starting 1000 is the first value compared
	/// against.
	/// </summary>
	private float distanceToTarget = 1000;
	
	public GameObject owner;
	private float currentTimeActive;
	private Vector3 playerBoostMovement;
	private bool isDestroyed;
	
	void Start () {
		owner = gameObject.GetComponent<_SpellManager>().owner;
		teamID = gameObject.GetComponent<_SpellManager>().teamID;
		classID = gameObject.GetComponent<_SpellManager>().classID;
		CalculateSpellDirection();
		ScaleAttributes();
		if (!networkView.isMine) {
			return;
		}
		MetricsData.thornBombCasts++;
		// Calculate Charge time
		float chargeModifier = 0.5f;
		if (!gameObject.GetComponent<_SpellManager>().owner.GetComponent<GameAIScript>().isBot) {
			PowerSpellCharge scriptRef =  GameObject.FindGameObjectWithTag("SpellCharger").GetComponent<PowerSpellCharge>();
			scriptRef.isCharging = false;
			chargeModifier = scriptRef.currentChargeTime / scriptRef.maxChargeTime;
		}
		// Calc Charge times
		thornsToSpawn = (int)(thornsToSpawn * ((1+chargeModifier) / 2));
		// The factor (3 + charge)/4 runs from 0.75 to 1.0, and the owner's damage modifier is
		// applied after it.
		thornDamage *= (3 + chargeModifier) / 4;
		thornDamage *= owner.GetComponent<GameAIScript>().damageModifier;
		playerBoostMovement = owner.GetComponent<MovementController>().velocity;
	}
	
	void Update () {
		if (networkView.isMine) {
			currentTimeActive += Time.deltaTime;
			// Checked before the lifetime, so a bomb that passes its target in the same frame it
			// times out still bursts.
			CheckForDestroy();
			CheckSpellLifetime();
			if (gameObject.GetComponent<_SpellManager>().movementVector != Vector3.zero) {
				movementVector = gameObject.GetComponent<_SpellManager>().movementVector;
				owner.GetComponent<GameAIScript>().gunLookAtPosition = owner.transform.position + movementVector * 100;
			}
		}	
	}
	
	void FixedUpdate () {
		if (!networkView.isMine) {
			return;
		}
		UpdateSpellPosition();
	}
	
	void CheckForDestroy() {
		float distanceTo = Vector3.Distance(transform.position, pointToTravelTo);
		// A distance larger than last frame's means the point was passed, e.g. 0.4 then 0.6
		// triggers the burst.
		if (distanceTo > distanceToTarget)  {
			SpawnThorns();
			DestroyProjectile();
		}
		distanceToTarget = distanceTo;
	}
	
	void SpawnThorns() {
		Debug.Log("Called");
		// Spacing angle in radians, e.g. 6 thorns are 60° apart starting along +x; with zero
		// thorns the loop does not run.
		float radianDivisions = (2 * Mathf.PI) / thornsToSpawn;
		for (int i = 0; i < thornsToSpawn; i++) {
			Vector3 newMovementVector = new Vector3(Mathf.Cos(radianDivisions * i), Mathf.Sin(radianDivisions * i), 0);
			GameObject spawnedThorn = (GameObject)(Network.Instantiate(thornObject, transform.position, Quaternion.identity, 0));
			SpawnedThorn thornScript = spawnedThorn.GetComponent<SpawnedThorn>();
			thornScript.damage = thornDamage;
			thornScript.range = thornRange;
			thornScript.lifetime = thornLifetime;
			thornScript.speed = thornSpeed;
			thornScript.owner = owner;
			thornScript.movementVector = newMovementVector;
			thornScript.classID = classID;
			thornScript.teamID = teamID;
			// Called after the direction is set so the rotation matches it.
			thornScript.RotateProjectileToMovement();
		}
	}
	
	
	void OnTriggerEnter(Collider other) {
		DestroyOnTerrain(other);
		DestroyOnPlayer(other);
	}
	
	void ScaleAttributes() {
		if (networkView.isMine) {
			// Get player level
			GameObject playerObject = owner;
			GameAIScript charPlayerScript = playerObject.GetComponent<GameAIScript>();
			// Each owner level multiplies by 1.08, e.g. level 5 gives about 1.469. This runs
			// before Start's charge step, so the rank's extra thorns are scaled by charge too.
			float playerRankEffect = Mathf.Pow(1.08f, charPlayerScript.playerLevel);
			// Spell Rank
			int spellRank = gameObject.GetComponent<_SpellManager>().spellRank;
			bombRange *= playerRankEffect;
			bombLifetime *= playerRankEffect;
			thornDamage *= playerRankEffect;
			thornRange *= playerRankEffect;
			thornSpeed *= playerRankEffect;
			thornLifetime *= playerRankEffect;
			thornsToSpawn += spellRank;
		}
	}
	
	void DestroyOnTerrain(Collider other) {
		if (!networkView.isMine) {
			return;
		}
		if (other.tag == "Terrain") {
			Debug.Log("Terrain Hit!");
			SpawnThorns();
			DestroyProjectile();
		}
	}
	
	void DestroyOnPlayer(Collider other) {
		if (other.tag == "NetworkAvatar") {
			if (!networkView.isMine) {
				return;
			}
			GameAIScript hittingPlayerScript = other.GetComponent<GameAIScript>();
			GameAIScript ownerScript = owner.GetComponent<GameAIScript>();
			// Only the caster's own avatar is skipped, so teammates also set the bomb off.
			if (hittingPlayerScript.playerID == ownerScript.playerID) {
				return;
			}
			SpawnThorns();
			DestroyProjectile();
		}
	}
	
	void DestroyProjectile() {
		if (!isDestroyed) {
			isDestroyed = true;
			Network.Destroy(gameObject);
		}
	}

	void UpdateSpellPosition() {
		// Moves at bombSpeed plus the caster's velocity captured in Start.
		transform.position += movementVector * bombSpeed * Time.deltaTime + playerBoostMovement * Time.deltaTime;
	}
	
	void CheckSpellLifetime() {
		// Timing out removes the bomb without spawning thorns.
		if (currentTimeActive >= bombLifetime) {
			DestroyProjectile();
		}
	}
	
	void CalculateSpellDirection() {
		Vector3 myPosition = this.gameObject.transform.position;
    	Vector3 screenMousePosition;
    	screenMousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1);
    	Vector3 clickPosition = Camera.main.ScreenToWorldPoint(screenMousePosition);
    	clickPosition.z = 0;
		pointToTravelTo = clickPosition;
		if (movementVector == Vector3.zero) {
    		movementVector = clickPosition - myPosition;
		}
    	movementVector.Normalize();
		transform.RotateAround(new Vector3(0, 0, 1), Mathf.Atan2(movementVector.y, movementVector.x));
	}
	
	public override string ToString() {
		string returnString =  
			"Thorn Bomb" + 
			"\n\n" +
			"Fires a bomb at the given location. " +
			"If it hits a target (or reaches its destination) " +
			"it will fire damaging thorns out in all directions.";
		GameObject playerObject = GLOBALS.player;
		GameAIScript charPlayerScript = playerObject.GetComponent<GameAIScript>();
		float playerRankEffect = Mathf.Pow(1.08f, charPlayerScript.playerLevel);
		// Spell Rank
		int spellRank = gameObject.GetComponent<_SpellManager>().spellRank;
		// The tooltip applies level scaling and rank to the base values but not charge or the
		// damage modifier; damage is shown as ten times the value, truncated.
		float modifiedThornDamage = thornDamage * playerRankEffect;
		int modifiedNumThorns = thornsToSpawn + spellRank;
		returnString += "\n";
		returnString += "\nThorn Damage: " + (int)(10 * modifiedThornDamage) + ".";
		returnString += "\nNumber of Thorns: " + modifiedNumThorns + ".";
		return returnString;
	}
}
