using UnityEngine;

/// <summary>
/// Cloud placed 5 units above the owner. It heals teammates standing inside it for as long as they
/// overlap.
/// </summary>
public class RehydrationDefense : MonoBehaviour {
	
	public float duration;
	public float healingPerSecond;
	public GameObject owner;
	public float tickLength;
	private float timeAlive;
	private float tickCounter;
	private bool performingTick;
	public int teamID;
	
	// Use this for initialization
	void Start () {
	
		if(!gameObject.networkView.isMine){
			return;
		}
		
		MetricsData.waterCloud++;
		
		//initialize spell variables
		tickCounter = 0;
		timeAlive = 0;
		
		ScaleAttributes();
		
		//store a reference to the owner of this spell
		owner = gameObject.GetComponent<_SpellManager>().owner;
		teamID = gameObject.GetComponent<_SpellManager>().teamID;
		
		//set the position of this spell above the owner when cast
		MoveAboveOwner();
	}
	
	void ScaleAttributes(){
		
		
		if(!gameObject.networkView.isMine){
			
			return;
		}
		
		//scale spell bonuses with spell level
		int spellLvl = gameObject.GetComponent<_SpellManager>().spellRank;
		
		// Rank 3 adds 0.5 s of duration and 0.7 healing per second.
		duration = duration + (.25f*(spellLvl-1));
		healingPerSecond = healingPerSecond + (.35f*(spellLvl-1));
	}
	
	// Update is called once per frame
	void Update () {
		performingTick = false;
		tickCounter = tickCounter + Time.deltaTime;
		timeAlive = timeAlive + Time.deltaTime;
		
		TryDestroyObject();
		TrySpellTick();
	}
	
	void TryDestroyObject(){
	
		if(timeAlive >= duration){
			Network.Destroy(gameObject);
		}
	}
	
	void TrySpellTick(){
	
		if(tickCounter >= tickLength){
		
			// The remainder is kept rather than zeroed. With tickLength 0.5, a counter of 0.6
			// carries 0.1 into the next tick.
			tickCounter = tickCounter - tickLength;
			performingTick = true;
		}
	}
	
	void OnTriggerStay(Collider other){
		
		if(other.tag == "NetworkAvatar"){
			GameAIScript script = other.GetComponent<GameAIScript>();
			// Only the client that owns the avatar heals it, so each player is healed once. Health
			// is clamped to maxHealth.
			if(gameObject.GetComponent<_SpellManager>().teamID == script.teamID && other.networkView.isMine){
				
				script.DamagePlayer(-(healingPerSecond*Time.deltaTime), 1);
			
				if(script.currentHealth > script.maxHealth){
				
					script.currentHealth = script.maxHealth;
				}
			}
		}
	}
	
	void MoveAboveOwner(){
		
		if(networkView.isMine){
			
			//calculate spell position above the player position
			Vector3 playerPosition = owner.transform.position;
			
			Vector3 targetPoint = playerPosition;
			targetPoint.z = 0;
			targetPoint.y = targetPoint.y + 5;
			
			transform.position = targetPoint;
		}
	}
	
	//return a struing to be given as this spell's tooltip
	public override string ToString(){	
		//calculate scaled damages	
		int spellLvl = gameObject.GetComponent<_SpellManager>().spellRank;
		
		float tempDuration = duration + (.25f*(spellLvl-1));
		float tempHealingPerSecond = healingPerSecond + (.35f*(spellLvl-1));
		
		string toReturn = "Hydration Cloud\n\nMaterialises a cloud at the target location. While the player is beneath the cloud, they will be periodically healed.";
		
		toReturn += "\n";
		// Healing per second is shown times 10 and truncated.
		toReturn += "\nHealing Per Second: " + (int)(tempHealingPerSecond*10) + ".";
		toReturn += "\nDuration: " + tempDuration + " seconds.";
		return toReturn;
	}
}
