using UnityEngine;

public class WaterShotgunGeneric : MonoBehaviour {

	public int numberOfShells;
	public float totalAngleDifference; //Total angle between first and last shells (in radians).
	public GameObject shell;
	
	//Spell info passed to shell when created
	public Vector3 movementVector;
	public float damage;
	public float range;
	public float speed;
	public float lifetime;

	Vector3 playerBoostMovement;	//Incorporates speed increases from player boosts

	bool isDestroyed;
	
	void Start () {	
		CalculateSpellDirection();
		ScaleAttributes();		

		//RPC blocking
		if(!networkView.isMine)
			return;
		MetricsData.waterShotgunCasts++;

		// Bots skip the charger and always use half charge.
		float chargePercentage = 0.5f;	//Only matters if owner isn't a bot
		if(!gameObject.GetComponent<_SpellManager>().owner.GetComponent<GameAIScript>().isBot)
		{
			PowerSpellCharge chargeScript = GameObject.FindGameObjectWithTag("SpellCharger").GetComponent<PowerSpellCharge>();
			chargeScript.isCharging = false;
			chargePercentage = chargeScript.currentChargeTime/chargeScript.maxChargeTime;
		}
		
		// Charge maps to a 0.5..1.0 factor, so an uncharged cast fires half the shells; e.g. 8
		// shells at 0% charge gives 4, at 100% gives 8. Truncation can reach 0 shells.
		numberOfShells = (int)((float)numberOfShells*(1.0f+chargePercentage)/2.0f);
		totalAngleDifference *= (1.0f+chargePercentage)/2.0f;
		// Speed factor runs 0.75..1.0 with charge, so charge matters less for speed than for count
		// and spread.
		speed *= (3.0f+chargePercentage)/4.0f;		
		
		playerBoostMovement = GLOBALS.player.GetComponent<MovementController>().velocity;
		
		//Use movementVector given owner if not zero (prevents crazy toggling or targeting in corner)
		if (gameObject.GetComponent<_SpellManager>().movementVector != Vector3.zero) {
			movementVector = gameObject.GetComponent<_SpellManager>().movementVector;
			GameObject owner = gameObject.GetComponent<_SpellManager>().owner;
			owner.GetComponent<GameAIScript>().gunLookAtPosition = owner.transform.position + 100.0f*movementVector;
		}
		
		InstantiateShells();
		
		// Destroyed once the shells are made; all work happens in Start.
		Destroy(gameObject);	//Water Shotgun spell is not itself a projectile, so destroy it soon after casting
	}
	
	void Update () {	
	}
	
	void ScaleAttributes() {
		if (!gameObject.networkView.isMine) {
			return;
		}
		
		//Scaling based on rank and other modifiers
		int rank = gameObject.GetComponent<_SpellManager>().spellRank;
		// One extra shell per rank above 1, added before charge scaling so charge also scales the
		// rank bonus.
		numberOfShells += (rank - 1)*1;
		damage += (rank * .8f) /5.0f;
		speed *= Mathf.Pow(1.03f, rank);
		lifetime *= Mathf.Pow(1.03f, rank);
		damage *= gameObject.GetComponent<_SpellManager>().owner.GetComponent<GameAIScript>().damageModifier;
	}
	
	void InstantiateShells() {
		if (!gameObject.networkView.isMine) {
			return;
		}
		
		float centerAngle = Mathf.Atan2(movementVector.y, movementVector.x);
		// Dividing by numberOfShells means the outermost shells span slightly less than
		// totalAngleDifference.
		float differencePerShell = totalAngleDifference/numberOfShells;	//The angular difference between each shell

		// Runs numberOfShells times centred on zero; odd counts put one shell on the aim vector,
		// e.g. 5 gives i = -2..2, 4 gives i = -2..1.
		for (int i = -(numberOfShells/2); i < (numberOfShells/2) + (numberOfShells%2); i++) {			//One shell lands on the vector
			Vector3 shellMovementVector = new Vector3(Mathf.Cos(centerAngle - differencePerShell*i), Mathf.Sin(centerAngle - differencePerShell*i), 0);
			
			GameObject shellInstance = (GameObject)Network.Instantiate(shell, transform.position, Quaternion.identity, 0);
			shellInstance.GetComponent<WaterShotgunSpell>().movementVector = shellMovementVector;
			
			//For Cast and ChargeCast
			shellInstance.GetComponent<_SpellManager>().teamID = gameObject.GetComponent<_SpellManager>().teamID;
			shellInstance.GetComponent<_SpellManager>().owner = gameObject.GetComponent<_SpellManager>().owner;
			shellInstance.GetComponent<_SpellManager>().classID = gameObject.GetComponent<_SpellManager>().classID;
			
			WaterShotgunSpell shellSpellScript = shellInstance.GetComponent<WaterShotgunSpell>();
			shellSpellScript.damage = damage;
			shellSpellScript.range = range;
			shellSpellScript.speed = speed;
			shellSpellScript.lifetime = lifetime;			
		}
	}
	
	void CalculateSpellDirection() {
		Vector3 playerPosition = gameObject.transform.position;
		Vector3 mouseScreenPosition;
		Vector3 mouseWorldPosition;
		
		// The z of the camera's position, negated, is the depth handed to ScreenToWorldPoint so
		// the mouse point is projected onto the z = 0 plane.
		mouseScreenPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1);
		mouseWorldPosition = Camera.main.ScreenToWorldPoint(mouseScreenPosition);
		mouseWorldPosition.z = 0;
		
		// A preset movementVector takes priority over mouse aim.
		if(movementVector == Vector3.zero)
		movementVector = mouseWorldPosition - playerPosition;		
		
		movementVector.Normalize();
	}
	
	public override string ToString() {
		int rank = gameObject.GetComponent<_SpellManager>().spellRank;
		// Tooltip recomputes the rank bonus with the 0.8/5 per rank used in ScaleAttributes, and
		// ignores charge.
		int numShells = numberOfShells + (rank - 1) * 1;
		float dmg = damage + ((float)rank*.8f)/5.0f;
		
		dmg *= GLOBALS.player.GetComponent<GameAIScript>().damageModifier;
		
		string aString = "Water Shotgun\n\nFires multiple projectiles at slightly different angles, each damaging enemies if struck.";
		aString+= "\n";
		aString += "\nNumber of Shells: " + numShells + ".";
		aString += "\nDamage Per Shell: " + dmg * 10 + ".";
		return aString;
	}
}
