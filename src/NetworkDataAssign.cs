using UnityEngine;

public class NetworkDataAssign : MonoBehaviour {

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
			
		}else{
			// Remote copies get a suffix so local and remote objects can be told apart by name.
			name = name + "Remote";
		}
	}
}
