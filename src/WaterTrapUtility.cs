/*
 * A geyser trap that spawns at its owner, falls under growing gravity until its trigger touches
 * terrain, then rides that terrain at a fixed offset. Only the owning peer tracks lifetime and
 * movement and applies a hit: damage plus a slow buff to the first enemy avatar that enters, then
 * an explosion and one network destroy. Every peer recolors the outline by team and shows the
 * indicator only to the local player's teammates. For enemies, the trap fades by their distance.
 */
using UnityEngine;

public class WaterTrapUtility : MonoBehaviour {
	
	public float damage;
	public float lifetime;
	public float  slowDuration;
	public float  movementModifier;
	
	public Transform explosionEffect;
	public int teamID;
	public int classID;
	
	
	public GameObject owner;
	public GameObject particleEffect;
	bool fallingToGravity = true;
	
	
	float currentTimeActive = 0;
	
	float fallSpeed = 10.0f;
	
	GameObject collidedObject;
	
	Vector3 offset;
	bool increasingAlpha;
	bool isDestroyed;
	
	public GameObject indicatorPlane;
	public Texture[] indicators;
	public GameObject outline;
	public Color[] outlineColors;
	
	
	
	void Start () {
		
		if(networkView.isMine) {
			
			MetricsData.waterTrapCasts++;
		}
		
		// Runs on every peer, so each copy reads owner and class from its _SpellManager and moves
		// to the owner's position; only ScaleAttributes is limited to the owner.
		owner = gameObject.GetComponent<_SpellManager>().owner;
		teamID = gameObject.GetComponent<_SpellManager>().teamID;
		classID = gameObject.GetComponent<_SpellManager>().classID;
		
		ScaleAttributes();
		
		transform.position = owner.transform.position;
	}
	
	void ScaleAttributes() {
		
		if (!gameObject.networkView.isMine){
			return;	
			}
		
		int rank = gameObject.GetComponent<_SpellManager>().spellRank;
		
		// Rank 2 multiplies damage, lifetime and slowDuration by 1.05^2 = 1.1025, and
		// movementModifier by 0.93^2 = 0.8649, so 0.5 becomes about 0.432. The 0.4 floor caps how
		// strong the slow can get.
		float strengthRank = Mathf.Pow(1.05f, rank);
		float movementRank = Mathf.Pow(0.93f, rank);
		
		damage*=strengthRank;
		lifetime*=strengthRank;
		slowDuration*=strengthRank;
		movementModifier*=movementRank;
		
		if (movementModifier <0.4f){
			movementModifier = 0.4f;
		}
		
		damage *= owner.GetComponent<GameAIScript>().damageModifier;
	}
	
	// Update is called once per frame
	void Update () {
		if(networkView.isMine) {
			currentTimeActive += Time.deltaTime;
			
			CheckSpellLifetime();
			ComputateFall();
		}
		
		
		if (collidedObject == null){
			fallingToGravity = true;
			// Gravity builds while no terrain is held: fallSpeed grows by 10 per second, but only
			// the owner's ComputateFall uses it.
			fallSpeed += 10.0f *Time.deltaTime;
		}
		// A copy from another peer gets its team with the owner's state, which may come after Start.
		teamID = gameObject.GetComponent<_SpellManager>().teamID;
		// teamID is 1-based here: team 1 reads outlineColors[0] and indicators[0].
		outline.renderer.material.color = outlineColors[teamID-1];
		
		if (teamID == GLOBALS.player.GetComponent<GameAIScript>().teamID){
			indicatorPlane.active = true;
			indicatorPlane.renderer.material.mainTexture = indicators[teamID-1];
		}else{
			indicatorPlane.active = false;
		}
		
		if (teamID != GLOBALS.player.GetComponent<GameAIScript>().teamID) {
			
			ModifyAlpha();
			
		}
	}
	
