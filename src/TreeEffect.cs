using UnityEngine;

/// <summary>
/// Grows from zero to full scale over spawnTime, stays attached to collidedObject and is destroyed
/// locally after lifetime. Only the owner's seed assigns collidedObject, before Start; a copy on
/// another peer has none and stays where it was spawned.
/// </summary>
public class TreeEffect : MonoBehaviour {

	public float spawnTime;
	public float lifetime;
	
	Vector3 defaultScale;
	public GameObject collidedObject;
	
	float currentScale;
	float timeAlive;
	
	Vector3 offset;
	
	// Use this for initialization
	void Start () {
		
		defaultScale = transform.localScale;
		
		if (collidedObject) {
			offset = gameObject.transform.position - collidedObject.transform.position;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		timeAlive += Time.deltaTime;
		
		if (timeAlive <= spawnTime) {
		
			// Example: with spawnTime 0.5, at 0.25 seconds the scale is half of the default.
			currentScale = timeAlive / spawnTime;
			
			Vector3 newScale = defaultScale * currentScale;
			transform.localScale = newScale;
		}
		
		if (timeAlive >= lifetime) {
			
			Object.Destroy(gameObject);
		}
		
		if (collidedObject) {
			gameObject.transform.position = collidedObject.transform.position - (-offset);
		}
	}
}
