/*
 * Each frame moves this marker onto the followed character at z -10 and tints it half-transparent,
 * cyan for team 1 and magenta otherwise.
 */
using UnityEngine;

public class MinimapCharacterMarker : MonoBehaviour {
	public GameObject characterToFollow;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 newPosition = characterToFollow.transform.position;
		newPosition.z = -10;
		transform.position = newPosition;

		Color newColor;
		if (characterToFollow.GetComponent<GameAIScript>().teamID == 1)
		{
			newColor = Color.cyan;
		} else {
			newColor = Color.magenta;
		}
		newColor.a = 0.5f;
		renderer.material.color = newColor;
	}
}
