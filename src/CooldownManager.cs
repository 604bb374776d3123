using UnityEngine;

/// <summary>
/// Shows the remaining cooldown rounded up to whole seconds, or nothing once it reaches zero.
/// </summary>
public class CooldownManager : MonoBehaviour {
	private float cooldownRemaining;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// A negative remainder is clamped so the zero check below blanks the text.
		if (cooldownRemaining < 0)
			cooldownRemaining = 0;
		
		if(cooldownRemaining == 0)
			guiText.text = string.Empty;
		else
			guiText.text = System.Math.Ceiling(cooldownRemaining).ToString();
	}
	
	void OnGUI() {
		guiText.material.color = Color.blue;
	}
}
