using UnityEngine;

public class LevelUpAnimation : MonoBehaviour {
	GameObject target;

	/// <summary>
	/// Follows the first avatar found by tag, found once at start.
	/// </summary>
	void Start(){
		target = GameObject.FindWithTag("NetworkAvatar");
	}

	void Update(){
		transform.position = target.transform.position;
	}
}
