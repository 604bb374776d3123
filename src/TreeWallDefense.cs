using UnityEngine;

/// <summary>
/// Seed that flies with the owner's cast-time velocity added. On terrain it spawns a networked tree
/// bound to the object it struck.
/// </summary>
public class TreeWallDefense : MonoBehaviour {
	
	public float range;
	public float speed;
	public float lifetime;
	public GameObject treeObject;
	
	public Vector3 movementVector = new Vector3(0,0,0);
	
	public GameObject owner;
	float currentTimeActive;
	
	public int teamID;
	public int classID;
	
	GameObject collidedObject;
	Vector3 offset;
	
	Vector3 playerBoostMovement;
	
	bool isDestroyed;
	
	// Use this for initialization
	void Start () {
	
		if(!gameObject.networkView.isMine){
			return;
		}
	
		MetricsData.treeWallCasts++;
	
		//store a reference to the owner of this spell
		owner = gameObject.GetComponent<_SpellManager>().owner;
		teamID = gameObject.GetComponent<_SpellManager>().teamID;
		classID = gameObject.GetComponent<_SpellManager>().classID;
		
		//calculate the init movement vector
		CalculateSpellDirection();
		ScaleAttributes();
		
		playerBoostMovement = owner.GetComponent<MovementController>().velocity;
	}
	
	// Update is called once per frame
	void Update () {
	
		//increment the amount of time this spell has been active
		currentTimeActive = currentTimeActive + Time.deltaTime;
		
		//update the position of this spell projectile
		UpdateSpellPosition();
		
		//check for destruction
		CheckSpellLifetime();
	}
	
	void OnTriggerEnter(Collider other){
	
		//check for destruction on terrain
		DestroyOnTerrain(other);
	}
	
	void ScaleAttributes(){
		
		//scale spell bonuses with spell level
		int spellLvl = gameObject.GetComponent<_SpellManager>().spellRank;
		
		// Rank 2 gives 1.08^2 = 1.1664 on range, speed and lifetime. The seed has no damage.
		float multiplier = Mathf.Pow(1.08f, spellLvl);
		
		range = range*multiplier;
		speed = speed*multiplier;
		lifetime = lifetime*multiplier;
	}
	
	void DestroyOnTerrain(Collider other){
		//check for collision logic
			
		if(other.tag == "Terrain"){
		
			// Only the owner spawns the tree, and a seed already spent spawns none, so each seed
			// yields at most one.
			if(networkView.isMine && !isDestroyed){
				//handle proper collision
				GameObject tree = (GameObject)Network.Instantiate(treeObject, transform.position, Quaternion.identity,0);
				
				//give the tree the collided object
				tree.GetComponent<TreeEffect>().collidedObject = other.gameObject;
				
				DestroyProjectile();
			}
		}
	}
	
	void DestroyProjectile(){
		
		// A terrain hit and expiry in the same frame would otherwise call Network.Destroy twice.
		if(!isDestroyed){
			
			isDestroyed = true;
			Network.Destroy(gameObject);
		}
	}
	
	void UpdateSpellPosition(){
		transform.position = transform.position + movementVector*speed*Time.deltaTime
             + playerBoostMovement*Time.deltaTime;
	}
	
	void CheckSpellLifetime(){
		//destroy the projectile if its existed past it's time limit
		if(networkView.isMine && currentTimeActive >= lifetime){
			DestroyProjectile();
		}
	}
	
	void CalculateSpellDirection(){
		//calculate spell movement direction from player position
		Vector3 spellPosition = gameObject.transform.position;
		
		Vector3 mousosLoc = new Vector3(
				Input.mousePosition.x, Input.mousePosition.y, (Camera.main.transform.position.z * -1)   );
		
		Vector3 targetPoint = Camera.main.ScreenToWorldPoint(mousosLoc);
		//since game is 2D, ignore the z movement
		targetPoint.z = 0;
		
		// A direction preset before Start is kept. Only a zero vector takes the mouse direction.
		if(movementVector == Vector3.zero){
			
			movementVector = targetPoint - spellPosition;
		}
		movementVector.Normalize();
		
		transform.RotateAround(new Vector3(0,0,1), Mathf.Atan2(movementVector.y, movementVector.x));
	}

	//return a struing to be given as this spell's tooltip
	public override string ToString(){
		string toReturn = "Tree Wall\n\nFires a seed at the given location. It it hits terrain, it will sprout into a tree which acts as terrain while it remains";
		
		toReturn += "\n";
		// The duration text is fixed at 5 seconds.
		toReturn += "\nDuration: " + 5 + " seconds.";
		
		return toReturn;
	}
}