	void ModifyAlpha() {
		
		float alpha = 1.0f;
		
		if (teamID != GLOBALS.player.GetComponent<GameAIScript>().teamID) {
			
			float distance = Vector3.Distance(GLOBALS.player.transform.position, transform.position);
			distance = Mathf.Min(distance, 25);
			// Alpha fades with distance up to 25: at 0 it is 0.75, at 10 it is 0.6 * 0.75 = 0.45,
			// and at 25 or more the trap is fully transparent.
			alpha = (1 - (distance / 25)) * 0.75f;
		}
		
		int i = 0;
		foreach(MeshRenderer renderer in gameObject.GetComponentsInChildren<MeshRenderer>()){
			
				Color newColor = renderer.material.color;
				
				// The first MeshRenderer found is forced to blue before its alpha is set; the
				// others keep their own colors.
				if (i == 0) {
					
					newColor = Color.blue;
				}
				
				newColor.a = alpha;
				renderer.material.color = newColor;
			Debug.Log(alpha);
				i++;
			
		}
		
		ParticleAnimator anim = particleEffect.GetComponent<ParticleAnimator>();
		Color[] elements = anim.colorAnimation;
		// These particle alphas are on a 0 to 255 scale, multiplied by alpha; the array needs at
		// least five entries and is assigned back to colorAnimation afterwards.
		elements[0].a = 0 * alpha / 255;
		elements[1].a = 113 * alpha /255;
		elements[2].a = 140 * alpha /255;
		elements[3].a = 152 * alpha / 255;
		elements[4].a = 0 * alpha / 255;
		anim.colorAnimation = elements;
	}
	
	void OnTriggerEnter(Collider other){
		
		StopOnTerrain(other);
		DestroyOnPlayer (other);
		
	}
	
	void StopOnTerrain(Collider other) {
	
		if (other.tag == "Terrain"){
			fallingToGravity = false;
			collidedObject = other.gameObject;
			offset = gameObject.transform.position - collidedObject.transform.position;
		}
	}
	
	void ComputateFall() {
	
		// Movement is keyed on collidedObject rather than fallingToGravity; a held terrain object
		// keeps the trap at its recorded offset.
		if (!collidedObject) {
			Vector3 position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
			position.y -= fallSpeed * Time.deltaTime;
			transform.position = position;
		} else {
			gameObject.transform.position = collidedObject.transform.position - (-offset);
		}
	}
	
	void DestroyOnPlayer(Collider other) {
		
		if (other.tag != "NetworkAvatar") {
			return;
		}
		
		// Only the owning instance applies a hit, so the RPCs are sent once per hit, and a trap
		// already set off applies no second one.
		if (!networkView.isMine || isDestroyed){
			return;
		}
		
		GameAIScript myAI = owner.GetComponent<GameAIScript>();
		GameAIScript otherAI = other.GetComponent<GameAIScript>();
		
		if (myAI.teamID != otherAI.teamID) {
			
			myAI.PerformDamageReaction(damage);
			otherAI.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;
			other.networkView.RPC("HitPlayer", RPCMode.All, damage, myAI.classID, myAI.playerID);
			MetricsData.waterTrapHits++;
			MetricsData.waterTrapDamage+=damage;
			otherAI.networkView.RPC("AddMoveBuff", RPCMode.All, "Geyser", "Player is currently moving slower", slowDuration,  movementModifier, 0, 0, (int)GameTextureIndex.BOOLEAN_DEBUFF);
			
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
	
	void CheckSpellLifetime() {
		
		if (currentTimeActive >= lifetime) {
			DestroyProjectile();
		}
		
	}
	
	public override string ToString (){
		
		
		int rank = gameObject.GetComponent<_SpellManager>().spellRank;
		
		float strengthRank = Mathf.Pow(1.05f, rank);
		float movementRank = Mathf.Pow(0.93f, rank);
		
		float newDmg = damage*strengthRank;
		float newMove = movementModifier*movementRank;
		
		// Mirrors ScaleAttributes on the current values. The slow amount is 100 minus the modifier
		// as a percent, so 0.432 shows 56%.
		if (newMove <0.4f){
			newMove = 0.4f;
		}
		
		newDmg *= GLOBALS.player.GetComponent<GameAIScript>().damageModifier;
		
		string stringRep = "Geyser Trap\n\nPlaces a trap at the given location. If an enemy walks over it, they will take damage and be greatly slowed for a few seconds.";
		
		stringRep += "\n";
		
		stringRep += "\n" + "\nDamage: " + (int)(newDmg*10) + ".";
		stringRep += "\nSlow Amount: " + (int)((100 - (newMove*100))) + "%.";
		
		return stringRep;
	}
	
}
