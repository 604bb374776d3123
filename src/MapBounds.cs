using UnityEngine;

public class MapBounds : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		// Sets health below zero directly rather than dealing damage.
		if(other.tag == "NetworkAvatar") {
			other.GetComponent<GameAIScript>().currentHealth = -1.0f;	
		}
	}
}
