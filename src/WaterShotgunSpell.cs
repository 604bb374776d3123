/*
 * A water pellet projectile: on the owning peer, Start takes the owner from _SpellManager. The
 * pellet then flies along movementVector each physics step and ends after lifetime. On a trigger
 * it explodes against terrain or hits an avatar whose team differs from the owner's, and every
 * ending goes through one guarded network destroy.
 */
using UnityEngine;

public class WaterShotgunSpell : MonoBehaviour {
	
	public float damage;
	public float range;
	public float speed;
	public float lifetime;
	
	public Transform explosionEffect;
	public Vector3 movementVector;
	
	public GameObject owner;
	
	private float currentTimeActive = 0;
	
	public int teamID;
	public int classID;
	
	
	private bool isDestroyed;
	
	void Start () {
		
		if (!gameObject.networkView.isMine){
			return;	
			}
		
		owner = gameObject.GetComponent<_SpellManager>().owner;
		ScaleAttributes();
	}
	
	// Update is called once per frame
	void Update () {
		if (!gameObject.networkView.isMine){
			return;	
			}
		
		currentTimeActive += Time.deltaTime;
		
		CheckSpellLifetime();
	}
	
	void FixedUpdate() {
		
		if (!gameObject.networkView.isMine){
			return;	
			}
		
		UpdateSpellPosition();
	}
	
	void OnTriggerEnter(Collider other) {
		
		if (!gameObject.networkView.isMine){
			return;	
			}
		
		DestroyOnTerrain(other);
		DestroyOnPlayer(other);
	}
	
	void ScaleAttributes() {
		
		// Each multiplier is 1, so the spawned values pass through unchanged.
		damage *= 1f;
		range *= 1f;
		speed *= 1f;
		lifetime *= 1f;
		
	}
	
	void DestroyOnTerrain(Collider other) {
		
		if (other.tag == "Terrain") {
			
			// As the player-hit effect below, the terrain impact effect is network-instantiated
			// for everyone.
			Network.Instantiate(explosionEffect, transform.position, Quaternion.identity, 0);
			DestroyProjectile();
		}
	}
		
	void DestroyOnPlayer(Collider other) {
		
		if (other.tag != "NetworkAvatar") {
			return;
		}
		
		GameAIScript myAI = owner.GetComponent<GameAIScript>();
		GameAIScript otherAI = other.GetComponent<GameAIScript>();
		
		// Teams are compared through the owner's GameAIScript; the teamID field is not used here.
		if (myAI.teamID != otherAI.teamID) {
			
			myAI.PerformDamageReaction(damage);
			otherAI.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;
			other.networkView.RPC("HitPlayer", RPCMode.All, damage, myAI.classID, myAI.playerID);
			MetricsData.waterShotgunHits++;
			MetricsData.waterShotgunDamage+=damage;
			
			Network.Instantiate(explosionEffect, transform.position, Quaternion.identity, 0);
			
			DestroyProjectile();
		}
	}
	
	void DestroyProjectile() {
		
		// The terrain and avatar checks both run on one trigger, so this flag limits
		// Network.Destroy to a single call.
		if (!isDestroyed) {
			isDestroyed = true;
			Network.Destroy(gameObject);
		}
	}
	
	void UpdateSpellPosition() {
		
		// Runs from FixedUpdate, where Time.deltaTime is the fixed step, so each step moves the
		// pellet speed times that step.
		transform.position += movementVector * speed * Time.deltaTime;
	}
	
	void CheckSpellLifetime() {
		
		if (currentTimeActive >= lifetime) {
			DestroyProjectile();
		}
		
	}
}
