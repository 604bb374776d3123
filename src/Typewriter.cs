/*
 * Shows a message whose alpha fades in, holds, then fades out, and clears the text at the end.
 * DisplayMessage sets the text and restarts the timer. For example, with fadeIn 1, display 3 and
 * fadeOut 2, alpha is 0.5 at 0.5 seconds and 1 until 4 seconds. It is 0.5 again at 5 seconds, and
 * the text empties after 6.
 */
using UnityEngine;

public class Typewriter : MonoBehaviour {
	public float fadeInTime;
	public float displayTime;
	public float fadeOutTime;
	
	
	private float currentTimer;
	
	// Use this for initialization
	void Start () {
		Color c = Color.white;
		c.a = .5f;
		
		guiText.material.color = c;
	}
	
	// Update is called once per frame
	void Update () {
		currentTimer+=Time.deltaTime;
		
		Color c = Color.white;
		
		if (currentTimer < fadeInTime)
		{
			c.a = currentTimer/fadeInTime;
		}
		else if (currentTimer >= fadeInTime && currentTimer <= fadeInTime+displayTime)
		{
			c.a = 1;
		}
		else
		{
			c.a = 1 - (currentTimer-displayTime-fadeInTime)/fadeOutTime;
		}
		
		guiText.material.color = c;
		
		if (currentTimer > fadeInTime + displayTime + fadeOutTime)
		{
			guiText.text = string.Empty;
		}
		
		// Pressing Z prints MetricsData results on any frame, whether or not a message is showing.
		if (Input.GetKeyDown(KeyCode.Z))
		{
			MetricsData.PrintResults();
		}
	}
	
	public void DisplayMessage(string messageToSend)
	{
		guiText.text = messageToSend;
		currentTimer = 0;
		Debug.Log(messageToSend);
	}
}
