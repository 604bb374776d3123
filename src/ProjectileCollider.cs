/*
 * Stops the projectile's particle emission once its trigger touches an object tagged Terrain; the
 * other hooks are empty.
 */
using UnityEngine;

[System.Serializable]
public class ProjectileCollider : MonoBehaviour {
	
	public ProjectileCollider () {

	}

	public virtual void Start () {
	}
	
	public virtual void Update () {
	}
	
	public virtual void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "Terrain") 
			gameObject.particleEmitter.emit = false;
	}

	public virtual void Main () {

	}
}
