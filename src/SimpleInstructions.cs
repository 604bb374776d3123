using UnityEngine;

public class SimpleInstructions : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Holding A moves left at 1 unit per second, independent of frame rate.
		if(Input.GetKey("a")){
			transform.position += new Vector3(-1*Time.deltaTime, 0, 0);
		}
	}
}
