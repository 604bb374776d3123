using UnityEngine;

public class ExplosionController : MonoBehaviour {
	private float currentTime = 0; 
	public float lifespan = 0.75f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		currentTime += Time.deltaTime;
		// The object is removed on the first frame after lifespan seconds, 0.75 by default.
		if(currentTime > lifespan){
			Destroy(this.gameObject);
		}
	}
}
