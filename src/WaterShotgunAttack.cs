/*
 * Casts a spread of water shells. Start counts the cast on the owning peer, aims at the mouse
 * unless a direction was preset, adds shells by spell rank, spawns them over the network, then
 * destroys this object. Each shell copies team, owner and class from this object's _SpellManager.
 * The direction must be set before InstantiateShells reads it.
 */
using UnityEngine;

public class WaterShotgunAttack : MonoBehaviour {
	public int numberOfShells;
	public float totalAngleDifference;
	public GameObject shell;
	
	public Vector3 movementVector;

	// Use this for initialization
	void Start () {
	
		if(networkView.isMine){
		
			MetricsData.waterShotgunCasts++;
		}
	
		CalculateSpellDirection();
		ScaleAttributes();
			
		InstantiateShells();

		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void ScaleAttributes(){
	
		if(!gameObject.networkView.isMine){
		
			return;
		}
	
		//scale spell bonuses with spell level
		int spellLvl = gameObject.GetComponent<_SpellManager>().spellRank;
		
		// Rank 1 adds no shells; rank 3 adds two.
		numberOfShells = numberOfShells + (spellLvl-1);
	}
	
	void InstantiateShells(){
		
		if(!gameObject.networkView.isMine){
		
			return;
		}
	
		float angle = Mathf.Atan2(movementVector.y, movementVector.x);
		// Angles are in radians, since they go straight into Cos and Sin; with zero shells the
		// loop below never runs.
		float angleDif = totalAngleDifference/numberOfShells;
		
		// Five shells give i = -2 to 2, centred on the aim; four give i = -2 to 1, so the fan sits
		// one step to one side.
		for(int i = -(numberOfShells/2); i < (numberOfShells/2)+numberOfShells%2; i ++){
			
			Vector3 shellMovement = new Vector3(Mathf.Cos(angle - angleDif*i), Mathf.Sin(angle - angleDif*i), 0);
			GameObject newShell = (GameObject) Network.Instantiate(shell, transform.position, Quaternion.identity,0);
			
			newShell.GetComponent<WaterShotgunSpell>().movementVector = shellMovement;
			newShell.GetComponent<_SpellManager>().teamID = gameObject.GetComponent<_SpellManager>().teamID;
            newShell.GetComponent<_SpellManager>().owner = gameObject.GetComponent<_SpellManager>().owner;
            newShell.GetComponent<_SpellManager>().classID = gameObject.GetComponent<_SpellManager>().classID;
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
		
		// A preset direction is kept and only normalised.
		if(movementVector == Vector3.zero){
			
			movementVector = targetPoint - spellPosition;
		}
		movementVector.Normalize();
	}
	
	//return a struing to be given as this spell's tooltip
	public override string ToString(){
		return "Water Shotgun\n\nFires multiple projectiles at slightly different angles, each damaging enemies if struck.";
	}
}
