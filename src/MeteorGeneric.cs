/*
 * A charged meteor projectile: on spawn it copies owner, team and class from its _SpellManager and
 * aims at the mouse cursor in the z = 0 plane, and on the owning peer it scales damage by rank and
 * charge. The owner then moves it each physics step and redirects it whenever the manager supplies
 * a new movement vector. On touching terrain or a non-allied avatar it deals falloff damage to
 * every enemy avatar within aoeRange before exploding. Lifetime expiry or impact destroys it once
 * over the network.
 */
using UnityEngine;

public class MeteorGeneric : MonoBehaviour {
	
	public float damage;
	public float range;
	public float speed;
	public float lifetime;
	public float aoeRange;
	
	public Transform explosionEffect;
	
	public int teamID;
	public int classID;
	
	public GameObject owner;
	
	private float currentTimeActive = 0;
	
	public Vector3 movementVector = new Vector3(0,0,0);
	bool isDestroyed;
	
	void Start () {
	
		owner = gameObject.GetComponent<_SpellManager>().owner;
		teamID = gameObject.GetComponent<_SpellManager>().teamID;
		classID = gameObject.GetComponent<_SpellManager>().classID;
		
		CalculateSpellDirection();
		ScaleAttributes();
		
		if (!networkView.isMine){
			return;
		}
		
		MetricsData.meteorCasts++;
		
		// Bots keep a fixed half charge; for a player, the charge is the fraction of maxChargeTime
		// held, and the charger stops charging once the meteor is cast.
		float chargeModifier = 0.5f;
		
		if (!gameObject.GetComponent<_SpellManager>().owner.GetComponent<GameAIScript>().isBot) { 
			
			PowerSpellCharge charger = GameObject.FindGameObjectWithTag("SpellCharger").GetComponent<PowerSpellCharge>();
			
			charger.isCharging = false;
			
			chargeModifier = charger.currentChargeTime / charger.maxChargeTime;
			
		}
		
		// Charges of 0, 0.5 and 1 scale aoeRange by 0.5, 0.75 and 1, and damage by 0.5, 0.625 and
		// 0.75. This is applied after the rank scaling in ScaleAttributes.
		aoeRange*= ((1+chargeModifier) / 2);
		damage *= ((2+chargeModifier) / 4);
		
	}
	
	void Update () {
	
		if (!networkView.isMine){
			return;
		}
		
		currentTimeActive += Time.deltaTime;
		
		if (gameObject.GetComponent<_SpellManager>().movementVector != Vector3.zero)
			{
				movementVector = gameObject.GetComponent<_SpellManager>().movementVector;
				owner.GetComponent<GameAIScript>().gunLookAtPosition = owner.transform.position + movementVector*100;
				
			}
		
		CheckSpellLifetime();
		
		gameObject.transform.RotateAround(new Vector3(0, 0, 1), Time.deltaTime*4);
	}
	
	void FixedUpdate()
	{
		
		if (!networkView.isMine){
			return;
		}
		
		UpdateSpellPosition();
	}
	
	void OnTriggerEnter(Collider other)
	{
		DestroyOnTarget(other);
	}
	
	void ScaleAttributes() {
		
		if (!gameObject.networkView.isMine){
			return;	
			}
		
		int rank = gameObject.GetComponent<_SpellManager>().spellRank;
		
		// Rank scaling: rank 3 adds 2.6 damage, then multiplies damage, range and lifetime by
		// 1.03^3, about 1.093; the owner's damageModifier applies last.
		float strengthRank = Mathf.Pow(1.03f, rank);
		
		damage += 1.3f*(rank-1);
		damage*=strengthRank;
		range*=strengthRank;
		lifetime*=strengthRank;
		
		damage *= owner.GetComponent<GameAIScript>().damageModifier;
	}
	
	void DestroyOnTarget(Collider other) {
	
		if (!gameObject.networkView.isMine){
			return;	
			}
		
		if (other.tag == "Terrain" || other.tag == "NetworkAvatar") {
			
			GameAIScript ownerAI = owner.GetComponent<GameAIScript>();
			
			GameAIScript otherAI = other.GetComponent<GameAIScript>();
			
			// Terrain has no GameAIScript, so only a direct hit on an ally is ignored; the meteor
			// passes through it without exploding.
			if (otherAI != null)
				if (otherAI.teamID == ownerAI.teamID) {
					
					return;
				}
			
			GameObject[] avatars = GameObject.FindGameObjectsWithTag("NetworkAvatar");
			
			for (int i = 0; i < avatars.Length; i++) {
				if (teamID != avatars[i].GetComponent<GameAIScript>().teamID) {
					
					float distance = Vector3.Distance(avatars[i].transform.position, transform.position);
					
					if(distance < aoeRange) {
						
						GameAIScript otherAvatarAI = avatars[i].GetComponent<GameAIScript>();
						
						// Linear falloff: damage 20, aoeRange 10 and distance 4 give 20 * 0.6 =
						// 12, and an avatar near the edge takes almost none. This area pass
						// compares against the teamID field, not the owner's AI team.
						float newDamage = damage * (1 - (distance / aoeRange));
						
						ownerAI.PerformDamageReaction(newDamage);
						avatars[i].networkView.RPC("HitPlayer", RPCMode.All, newDamage, classID, ownerAI.playerID);
						MetricsData.meteorHits++;
						MetricsData.meteorDamage+=newDamage;
						otherAvatarAI.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;
					}
				}
			}
			
			Network.Instantiate(explosionEffect, transform.position, Quaternion.identity, 0);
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
		
		transform.position += movementVector * speed * Time.deltaTime;
	}
	
	void CheckSpellLifetime() {
		
		if (currentTimeActive >= lifetime) {
			DestroyProjectile();
		}
	}
	
	void CalculateSpellDirection() {
		
		Vector3 myPosition = gameObject.transform.position;
		
		// Using the negated camera z as the depth puts the unprojected cursor near z = 0, where
		// the meteor travels; z is then flattened and the vector normalized.
		Vector3 screenPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1);
		Vector3 worldPosition = Camera.main.ScreenToWorldPoint(screenPosition);
		worldPosition.z = 0;
		
		movementVector = worldPosition - myPosition;
		movementVector.Normalize();
	}
	
	public override string ToString (){
		
		// Repeats the rank scaling on the current damage and applies the local player's
		// damageModifier. Charge is not included, and the shown value is damage * 10 truncated.
		int rank = gameObject.GetComponent<_SpellManager>().spellRank;
		
		float strengthRank = Mathf.Pow(1.03f, rank);
		
		float newDmg = damage + 1.3f*(rank-1);
		newDmg*=strengthRank;
		newDmg *= GLOBALS.player.GetComponent<GameAIScript>().damageModifier;
		
		string stringRep = "Meteor\n\nFires a meteor which will explode when it hits terrain or a player. Nearby players will take damage based on their proximity to the blast.";
		stringRep += "\n";
		
		stringRep += "\nDamage: " + (int)(newDmg*10);
		
		
		return stringRep;
	}
}
