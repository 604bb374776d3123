using UnityEngine;

public class PlatformerCameraScript : MonoBehaviour {
	
	public Transform transformToFollow;
	// Use this for initialization
	void Start () {
		Camera.SetupCurrent(gameObject.camera);
		Vector3 camOffSet = transformToFollow.position;
		// The camera sits 3 up and 30 back from the target, with no smoothing.
		camOffSet += new Vector3(0, 3, -30);
		camera.transform.position = camOffSet;
	}
	
	// Update is called once per frame
	void Update () {
	
		Vector3 camOffSet = transformToFollow.position;
		camOffSet += new Vector3(0, 3, -30);
		camera.transform.position = camOffSet;
	}
}
