using UnityEngine;

public class FireballScript : MonoBehaviour {

    public float manaCost;
	public float damage; //Damage for each projectile added
	public float range;
	public float aoeArea;
	public float aoeModifier;
	public float speed;
	public float lifetime;
	public float cooldown;
	public bool directOnMouse = true;
	public string tagToSearch = "Monster";
	public string tagSecondary = "Terrain";
	public Vector3 movementVector = new Vector3 (0, 0, 0);
	public Transform explosionEffect;

	private float currentTimeActive;
	public GameObject owner;

	// Use this for initialization
	void Start () {
		Vector3 curPosition = gameObject.transform.position;
		// The depth is the camera's distance to the z = 0 plane, so the point lands on the play
		// plane. z is then zeroed to keep movement 2D.
		Vector3 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1));
		mousePosition.z = 0;
		if(directOnMouse){
			movementVector = mousePosition - curPosition;
			movementVector.Normalize();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// When aimed at the mouse the vector is unit length, so speed is in units per second.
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
		// Each hit removes exactly 1 health. If it takes health from above zero to zero or below,
		// the owner's GameAIScript gains the target's BASE_EXPERIENCE, so owner must carry one.
		if(other.tag == tagToSearch){
			
			//Get the Script here and minus 1 health from it.
			GameAIScript otherhealth = (GameAIScript) other.GetComponent("GameAIScript");
			otherhealth.currentHealth--;
			if(otherhealth.currentHealth <= 0 && otherhealth.currentHealth > -1){
				GameAIScript ownerScript = (GameAIScript) owner.GetComponent("GameAIScript");
				ownerScript.playerExperience += otherhealth.BASE_EXPERIENCE;
			}
			DestroyProjectile();
		}
	}
}
