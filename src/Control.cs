/*
 * Empty component base whose virtual OnGUI and Main hooks do nothing.
 */
using UnityEngine;

[System.Serializable]
public class Control : MonoBehaviour {

	public Control() {

	}

	public virtual void OnGUI() {
		
	}

	public virtual void Main() {

	}
}
