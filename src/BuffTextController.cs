using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows buff pickups such as "+Mushroom Shield Boost" as fading labels above the owner, as
/// DamageTextController does with numbers.
/// </summary>
public class BuffTextController : MonoBehaviour {
	public List<DamageText> buffText;
	
	public GUIStyle textStyle = new GUIStyle();
	
	// Use this for initialization
	void Start () {
		// Shares the GameAIScript list, so other code sees the same entries.
		buffText = gameObject.GetComponent<GameAIScript>().buffText;
	}
	
	// Update is called once per frame
	void Update () {
		for(int i = 0; i < buffText.Count; i++) {
			if(buffText[i].Update()) {
				buffText.RemoveAt(i);
				i--;
			}
		}
	}
	
	public void ManageData(string text) {
		buffText.Add(new DamageText(text, 0, 2, false));
	}
	
	void OnGUI() {
		for(int i = 0; i < buffText.Count; i++) {
			Color color = Color.cyan;
			// Fades linearly, so at 1 s of a 2 s label alpha is 0.5.
			color.a = 1 - buffText[i].currentTimeAlive / buffText[i].timeAlive;
			textStyle.normal.textColor = color;
			
			Vector3 textPos = Camera.main.WorldToScreenPoint(transform.position + buffText[i].position);
			// Screen points count from the bottom, GUI rects from the top.
			GUI.Label(new Rect(textPos.x, Screen.height - textPos.y, 250, 60), buffText[i].text, textStyle);
		}
	}
}
