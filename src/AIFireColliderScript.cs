using UnityEngine;

/// <summary>
/// Invisible probe sent by EnemyAIScript. It flies along movementVector, and the first
/// NetworkAvatar it touches can become its owner's currentTarget.
/// </summary>
public class AIFireColliderScript : MonoBehaviour {

	public float speed = 50f;
	public float lifetime = 2f;
	public Vector3 movementVector = new Vector3 (0, 0, 0);
	private float currentTimeActive;
	public GameObject collidedObject;
	public GameObject owner;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += movementVector * speed * Time.deltaTime;
		currentTimeActive += Time.deltaTime;
		if (currentTimeActive >= lifetime) {
			Destroy (gameObject);
		}
	}
	
	/// <summary>
	/// A probe that reaches terrain first is removed and selects nothing.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.tag == "Terrain"){
			Destroy(gameObject);
		}
		
		if(other.tag == "NetworkAvatar"){
			//Find the owner of this and set the  currentTarget.
			//This can be exploited if the target and owner are perfectly within the projectile area and sizes are the same
			EnemyAIScript ownerScriptRef = (EnemyAIScript) owner.GetComponent("EnemyAIScript");
			// Only the first probe to arrive after a pulse sets the target. Later probes keep it.
			if(ownerScriptRef.currentTarget == null){
				ownerScriptRef.currentTarget = other.gameObject;
			}
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// The direction is unit length, so speed alone gives units per second. A null target leaves
	/// the vector at zero, so the probe stays put until lifetime ends.
	/// </summary>
	public void SetupTarget(GameObject targetObject){
		if(targetObject != null){
			Vector3 curPosition = gameObject.transform.position;
			Vector3 tgtPosition = targetObject.transform.position;
			movementVector = tgtPosition - curPosition;
			movementVector.Normalize();
		}
	}
}
