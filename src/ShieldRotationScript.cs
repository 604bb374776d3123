using UnityEngine;

public class ShieldRotationScript : MonoBehaviour {

	// Use this for initialization
	Quaternion previous;
	public Vector3 rotationVector = Vector3.up; 
	public float rotationSpeed  = 100;
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Resets world rotation to local each frame so spinning does not compound.
		transform.rotation = transform.localRotation;
		transform.RotateAround (transform.position, rotationVector, rotationSpeed*Time.deltaTime);
	}
}
