/*
 * Runs an expanding pulse centred on the caster, driven only by the instance whose networkView is
 * local. Its scale grows from minSize by expandRate per second until it passes maxSize and is
 * network-destroyed. Along the way, the first touch with each enemy avatar sends damage and
 * knockback RPCs to all peers and ends the pulse.
 */
using UnityEngine;
using System.Collections.Generic;

public class EtherealStateDefense : MonoBehaviour {

	// Use this for initialization
	public float expandRate;
	public float minSize;
	public float maxSize;
	public float damage;
	public float damageReduction;
	public float knockbackVector;
	
	private Vector3 initialSize;
	private float currentSize;
	private GameObject owner;
	private List<GameObject> targetsHit = new List<GameObject>();
	
	void Start () {
		//Debug purposes
		if(networkView.isMine){
			MetricsData.aquaticPulse++;
		}
	
		owner = gameObject.GetComponent<_SpellManager>().owner;
		currentSize = minSize;
		initialSize = transform.localScale;
		ScaleAttributes();
	}
	
	void ScaleAttributes(){
		if(!gameObject.networkView.isMine){
			return;
		}
		int rank = gameObject.GetComponent<_SpellManager>().spellRank;
		// Example with rank 2 and damage 10: 10 + 0.4 = 10.4, and 10.4 times 1.04² (1.0816) is
		// about 11.25, which is then multiplied by the caster's damageModifier; knockback grows by
		// a factor of 1.1664, maxSize by 1.6 and expandRate by 16.
		damage += 0.2f * rank;
		damage *= Mathf.Pow(1.04f, rank);
		knockbackVector *= Mathf.Pow(1.08f, rank);
		damageReduction -= 0.02f * rank;
		maxSize += 0.8f * rank;
		expandRate += 8 * rank;
		// Uses the caster's damageModifier.
		damage *= owner.GetComponent<GameAIScript>().damageModifier;
	}
	
	void Update () {
		if(!networkView.isMine){
			return;
		}
		
		currentSize += expandRate * Time.deltaTime;
		transform.localScale = initialSize * currentSize;
		if(currentSize > maxSize){
			DestroyProjectile();
		}
		
		owner = gameObject.GetComponent<_SpellManager>().owner;
		transform.position = owner.transform.position;
	}
	
	void DestroyProjectile(){
		Network.Destroy(gameObject);
	}
	
	void OnTriggerEnter(Collider other){
		if(!gameObject.networkView.isMine){
			return;
		}
		if(other.tag == "NetworkAvatar"){
			//Make sure we haven't ran into this already
			for(int i = 0; i < targetsHit.Count; i++){
				// Each avatar counts once per pulse. Same-team avatars are recorded too, so they
				// are not checked again.
				if(targetsHit[i] == other.gameObject){
					return;
				}
			}
			targetsHit.Add(other.gameObject);
			GameAIScript ownerRef = owner.GetComponent<GameAIScript>();
			GameAIScript otherRef = other.GetComponent<GameAIScript>();
			if(ownerRef.teamID != otherRef.teamID){
				ownerRef.PerformDamageReaction(damage);
				otherRef.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;
				// HitPlayer receives the damage, a zero and the caster's playerID; the knockback
				// is the unit direction from the pulse to the target, scaled by knockbackVector.
				other.networkView.RPC("HitPlayer", RPCMode.All, damage, 0, ownerRef.playerID);
				Vector3 directionVector = Vector3.Normalize(other.transform.position - transform.position);
				other.networkView.RPC("ApplyKnockback", RPCMode.All, directionVector * knockbackVector);
				DestroyProjectile();
			}
		}
	}
	public override string ToString(){
		//Scaling variables for stats
		int rank = gameObject.GetComponent<_SpellManager>().spellRank;
		float displayedDamage = damage + 0.2f * rank;
		displayedDamage *= Mathf.Pow(1.04f, rank);
		displayedDamage *= GLOBALS.player.GetComponent<GameAIScript>().damageModifier;
		// Multiplies by ten and truncates, so 11.25 shows as 112.
		displayedDamage = (int) (displayedDamage * 10);
		float displayedKnockback = (int) (knockbackVector * Mathf.Pow(1.08f, rank));
		string desc = "Aquatic Pulse\n\nDamages and knockbacks all nearby units. Enemies struck deal significantly less damage for a few seconds.";
		
		desc += "\n";
		desc += "\nDamage: " + displayedDamage;
		desc += "\nKnockback Amount: " + displayedKnockback;
		return desc;
	}
}
