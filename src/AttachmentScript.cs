using UnityEngine;

public class AttachmentScript: MonoBehaviour {
	public	Transform target;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// target must be assigned. The position is copied every frame with no offset.
		transform.position = target.position;
	}
}
