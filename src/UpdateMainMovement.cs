using UnityEngine;

public class UpdateMainMovement : MonoBehaviour {

	// Use this for initialization
	public GameObject objectToSync;
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame this object's offset is added to objectToSync and this object is reset to the
		// origin, so movement applied here accumulates on objectToSync.
		Vector3 newPosition = transform.position;
		Vector3 otherPosition = objectToSync.transform.position;
		Vector3 totalPosition;
		totalPosition = newPosition + otherPosition;
		newPosition = Vector3.zero;
		objectToSync.transform.position = totalPosition;
		gameObject.transform.position = newPosition;
	}
}
