using UnityEngine;

public class OrbitalScript : MonoBehaviour {

	// Use this for initialization
	public Transform target;
	public float rotationSpeed = 100;
	public float distanceToObject = 3;
	public Vector3 rotationalOrbit;
	
	void Start () {
		//Need to establish a starting amount
		float xRand = Random.Range(0, 10);
		float yRand = Random.Range(0, 10);
		float zRand = Random.Range(0, 10);
		rotationalOrbit = new Vector3(xRand, yRand, zRand);
		rotationalOrbit.Normalize();
		
		//Calculate new position
		Vector3 cross = Vector3.Cross(rotationalOrbit, Vector3.up);
		Vector3 newLocation = target.position;
		newLocation += cross * distanceToObject;
		transform.position = newLocation;
	}
	
	// Update is called once per frame
	void Update () {
		//Find a direction vector, apply it to normalized movement
		transform.RotateAround(target.position, rotationalOrbit, rotationSpeed * Time.deltaTime);
		Vector3 updatedLocation;
		// After rotating, the height is pinned to the target's y, which flattens the orbit.
		updatedLocation = new Vector3(transform.position.x, target.position.y, transform.position.z);
		transform.position  = updatedLocation;
	}
}
