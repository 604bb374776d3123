using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Kill and match messages shown on its GUIText, newest last, each for displayTime seconds.
/// </summary>
public class UIMessager : MonoBehaviour {
	public float displayTime = 5;
	public int maxMessages = 4;
	
	private List<string> messages = new List<string>();
	private List<float> timers = new List<float>();
	
	// Use this for initialization
	void Start () {
		guiText.text = string.Empty;
	}
	
	// Update is called once per frame
	void Update () {
		for(int i = 0; i < timers.Count; i++) {
			timers[i] += Time.deltaTime;
			if(timers[i] > displayTime) {
				timers.RemoveAt(i);
				messages.RemoveAt(i);
				i--;
			}
		}
		
		guiText.text = string.Join("\n", messages.ToArray());
	}
	
	public void SendUiMessage(string message)
	{
		messages.Add(message);
		timers.Add(0);
		// Only the newest maxMessages stay on screen.
		if(messages.Count > maxMessages) {
			messages.RemoveAt(0);
			timers.RemoveAt(0);
		}
		Debug.Log(message);
	}
}
