/*
 * While locked, moves the camera to the player's transform plus offsetVector; otherwise it places
 * the camera at cameraVector. Start forces locked on and cameraVector to (0, 0, -20).
 */
using UnityEngine;

[System.Serializable]
public class SmoothPlatformerCamera : MonoBehaviour {
	public Transform target;
	public Vector3 offsetVector;
	
	public bool locked;
	public Vector3 cameraVector;
	
	public GameObject UI;

	public SmoothPlatformerCamera () {

	}

	public virtual void Start () {
		locked = true;
		cameraVector.x = 0;
		cameraVector.y = 0;
		cameraVector.z = -20;
	}

	public virtual void Update () {
		Vector3 targetPos = new Vector3();
		if (locked) {
			// The avatar may spawn after the camera; this instance's own avatar is cached.
			if (GLOBALS.player != null) {
				if (target == null) {
					target = GLOBALS.player.transform;
				}
		
				targetPos = target.position + offsetVector;
			
			// Once the target reaches z 50, the camera stops following and keeps its last
			// position.
			if(target.position.z >= 50) {
				return;
			}
				
				camera.transform.position = targetPos;
				
			}
		} else {
			
			targetPos = cameraVector;
			camera.transform.position = targetPos;
			
		}

	}

	public virtual void LateUpdate () {

	}

	public virtual void Main () {

	}
}
