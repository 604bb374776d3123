using UnityEngine;

/// <summary>
/// This component has no behaviour.
/// </summary>
public class DamageReductionMushroom : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
