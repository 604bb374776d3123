using UnityEngine;

public class ArenaMasterCollider : MonoBehaviour {
	
	//this is just so gameobjects can differentiate which arena object they are entering
	public int val;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}




	void OnTriggerEnter(Collider other)
	{
		// Only objects carrying GameMasterMovement are teleported; any other collider entering the
		// zone is ignored.
		if (other.GetComponent<GameMasterMovement>() != null) {
			other.GetComponent<GameMasterMovement>().Teleport();
			Debug.Log ("Should be teleporting");
		}
	}
	

	void OnTriggerStay (Collider other)
	{
	}
}
