/*
 * A straight-flying thorn projectile whose owner, teamID and movementVector are set from outside,
 * since Start assigns nothing. On the owning peer it moves each physics step and expires after
 * lifetime. On a trigger it either explodes against terrain or hits an avatar whose team differs
 * from teamID, then destroys itself over the network.
 */
using UnityEngine;

public class SpawnedThorn : MonoBehaviour {
	
	public float damage;
	public float range;
	public float speed;
	public float lifetime;
	
	public Transform explosionEffect;
	public Vector3 movementVector = new Vector3(0,0,0);
	
	public GameObject owner;
	
	private float currentTimeActive = 0;
	
	public int teamID;
	public int classID;
	
	
	private bool isDestroyed;
	
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!gameObject.networkView.isMine){
			return;	
			}
		
		currentTimeActive += Time.deltaTime;
		
		CheckSpellLifetime();
	}
	
	void FixedUpdate()
	{
		if (!gameObject.networkView.isMine){
			return;	
			}
		
		UpdateSpellPosition();
	}
	
	void OnTriggerEnter(Collider other)
	{
		
		if (!gameObject.networkView.isMine){
			return;	
			}
		
		DestroyOnTerrain(other);
		DestroyOnPlayer(other);
	}
	
	void DestroyOnTerrain(Collider other) {
		
		if (other.tag == "Terrain") {
			DestroyProjectile();
			Network.Instantiate(explosionEffect, transform.position, Quaternion.identity, 0);
		}
	}
		
	void DestroyOnPlayer(Collider other) {
		
		if (!gameObject.networkView.isMine){
			return;	
			}
		
		if (other.tag == "NetworkAvatar") {
			
			GameAIScript otherAI = other.GetComponent<GameAIScript>();
			GameAIScript ownerAI = owner.GetComponent<GameAIScript>();
			
			if (teamID != otherAI.teamID) {
				
				ownerAI.PerformDamageReaction(damage);
				otherAI.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;
				other.networkView.RPC("HitPlayer", RPCMode.All, damage, 0, ownerAI.playerID);
				MetricsData.thornBombHits++;
				MetricsData.thornBombDamage+=damage;
				Network.Instantiate(explosionEffect, transform.position, Quaternion.identity, 0);
				DestroyProjectile();
			}
		}
	}
	
	void DestroyProjectile() {
		
		// isDestroyed guards the network destroy, because the terrain check, the avatar check,
		// lifetime expiry and repeated triggers can each ask for it within the same frame.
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
	
	public void RotateProjectileToMovement() {
		
		// Turns about the z axis by the atan2 angle of movementVector, which is its heading in the
		// XY plane.
		transform.RotateAround(new Vector3(0, 0, 1), Mathf.Atan2(movementVector.y, movementVector.x));		
	}
	
	public override string ToString (){
		
		_SpellManager SM = gameObject.GetComponent<_SpellManager>();
		
		string dmgString, manaCostString;
		
		// Per-second values divide by cooldown: damage 5 with a cooldown of 0.25 shows 20. Both
		// results are truncated to int.
		int dmgPerSec = (int)(damage / SM.cooldown);
		
		dmgString = dmgPerSec.ToString();
		manaCostString = ((int)(SM.manaCost / SM.cooldown)).ToString();
		
		return "Thorn Gun\n\nFires a barrage of thorns at the target location, dealing " + dmgString + " damage per second.\n\n\tCost: " + manaCostString + " mana per second.";
	}
}
