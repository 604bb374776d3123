using UnityEngine;

/// <summary>
/// Attaching this component adds no behaviour, since both Start and Update are empty.
/// </summary>
public class BotInitialiser : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
