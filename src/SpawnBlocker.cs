using UnityEngine;

public class SpawnBlocker : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other) {
		// Objects without a NetworkView are ignored; only the owner may call Network.Destroy.
		if(other.GetComponent<NetworkView>() == null) {
			return;
		}
		
		if (!other.networkView.isMine) {
			return;
		}
		
		if (other.tag == "Projectile" || other.GetComponent<SnowballGeneric>() != null) {			
			Network.Destroy(other.gameObject);
		}
	}
}
