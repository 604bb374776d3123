/*
 * When this trigger touches terrain, cancels any upward velocity of the SnowballGeneric on
 * fullObject and leaves downward motion as it is.
 */
using UnityEngine;

public class SnowballWallStop : MonoBehaviour {

	public GameObject fullObject;
	
	void Start () {
	
	}

	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other) {
	
		if(other.tag == "Terrain") {
		
			if(fullObject.GetComponent<SnowballGeneric>().velocity.y > 0.0f) {
			
				Debug.Log(other.name);
				fullObject.GetComponent<SnowballGeneric>().velocity.y = 0.0f;
			}
		}
	}
}
