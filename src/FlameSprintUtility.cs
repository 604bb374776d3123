/*
 * Runs a sprint from the instance whose networkView is local. Start scales the stats by rank, adds
 * a MovementBuff to the owner and raises the owner's jumpHeight by 1, which TryDestroySpell takes
 * back. Each frame it follows the owner and network-spawns a spawnedComponent every tickDuration
 * seconds, passing on the owner, team and class. It also drains damageTakenPerSecond from the
 * owner until duration ends.
 */
using UnityEngine;

public class FlameSprintUtility : MonoBehaviour {

	// Use this for initialization
	public float duration;
	public float tickDuration;
	public float movementModifier;
	public float damageTakenPerSecond;
	public GameObject spawnedComponent;
	
	private float tickTimer;
	private float spellTimer;
	private GameObject owner;
	private GameAIScript ownerAI;
	
	void Start () {
		if(!gameObject.networkView.isMine){
			return;
		}
		//For Debug purposes
		MetricsData.flameSprint++;
	
		owner = gameObject.GetComponent<_SpellManager>().owner;
		ownerAI = owner.GetComponent<GameAIScript>();
		ScaleAttributes();
		//Set the initial buff
		MovementBuff flameSprintBuff = new MovementBuff("Flame Sprint", 
			"Player is moving faster at the cost of health.", 
			duration, movementModifier, true, 0, GLOBALS.gameTextures[9]);
		ownerAI.activeMovementBuffs.Add(flameSprintBuff);
		owner.GetComponent<MovementController>().jumpHeight += 1; //Prevents negative jump heights for some reason
	}
	
	void ScaleAttributes(){
		if(!gameObject.networkView.isMine){
			return;
		}
		int rank = gameObject.GetComponent<_SpellManager>().spellRank;
		// Example at rank 3: duration gains 1 second, movementModifier gains 0.06, and ticks come
		// 0.03 seconds sooner.
		duration += 0.5f * (rank - 1);
		movementModifier += 0.03f * (rank - 1);
		tickDuration -= 0.015f * (rank - 1);
	}
	
	void Update () {
		if(!gameObject.networkView.isMine){
			return;
		}
		PositionOnPlayer();
		// Both checks run before the timers advance, so they act on the previous frame's totals.
		TryDestroySpell();
		TryTick();
		tickTimer += Time.deltaTime;
		spellTimer += Time.deltaTime;
		// The drain scales with frame time, so at 2 per second a 4-second sprint costs 8 health.
		ownerAI.DamagePlayer(damageTakenPerSecond * Time.deltaTime, 0);
	}
	
	void PositionOnPlayer(){
		transform.position = owner.transform.position;
	}
	
	void TryDestroySpell(){
		if(spellTimer >= duration){
			owner.GetComponent<MovementController>().jumpHeight -= 1;
			Network.Destroy(gameObject);
		}
	}
	
	void TryTick(){
		if(tickTimer >= tickDuration){
			//Instantiate our effect
			GameObject instantiated = (GameObject)Network.Instantiate(spawnedComponent, transform.position, Quaternion.identity, 0);
			//We need to pass along the owner of this spell
			instantiated.GetComponent<FlameSprintEffect>().owner = owner;
			instantiated.GetComponent<_SpellManager>().owner = owner;
			instantiated.GetComponent<_SpellManager>().teamID = gameObject.GetComponent<_SpellManager>().teamID;
			instantiated.GetComponent<_SpellManager>().classID = gameObject.GetComponent<_SpellManager>().classID;
			// Subtracting keeps the overshoot: with tickDuration 0.2 and tickTimer 0.23, the next
			// tick starts from 0.03. At most one spawn happens per frame.
			tickTimer -= tickDuration;
		}	
	}
	
	public override string ToString(){
		string desc = "Flame Sprint\n\nThe player gains extreme movement speed and will drop flame patches while sprinting.";
		int rank = gameObject.GetComponent<_SpellManager>().spellRank;
		// A modifier of 1.5 at rank 1 shows 50%.
		string displayedMovementBonus = Mathf.RoundToInt(((movementModifier + 0.03f * (rank -1)) * 100) - 100).ToString() +  
			"%.";
		string displayedDuration = (duration + 0.5f * (rank - 1)).ToString() + " seconds.";
		desc += "\n";
		desc += "\nMovement Speed Bonus: " + displayedMovementBonus;
		desc += "\nDuration: " + displayedDuration;
		return desc;
	}
}
