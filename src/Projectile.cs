using UnityEngine;

/// <summary>
/// Works like FireballScript, but a kill also removes the target's completeModel.
/// </summary>
public class Projectile : MonoBehaviour {

	public float manaCost;
	public float damage; //Damage for each projectile added
    public float range;
	public float aoeArea;
	public float aoeModifier;
	public float speed = 50f;
	public float lifetime = 2f;
	public float cooldown = 0.5f;
	public bool directOnMouse = true;
	public string tagToSearch = "Monster";
	public string tagSecondary = "Terrain";
	public Vector3 movementVector = Vector3.zero;
	public Transform explosionEffect;

	private float currentTimeActive;
	public GameObject owner;
	
	// Use this for initialization
	void Start () {
		Vector3 curPosition = gameObject.transform.position;
		// The depth is the camera's distance to the z = 0 plane, so the mouse point lands on the
		// play plane before z is zeroed.
		Vector3 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1));
		mousePosition.z = 0;
		if(directOnMouse){
			movementVector = mousePosition - curPosition;
			movementVector.Normalize();
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += movementVector * speed * Time.deltaTime;
		currentTimeActive += Time.deltaTime;
		if(currentTimeActive >= lifetime){
			DestroyProjectile();
		}
	}
	
	void DestroyProjectile(){
		Instantiate(explosionEffect, this.transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
	
	void OnTriggerEnter(Collider other){
		if(other.tag == "Terrain"){
			DestroyProjectile();
		}
		if(other.tag == tagToSearch){
			
			//Get the Script here and minus 1 health from it.
			GameAIScript otherhealth = (GameAIScript) other.GetComponent("GameAIScript");
			// Each hit removes exactly 1 health, whatever damage holds.
			otherhealth.currentHealth--;
			if(otherhealth.currentHealth <= 0 && otherhealth.currentHealth > -1){
				// Paid once, by the hit that takes health to zero or below. The model goes before
				// experience is paid. The owner needs a GameAIScript.
				Destroy(otherhealth.completeModel);
				GameAIScript ownerScript = (GameAIScript) owner.GetComponent("GameAIScript");
				ownerScript.playerExperience += otherhealth.BASE_EXPERIENCE;
			}
			DestroyProjectile();
		}
	}
}
