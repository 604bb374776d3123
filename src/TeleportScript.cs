using UnityEngine;

public class TeleportScript : MonoBehaviour {

	public float lifetime = 1.5f;

	void Start () {
		//This is so basic it barely goes into our fancy scripting programming language!
	}
	
	void Update () {
		// Runs every frame, but the first scheduled call removes the object about lifetime seconds
		// after its first Update.
		Destroy(gameObject, lifetime); 
	}
}
