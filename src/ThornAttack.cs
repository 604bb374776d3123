using UnityEngine;

/// <summary>
/// Straight-flying thorn with no owner drift. On an enemy hit it sends damage over the network.
/// </summary>
public class ThornAttack : MonoBehaviour {
	
	public float damage;
	public float range;
	public float speed;
	public float lifetime;
	public Transform explosionEffect;
	
	public Vector3 movementVector = new Vector3(0,0,0);
	
	public GameObject owner;
	float currentTimeActive;
	
	public int teamID;
	public int classID;
	
	// Use this for initialization
	void Start () {
	
		// Non-owner clients return before owner and team are set. All thorn behaviour runs on the
		// owner.
		if(!gameObject.networkView.isMine){
			return;
		}
	
		//store a reference to the owner of this spell
		owner = gameObject.GetComponent<_SpellManager>().owner;
		
		teamID = gameObject.GetComponent<_SpellManager>().teamID;
		classID = gameObject.GetComponent<_SpellManager>().classID;
		
		//calculate the init movement vector
		CalculateSpellDirection();
		ScaleAttributes();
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
		
		if(!gameObject.networkView.isMine){
		
			return;
		}
		
		//scale spell bonuses with spell level
		int spellLvl = gameObject.GetComponent<_SpellManager>().spellRank;
		
		// At rank 3 a damage of 1 becomes (1 + 0.12) * 1.03^3 ≈ 1.224. No damage modifier is
		// applied here.
		float multiplier = Mathf.Pow(1.03f, spellLvl);
		damage = damage + (.06f*(spellLvl-1));
		
		range = range*multiplier;
		damage = damage*multiplier;
		lifetime = lifetime*multiplier;
	}
	
	void DestroyOnTerrain(Collider other){
		//check for collision logic
			
		if(other.tag == "Terrain"){
		
			//handle proper collision
			DestroyProjectile();
			// As on a player hit, the explosion is networked so every client sees it.
			Network.Instantiate(explosionEffect, transform.position, Quaternion.identity, 0);
		}
	}
	
	void DestroyOnPlayer(Collider other){
		
		if(!gameObject.networkView.isMine){
			return;
		}
	
		//check for collision with player 
		if(other.tag == "NetworkAvatar"){
			
			GameAIScript otherScript = other.GetComponent<GameAIScript>();
			GameAIScript ownerScript = owner.GetComponent<GameAIScript>();
			
			if(teamID != otherScript.teamID){
		
				ownerScript.PerformDamageReaction(damage);
                otherScript.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;
                // The class ID is sent as 0 here, not the owner's classID.
                other.networkView.RPC("HitPlayer", RPCMode.All, damage, 0, ownerScript.playerID);
				
				Network.Instantiate(explosionEffect, transform.position, Quaternion.identity,0);
				DestroyProjectile();
			}
		}
	}
	
	void DestroyProjectile(){
		Network.Destroy(gameObject);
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
		//since game is 2D, ignore the z movement
		targetPoint.z = 0;
		
		movementVector = targetPoint - spellPosition;
		movementVector.Normalize();
		transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(movementVector.y, movementVector.x) * Mathf.Rad2Deg, new Vector3(0, 0, 1));
		
	}

	//return a struing to be given as this spell's tooltip
	public override string ToString(){	
		//calculate scaled damages		
		_SpellManager spellMgr = gameObject.GetComponent<_SpellManager>();
		
		string totalDamage, manaCost;
		
		int temp;
		// The tooltip shows damage divided by cooldown, truncated. For example, 1.2 damage with a
		// 0.1 s cooldown shows 12. Cooldown must be nonzero.
		temp = (int)(damage/spellMgr.cooldown);
		totalDamage = temp.ToString();
		
		temp = (int)(spellMgr.manaCost/spellMgr.cooldown);
		manaCost = temp.ToString();
		
		return "Thorn Gun\n\nFires a barrage of thorns at the target location, dealing " + totalDamage + " damage per second.\n\n\tCost: " + manaCost + " mana per second.";
	}
}
