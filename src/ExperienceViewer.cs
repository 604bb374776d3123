/*
 * Shows a floating "+N xp" label. DisplayExperience sets alpha to 1 and moves the label to
 * initialPosition. Each Update then fades alpha by decayTime per second and raises the label by
 * speed per second. Pressing B shows +10.
 */
using UnityEngine;

public class ExperienceViewer : MonoBehaviour 
{
	public Color textColor;
	public Vector3 initialPosition;
	public float speed;
	public float decayTime;
	
	// Use this for initialization
	void Start () 
	{
		guiText.material.color = textColor;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Color col = guiText.material.color;
		col.a = col.a - (Time.deltaTime * decayTime);
		guiText.material.color = col;
		
		Vector3 newPosititon = transform.position;
		newPosititon.y = newPosititon.y + speed * Time.deltaTime;
		transform.position = newPosititon;
		
		if(Input.GetKeyDown(KeyCode.B))
			DisplayExperience(10);
	}
	
	public void DisplayExperience(float xp) 
	{
		// Mathf.Round shows whole numbers, e.g. 12.6 shows +13xp.
		guiText.text = "+" + Mathf.Round(xp) + "xp";
		
		Color col = guiText.material.color;
		col.a = 1.0f;
		guiText.material.color = col;
		
		transform.position = initialPosition;
	}
}
