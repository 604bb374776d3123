/*
 * Drives a gravity-affected snowball moved by a CharacterController, whose damage scales with its
 * speed at the moment of impact. On the local instance, Start hides it at zero scale, aims it from
 * the mouse, applies rank and charge scaling, ignores the owner's collider and sets the launch
 * velocity. FixedUpdate grows it back to its prefab scale, applies gravity, moves it in the z = 0
 * plane and destroys it on timeout or when it nearly stops. OnCollision deals speed-based damage
 * to enemy avatars and then removes the snowball.
 */
using UnityEngine;

public class SnowballGeneric : MonoBehaviour {

	public float damagePerSpeed;
	public float speed;
	public float gravity;
	public float startupPush;
	public float lifetime;
	public GameObject explosionEffect;
	
	private Vector3 movementVector;
	private CharacterController controller;
	private float currentLifetime;
	/// <summary>
	/// Set to the launch velocity, then integrated each physics step; its magnitude at impact sets
	/// the damage.
	/// </summary>
	public Vector3 velocity;
	private Vector3 previousPosition;
	private Vector3 playerBoostMovement;
	
	public Collider objCollider;
	/// <summary>
	/// Scale saved from the prefab, restored gradually after Start zeroes it.
	/// </summary>
	public Vector3 initScale;
	private bool isDestroyed;
	
	void Start () {
		if (!networkView.isMine) {
			return;
		}
		initScale = gameObject.transform.localScale;
		// Starts invisible, and FixedUpdate grows it back.
		gameObject.transform.localScale = Vector3.zero;
		MetricsData.snowballCasts++;
		// Calculate Direction
		CalculateSpellDirection();
		Vector3 myPosition = transform.position;
		transform.position = myPosition;
		ScaleAttributes();
		// Calculate Charge time
		float chargeModifier = 0.5f;
		if (!gameObject.GetComponent<_SpellManager>().owner.GetComponent<GameAIScript>().isBot) {
			PowerSpellCharge scriptRef =  GameObject.FindGameObjectWithTag("SpellCharger").GetComponent<PowerSpellCharge>();
			scriptRef.isCharging = false;
			chargeModifier = scriptRef.currentChargeTime / scriptRef.maxChargeTime;
		}
		// Keeps the snowball from colliding with its caster.
		Physics.IgnoreCollision(objCollider, gameObject.GetComponent<_SpellManager>().owner.collider);
		// Calc Charge times
		startupPush *= (1+chargeModifier)/2;
		lifetime *= (1+chargeModifier)/2;
		velocity = movementVector * startupPush;
		Debug.Log(velocity);
		// Player boost
		playerBoostMovement = gameObject.GetComponent<_SpellManager>().owner.GetComponent<MovementController>().velocity;
	}
	
	void ScaleAttributes() {
		if (!gameObject.networkView.isMine) {
			return;
		}
		int spellRank = gameObject.GetComponent<_SpellManager>().spellRank;
		// Rank adds linearly, e.g. rank 3 adds 0.03 damage per speed, 6 push and 0.6 s lifetime.
		damagePerSpeed += 0.01f * spellRank;
		startupPush += 2 * spellRank;
		lifetime += 0.2f * spellRank;
		damagePerSpeed *= gameObject.GetComponent<_SpellManager>().owner.GetComponent<GameAIScript>().damageModifier;
	}
	
	void FixedUpdate () {
		if (!networkView.isMine) {
			return;
		}
		Vector3 moveDistance;
		Vector3 currentScale = transform.localScale;
		if (currentScale.x < initScale.x) {
			// Grows 20.5 units per second on each axis until x reaches the saved scale, and may
			// pass it by up to one step.
			transform.localScale += new Vector3(Time.deltaTime * 20.5f, Time.deltaTime * 20.5f, Time.deltaTime * 20.5f);
		}
		velocity.y += gravity * Time.deltaTime;
		moveDistance = velocity * Time.deltaTime; 
		// The controller is fetched on the first step, so that step moves nothing.
		if (controller == null) {
			controller = gameObject.GetComponent<CharacterController>();
		}
		else {
			controller.Move(moveDistance + playerBoostMovement * Time.deltaTime);
		}
		// Pins the snowball to the z = 0 plane after the controller moves it.
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
		// Landing cancels downward velocity so gravity does not build up while grounded.
		if (controller.isGrounded && velocity.y < 0) {
			velocity.y = 0;
		}
		currentLifetime += Time.deltaTime;
		// Destroy Checks
		if (currentLifetime >= lifetime) {
			DestroyProjectile();
		}
		// Moving less than deltaTime/2 in one step, e.g. under 0.01 units at 0.02 s, counts as
		// stopped and removes the snowball.
		if (Vector3.Distance(previousPosition, transform.position) < Time.deltaTime / 2) {
			DestroyProjectile();
		}
		previousPosition = transform.position;
	}
	
	public void OnCollision(Collider other) {
		if (!networkView.isMine) {
			return;
		}
		if (other.tag != "NetworkAvatar") {
			return;
		}
		// Calculate this player
		GameAIScript hittingPlayerScript = gameObject.GetComponent<_SpellManager>().owner.GetComponent<GameAIScript>();
		GameAIScript charPlayerScript = other.gameObject.GetComponent<GameAIScript>();
		// Get damage from script
		float damageToDeal = damagePerSpeed * Vector3.Magnitude(velocity);
		damageToDeal *= 0.45f;
		// Only enemies take damage; touching a teammate leaves the snowball flying.
		if (hittingPlayerScript.teamID != charPlayerScript.teamID) {
			hittingPlayerScript.PerformDamageReaction(damageToDeal);
			// Marks the victim so the caster can receive assist credit.
			charPlayerScript.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;
			// Hit the player!
			other.networkView.RPC("HitPlayer", RPCMode.All,
				damageToDeal, 0, hittingPlayerScript.playerID);
			MetricsData.snowballHits++;
			MetricsData.snowballDamage += damageToDeal;
			DestroyProjectile();
		}
	}
	
	void DestroyProjectile() {
		if (!isDestroyed) {
			isDestroyed = true;
			// The explosion is network-instantiated before the snowball is removed, and the flag
			// lets this happen once.
			Network.Instantiate(explosionEffect, transform.position, Quaternion.identity, 0);
			Network.Destroy(gameObject);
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
	}
	
	public override string ToString() {
		string returnString =  
			"Snowball" + 
			"\n\n" +
			"Launches a snowball at the given location. " +
			"Enemies hit suffer damage based on the speed of the snowball at the time.";
		int spellRank = gameObject.GetComponent<_SpellManager>().spellRank;
		// The tooltip shows the ranked launch push as speed and push times damage per speed as
		// damage, without the charge or 0.45 factors.
		float modifiedDamageMod = damagePerSpeed + (0.01f * spellRank);
		float modifiedStartup = startupPush + (2 * spellRank);
		modifiedDamageMod *= GLOBALS.player.GetComponent<GameAIScript>().damageModifier;
		float displayDamage = modifiedStartup * modifiedDamageMod;
		returnString += "\n";
		returnString += "\nDamage: " + (int)(10 * displayDamage) + ".";
		returnString += "\nSpeed: " + modifiedStartup + ".";
		return returnString;
	}
	
}
