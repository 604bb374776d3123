using UnityEngine;

public class MinimapNormalise : MonoBehaviour {
	public Camera minimap;
	public Rect pos;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Set again every frame, so the minimap camera always uses this pixel rect.
		minimap.pixelRect = pos;
	}
}
