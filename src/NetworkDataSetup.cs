/*
 * On network instantiation, enables PlayerNetworkingData on both owned and remote copies; remote
 * copies also get "Remote" appended to their name.
 */
using UnityEngine;

public class NetworkDataSetup : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnNetworkInstantiate(NetworkMessageInfo msg)
	{
		if(networkView.isMine)
		{
			PlayerNetworkingData playerNetData = (PlayerNetworkingData) gameObject.GetComponent("PlayerNetworkingData");
			playerNetData.enabled = true;
		}else{
			name = name + "Remote";
			PlayerNetworkingData playerNetData = (PlayerNetworkingData) gameObject.GetComponent("PlayerNetworkingData");
			playerNetData.enabled = true;
		}
	}
}
