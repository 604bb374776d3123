using UnityEngine;

public class CheckCreatureLiving : MonoBehaviour {
	
	/// <summary>
	/// Only holds a deathEffect reference. Start and Update do nothing.
	/// </summary>
	public GameObject deathEffect;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
