/*
 * Targets and attacks avatars for an enemy. Avatars that enter its trigger are remembered. Once a
 * second it clears its target and launches one enemyFinder probe toward each remembered avatar,
 * and the AIFireColliderScript on a probe writes the first avatar it reaches back into
 * currentTarget. Every frame FireAtTarget runs the attack timer and, while a target is set,
 * launches an aiAttack fireball at it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyAIScript : MonoBehaviour {
	
	public List<GameObject> objectsToTarget = new List<GameObject>();
	public GameObject currentTarget;
	public GameObject enemyFinder;
	public GameObject enemyModel;
	public float timeSincePulse;
	private float PULSE_DELAY = 1f;
	private float timeBetweenAttacks = 1f;
	private float timeSinceAttack;
	public GameObject aiAttack;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timeSincePulse += Time.deltaTime;
		if(timeSincePulse > PULSE_DELAY){
			timeSincePulse = 0;
			currentTarget = null;
			// Each pulse spawns one probe per remembered avatar, and this class never removes
			// entries; an empty list spawns none and leaves the target null.
			for(int i = 0; i < objectsToTarget.Count; i++){
				GameObject tgObject = (GameObject) Instantiate(enemyFinder, transform.position, Quaternion.identity);
				AIFireColliderScript scriptRef = (AIFireColliderScript) tgObject.GetComponent("AIFireColliderScript");
				scriptRef.SetupTarget(objectsToTarget[i]);
				scriptRef.owner = gameObject;
			}
		}
		FireAtTarget();
	}
	
	void FireAtTarget(){
		timeSinceAttack += Time.deltaTime;
		// The timer keeps climbing while there is no target, so a shot goes out on the frame a
		// target appears.
		if(timeSinceAttack > timeBetweenAttacks && currentTarget != null){
			timeSinceAttack = 0;
			//We've hit the max, fire at target.
			GameObject firedObject = (GameObject) Instantiate(aiAttack, transform.position, Quaternion.identity);
			Vector3 tgtPosition = currentTarget.transform.position;
			Vector3 curPosition = gameObject.transform.position;
			Vector3 movementVector = tgtPosition - curPosition;
			movementVector.Normalize();
			FireballScript scriptRef = (FireballScript) firedObject.GetComponent("FireballScript");
			scriptRef.movementVector = movementVector;
			// Set right after Instantiate, before the fireball's Start runs, so Start keeps this
			// aimed vector instead of aiming at the mouse.
			scriptRef.directOnMouse = false;
			scriptRef.tagToSearch = "NetworkAvatar";
			scriptRef.owner = enemyModel;
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "NetworkAvatar"){
			if(!objectsToTarget.Contains(other.gameObject)){
				objectsToTarget.Add(other.gameObject);
			}
		}
	}
}
