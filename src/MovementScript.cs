using UnityEngine;

public class MovementScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (GLOBALS.player != null)
		{
			float moveSpeed = GLOBALS.player.GetComponent<MovementController>().currentWalkSpeed;
			
			// Walk speed is shown times ten and rounded, so 6.3 shows 63.
			guiText.text = "MOVEMENT " + Mathf.RoundToInt(moveSpeed*10);
		}
	}
}
