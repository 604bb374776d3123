/*
 * A falling damage area: it drops at fallSpeed until its trigger touches terrain, then stays
 * pinned to that terrain until duration runs out and it is network-destroyed. Update raises
 * performingTick for one frame every tickDuration, and OnTriggerStay damages enemy avatars only
 * while that flag is up. Ticks, movement and hits all run on the owning peer only.
 */
using UnityEngine;

public class FlameSprintEffect : MonoBehaviour {
	
	public GameObject owner;
	
	public float tickDuration;
	public float damage;
	public float duration;
	public int teamID;
	public int classID;
	
	public bool fallingToGravity = true;
	
	float timeAlive;
	float tickTimer;
	
	bool performingTick;
	
	float fallSpeed = 10.0f;
	
	GameObject collidedObject;
	
	Vector3 offset;
	
	bool isDestroyed;
	
	void Start () {
	
	}

	void Update () {
		
		if (!networkView.isMine) {
			return;
		}
		
		performingTick = false;
		
		timeAlive += Time.deltaTime;
		tickTimer += Time.deltaTime;
		
		TrySpellTick();
		TryDestroyObject();
		ComputateFall();
	}
	
	void ComputateFall() {
	
		if (fallingToGravity) {
			Vector3 position = transform.position;
			position.y -= fallSpeed * Time.deltaTime;
			transform.position = position;
		} else {
			// Subtracting the negated offset adds it back, so the effect keeps its recorded
			// position relative to the terrain object even if that object moves.
			gameObject.transform.position = collidedObject.transform.position - (-offset);
		}
	}
	
	void TryDestroyObject() {
		
		if (timeAlive >= duration && !isDestroyed) {
			isDestroyed = true;
			Network.Destroy(gameObject);
		}
	}
	
	void TrySpellTick() {
	
		if (tickTimer >= tickDuration) {
			
			// Subtracting keeps the overshoot: with tickDuration 0.5 and tickTimer 0.52, 0.02
			// carries into the next tick. At most one tick fires per frame.
			tickTimer -= tickDuration;
			
			performingTick = true;
		}
	}
	
	void OnTriggerEnter(Collider other){
		
		if (other.tag == "Terrain"){
			fallingToGravity = false;
			collidedObject = other.gameObject;
			offset = gameObject.transform.position - collidedObject.transform.position;
		}
	}
	
	void OnTriggerStay(Collider other){
		
		if (other.tag != "NetworkAvatar") {
			return;
		}
		
		if (!performingTick) {
			return;
		}
	
		GameAIScript myAI = owner.GetComponent<GameAIScript>();
		GameAIScript otherAI = other.GetComponent<GameAIScript>();
		
		if (myAI.teamID != otherAI.teamID) {
			myAI.PerformDamageReaction(damage);
			otherAI.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;
			other.networkView.RPC("HitPlayer", RPCMode.All, damage, myAI.classID, myAI.playerID);
			
		
		}
	}
}
