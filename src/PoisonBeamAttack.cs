using UnityEngine;

/// <summary>
/// Projectile that moves along its direction plus the owner's velocity at cast time. On an enemy
/// hit it deals initial damage and a stacking poison DOT.
/// </summary>
public class PoisonBeamAttack : MonoBehaviour {
	public float range;
	public float speed;
	public float lifetime;
	public float initialDamage;
	public float dotDamagePerSecond;
	public float dotDuration;
	public int maxStacks;
	public Transform explosionEffect;
	
	public Vector3 movementVector = new Vector3(0,0,0);
	
	public GameObject owner;
	float currentTimeActive;
	
	public int teamID;
	public int classID;
	
	Vector3 playerBoostMovement;
	
	bool isDestroyed;
	
	// Use this for initialization
	void Start () {
		
		if(networkView.isMine){
		
			MetricsData.poisonBeamCasts++;
		}
		
		//store a reference to the owner of this spell
		owner = gameObject.GetComponent<_SpellManager>().owner;
		teamID = gameObject.GetComponent<_SpellManager>().teamID;
		classID = gameObject.GetComponent<_SpellManager>().classID;
		
		//calculate the init movement vector
		CalculateSpellDirection();
		
		
		
		ScaleAttributes();
		
		//store the original movement of the player so drifting can be calculated (only the owner moves it)
		if(networkView.isMine){
			playerBoostMovement = owner.GetComponent<MovementController>().velocity;
		}
	}
	
	void ScaleAttributes(){
		
		if(!gameObject.networkView.isMine){
		
			return;
		}
		
		//scale spell bonuses with spell level
		int spellLvl = gameObject.GetComponent<_SpellManager>().spellRank;
		
		// At rank 1 the additive terms are zero. At rank 3 an initial damage of 1 becomes (1 +
		// 0.04) * 1.03^3 ≈ 1.136 before the modifier.
		float multiplier = Mathf.Pow(1.03f, spellLvl);
		initialDamage = initialDamage + (.02f*(spellLvl-1));
		initialDamage = initialDamage*multiplier;
        initialDamage *= owner.GetComponent<GameAIScript>().damageModifier;
        
		dotDamagePerSecond = dotDamagePerSecond + (.03f*(spellLvl-1));
		dotDamagePerSecond = dotDamagePerSecond*multiplier;
		dotDamagePerSecond *= owner.GetComponent<GameAIScript>().damageModifier;

		range = range*multiplier;
		lifetime = lifetime*multiplier;
	}
	
	// Update is called once per frame
	void Update () {
		if(!networkView.isMine){
			return;
		}
		
		//increment the amount of time this spell has been active
		currentTimeActive = currentTimeActive + Time.deltaTime;
		
		//handle scope usage
		if(gameObject.GetComponent<_SpellManager>().movementVector != Vector3.zero)
    	{
        	//store the control given from spell scope
        	movementVector = gameObject.GetComponent<_SpellManager>().movementVector;
        	//calculate the spell scope position to be displayed
        	owner.GetComponent<GameAIScript>().gunLookAtPosition = owner.transform.position + movementVector*100;
		}
		
		//check for destruction
		CheckSpellLifetime();
	}

	/// <summary>
	/// Movement happens here, where Time.deltaTime returns the fixed timestep.
	/// </summary>
	void FixedUpdate(){
	
		if(!networkView.isMine){
			return;
		}
	
		//update the position of this spell projectile
		UpdateSpellPosition();
	}
	
	void OnTriggerEnter(Collider other){
		
		if(!networkView.isMine){
			return;
		}
	
		//check for destruction on terrain
		DestroyOnTerrain(other);
		//check for destruction on player
		DestroyOnPlayer(other);
	}
	
	void DestroyOnTerrain(Collider other){
		//check for collision logic
		
		if(other.tag == "Terrain"){
		
			//handle proper collision
			Network.Instantiate(
				explosionEffect, transform.position, Quaternion.identity,0);
			DestroyProjectile();
		}
	}
	
	void DestroyOnPlayer(Collider other){
		
		//check for collision with player
		if(other.tag != "NetworkAvatar"){
			
			return;
		}
	
		//only destroy on local player clients
		if(!gameObject.networkView.isMine){
			return;
		}
		
		GameAIScript piScript = owner.GetComponent<GameAIScript>();
		GameAIScript otherScript = other.GetComponent<GameAIScript>();
		
		if(piScript.teamID != otherScript.teamID){
			//handle destruction logic
        
			piScript.PerformDamageReaction(initialDamage + dotDamagePerSecond*(0.5f)*dotDuration);
			other.networkView.RPC("HitPlayer", RPCMode.All, initialDamage, piScript.classID, piScript.playerID);
			
			MetricsData.poisonBeamHits++;
			MetricsData.poisonBeamDamage += initialDamage + dotDamagePerSecond*0.5f*dotDuration;
			
            // maxStacks limits how many poison applications can stack on the target.
            other.networkView.RPC("AddDOT", RPCMode.All, "Poison", "Poisoned.",
                                  dotDuration, piScript.classID, dotDamagePerSecond,
                                  0, maxStacks, piScript.playerID, 15);
			
			otherScript.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;
		
			Network.Instantiate(
				explosionEffect, transform.position, Quaternion.identity,0);
			DestroyProjectile();
		}
    }

    void DestroyProjectile()
    {
        // Terrain and player checks both run in one trigger, and lifetime can fire too. This flag
        // keeps Network.Destroy to a single call.
        if (!isDestroyed)
        {
            isDestroyed = true;
            Network.Destroy(gameObject);
        }
	}
	
	void UpdateSpellPosition(){
		transform.position = transform.position + movementVector*speed*Time.deltaTime 
            + playerBoostMovement*Time.deltaTime;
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

        targetPoint.z = 0;
        
        // A direction preset before Start is kept. Only a zero vector is replaced by the mouse
        // direction.
        if(movementVector == Vector3.zero)
        {
        	movementVector = targetPoint - spellPosition;
        }
		movementVector.Normalize();
	}
	
	//return a struing to be given as this spell's tooltip
	public override string ToString(){
		string toReturn = "Poison Beam\n\nFires a continuous beam of poison at the target which deals damage over time to enemies hit. Successive hits increase the damage dealt.";
		return toReturn;
	}
}
