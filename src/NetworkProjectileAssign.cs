/*
 * On network instantiation, disables NetworkProjectile on the peer that owns the network view; on
 * every other peer it enables it and appends "Remote" to the object's name.
 */
using UnityEngine;

public class NetworkProjectileAssign : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnNetworkInstantiate(NetworkMessageInfo msg)
	{
		if (networkView.isMine)
		{
			NetworkProjectile remoteScript = (NetworkProjectile)gameObject.GetComponent (typeof(NetworkProjectile));
			remoteScript.enabled = false;

		}
		else
		{
			name = name + "Remote";
			NetworkProjectile remoteScript = (NetworkProjectile)gameObject.GetComponent (typeof(NetworkProjectile));
			remoteScript.enabled = true;
		}
	}
}
