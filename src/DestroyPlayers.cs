using UnityEngine;

public class DestroyPlayers : MonoBehaviour {

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        // Destroys every networked avatar locally on every frame while this component is active.
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("NetworkAvatar"))
        {
            GameObject.Destroy(player);
        }
	}
}
