/*
 * Forwards each trigger entry on this collider to the SnowballGeneric on snowballObject, through
 * its OnCollision method.
 */
using UnityEngine;

public class SnowballTriggerer : MonoBehaviour {

	public GameObject snowballObject;
	
	void Start () {
	
	}

	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other){
		
		snowballObject.GetComponent<SnowballGeneric>().OnCollision(other);
	}
}
