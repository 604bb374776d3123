using UnityEngine;

/// <summary>
/// Turns the avatar's arm toward the point GameAIScript.LookAtTarget gives it.
/// </summary>
public class ArmFollower : MonoBehaviour {
	public Vector3 lookAtPosition;
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(lookAtPosition);
	}
}
