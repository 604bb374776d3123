using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turret that fires a BotAttack projectile at any avatar that has entered its trigger.
/// </summary>
public class TurretBots : MonoBehaviour {
	public GameObject currentTarget;
	public GameObject enemyFinder;
	public GameObject BotModel;
	public GameObject botAttack;
	
	/**
	 * A list of objects within range to be targeted
	 * by the turret
	 */
	public List<GameObject> objectsToTarget = new List<GameObject>();
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		currentTarget = null;
		for(int i = 0; i < objectsToTarget.Count; i++) {
			GameObject temp;
			temp = Instantiate(enemyFinder, transform.position,
							Quaternion.identity) as GameObject;
							
			// After the loop, currentTarget is the last entry in the list that is not destroyed.
			if (objectsToTarget[i])
				currentTarget = objectsToTarget[i];
		}
		
		
		
		FireAtTarget();
	}
	
	void FireAtTarget() {
		
		// Unity's bool conversion also treats destroyed objects as no target.
		if (!currentTarget)
			return;
		
		
		GameObject temp;
		// One projectile is spawned on every Update while a target exists.
		temp = Instantiate(botAttack, transform.position,
							Quaternion.identity) as GameObject;
		
		Vector3 targetPosition = currentTarget.transform.position;
		Vector3 difference = targetPosition - transform.position;
		difference.Normalize();
		
		BotAttack botSpell = (BotAttack)temp.GetComponent("BotAttack");
		
		botSpell.owner = this.gameObject;
		botSpell.movementVector = difference;
		// This assignment comes last, so owner ends up as BotModel.
		botSpell.owner = BotModel;
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "NetworkAvatar" && 
			!objectsToTarget.Contains(other.gameObject)){
			objectsToTarget.Add(other.gameObject);
		}
	}
}
