using UnityEngine;

/// <summary>
/// Water blast aimed at the mouse that pushes the owner the opposite way. On an enemy hit it deals
/// damage and knocks the enemy along the blast direction.
/// </summary>
public class WaterJetpackUtility : MonoBehaviour {
	public float damage;
	public float range;
	public float speed;
	public float lifetime;
	public float pushbackSpeed;
	public Transform explosionEffect;
	
	public Vector3 movementVector = new Vector3(0,0,0);
	
	public GameObject owner;
	float currentTimeActive;
	
	Vector3 playerBoostMovement;
	
	bool isDestroyed;
	
	// Use this for initialization
	void Start () {
	
		if(!gameObject.networkView.isMine){
			return;
		}
	
		MetricsData.tidalBoost++;
		
		//store a reference to the owner of this spell
		owner = gameObject.GetComponent<_SpellManager>().owner;
		
		//calculate the init movement vector
		CalculateSpellDirection();
		// Direction must be known and pushbackSpeed scaled before the owner's pushback is computed
		// below.
		ScaleAttributes();
		
		//calculate the pushback movement
		Vector3 movement = -movementVector*pushbackSpeed;
		movement.z = 0;
		
		//get the player movement controller
		owner.GetComponent<MovementController>().velocity = owner.GetComponent<MovementController>().velocity + movement;
        
		playerBoostMovement = owner.GetComponent<MovementController>().velocity;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!gameObject.networkView.isMine){
			return;
		}
	
		//increment the amount of time this spell has been active
		currentTimeActive = currentTimeActive + Time.deltaTime;
		
		//update the position of this spell projectile
		UpdateSpellPosition();
		
		//check for destruction
		CheckSpellLifetime();
	}
	
	void OnTriggerEnter(Collider other){
		
		if(!gameObject.networkView.isMine){
			return;
		}
		
		//check for destruction on terrain
		DestroyOnTerrain(other);
		//check for destruction on player
		DestroyOnPlayer(other);
	}
	
	void ScaleAttributes(){
		//scale spell bonuses with spell level
		int spellLvl = gameObject.GetComponent<_SpellManager>().spellRank;
		
		//increase the pushback speed of the spell
		pushbackSpeed = pushbackSpeed + 15*(spellLvl-1);
		
		//scale the base values of the spell
		float multiplier = Mathf.Pow(1.08f, spellLvl);
		damage = damage*multiplier;
		range = range*multiplier;
		speed = speed*multiplier;
		lifetime = lifetime*multiplier;
		
		damage *= owner.GetComponent<GameAIScript>().damageModifier;
	}
	
	void DestroyOnTerrain(Collider other){
		//check for collision logic
			
		if(other.tag == "Terrain"){
		
			//handle proper collision
			DestroyProjectile();
		}
	}
	
	void DestroyOnPlayer(Collider other){
		
		if(other.tag != "NetworkAvatar"){
		
			return;
		}
		
		if(!gameObject.networkView.isMine){
		
			return;
		}
	
		GameAIScript piScript = owner.GetComponent<GameAIScript>();
		GameAIScript otherScript = other.GetComponent<GameAIScript>();
		if(piScript.teamID != otherScript.teamID){
		
        	piScript.PerformDamageReaction(damage);
        	other.networkView.RPC("HitPlayer", RPCMode.All, damage, piScript.classID, piScript.playerID);
			otherScript.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;
			// Knockback runs along the blast direction, pushing the enemy away from the caster.
			other.networkView.RPC("ApplyKnockback", RPCMode.All, movementVector*pushbackSpeed);
				
			DestroyProjectile();
		}
	}
	
	void DestroyProjectile(){
		
		// The explosion is inside the guard, so only one spawns per blast.
		if(!isDestroyed){
			
			isDestroyed = true;
			
			Network.Instantiate(explosionEffect, transform.position, Quaternion.identity,0);
			Network.Destroy(gameObject);
		}
	}
	
	void UpdateSpellPosition(){
		transform.position = transform.position + movementVector*speed*Time.deltaTime;
	}
	
	void CheckSpellLifetime(){
		//destroy the projectile if its existed past it's time limit
		if(currentTimeActive >= lifetime){
			DestroyProjectile();
		}
	}
	
	void CalculateSpellDirection(){
		//calculate spell movement direction from player position
		Vector3 spellPosition = gameObject.transform.position;
		
		Vector3 mousosLoc = new Vector3(
				Input.mousePosition.x, Input.mousePosition.y, (Camera.main.transform.position.z * -1)   );
		
		Vector3 targetPoint = Camera.main.ScreenToWorldPoint(mousosLoc);
		
		if(movementVector == Vector3.zero){
			
			movementVector = targetPoint - spellPosition;
		}
		// z is cleared after subtraction, which keeps the direction in the 2D plane whatever the
		// mouse point's depth.
		movementVector.z = 0;
		movementVector.Normalize();
	}
	
	//return a struing to be given as this spell's tooltip
	public override string ToString(){
		string toReturn = "Tidal Boost\n\nFires a massive burst of water at the given location, shooting the player back in the opposite direction.";
		
		//calculate scaled damages	
		int spellLvl = gameObject.GetComponent<_SpellManager>().spellRank;
		
		float multiplier = Mathf.Pow(1.08f, spellLvl);
		float tempPushbackSpeed = pushbackSpeed + 15*(spellLvl-1);
		
		float tempDamage = damage*multiplier;
		tempDamage *= GLOBALS.player.GetComponent<GameAIScript>().damageModifier;

		toReturn += "\n";
		// Damage is shown times 10 and truncated.
		toReturn += "\nDamage: " + (int)(tempDamage*10) + ".";
		toReturn += "\nKickback Speed: " + tempPushbackSpeed + ".";
		return toReturn;
	}
	
}
