/*
 * Timed trap that arms timeToArm seconds after spawning and removes itself after lifetime seconds.
 * While armed, a Monster-tagged collider whose teamID differs from teamOwner destroys it.
 */
using UnityEngine;

public class FireTrapScript : MonoBehaviour {

	public float initialDamage = 0f;
	public float damagePerSecond = 0f;
	public float timeBurning = 0f;
	public int teamOwner;
	public int playerOwner;
	public int timeToArm;
	public int lifetime;
	public bool isArmed;
	public float timeAlive;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timeAlive += Time.deltaTime;
		if(!isArmed && timeAlive > timeToArm){
			isArmed = true;
		}
		if(timeAlive > lifetime){
			Destroy(gameObject);
		}
	}
	
	void CheckTrap(GameObject other){
		GameAIScript otherRef = other.GetComponent<GameAIScript>();
		// Monsters on the trap's own team pass through without effect.
		if(otherRef.teamID != teamOwner){
			Destroy(gameObject);
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(isArmed && other.gameObject.tag == "Monster"){
			CheckTrap	(other.gameObject);
		}
	}
}
