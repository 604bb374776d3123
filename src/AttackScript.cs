using UnityEngine;

public class AttackScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (GLOBALS.player != null)
		{
			// The damage modifier is shown as a percentage, so 1.25 shows 125.
			guiText.text = "ATTACK " + Mathf.RoundToInt(GLOBALS.player.GetComponent<GameAIScript>().damageModifier*100);
		}
	}
}
