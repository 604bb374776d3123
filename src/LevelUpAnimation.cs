using UnityEngine;

public class LevelUpAnimation : MonoBehaviour {
	GameObject target;

	/// <summary>
	/// Follows this instance's own avatar, found once at start.
	/// </summary>
	void Start(){
		target = GLOBALS.player;
	}

	void Update(){
		transform.position = target.transform.position;
	}
}
