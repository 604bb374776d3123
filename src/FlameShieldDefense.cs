/*
 * Grants the caster a shield from the instance whose networkView is local. Start adds a
 * damage-taken buff with a zero modifier and turns off the owner's MovementController control.
 * Each frame the shield follows the owner and feeds mana back; once timeAlive passes duration,
 * PerformDeathFunctions returns control and network-destroys the shield.
 */
using UnityEngine;

public class FlameShieldDefense : MonoBehaviour {

	// Use this for initialization
	public float duration;
	public float maximumManaAdded = 25;
	private float timeAlive;
	private float manaAdded;
	private GameObject owner;
	private bool regeneratingMana;
	
	void Start () {
		if(!gameObject.networkView.isMine){
			return;
		}
		//Debug purposes
		MetricsData.flameShield++;
	
		timeAlive = 0;
		owner = gameObject.GetComponent<_SpellManager>().owner;
		// Runs before the buff is built so the buff lasts the scaled duration.
		ScaleAttributes();
		DamageTakenBuff flameShield = new DamageTakenBuff("Flame Shield", 
			"Unit is protected in a flame shield and taking no damage.", 
			duration, 0, true, 0, GLOBALS.gameTextures[8]);
		owner.GetComponent<GameAIScript>().activeDamageTakenBuffs.Add(flameShield);
		PausePlayer();
	}
	
	void ScaleAttributes(){
		int rank = gameObject.GetComponent<_SpellManager>().spellRank;
		GameAIScript ownerAI = GLOBALS.player.GetComponent<GameAIScript>();
		//Adds .3 seconds per each spell rank, and sets the mana gained to half of the mana pool
		duration += 0.3f * (rank - 1);
		// Uses GLOBALS.player's maxMana and replaces the field's default of 25; a maxMana of 100
		// gives 50.
		maximumManaAdded = ownerAI.maxMana / 2;
	}
	
	void Update () {
		if(!gameObject.networkView.isMine){
			return;
		}
		timeAlive += Time.deltaTime;
		CentreShieldOnPlayer();
		
		if(timeAlive > duration){
			PerformDeathFunctions();
		}
		
		GameAIScript temp = owner.GetComponent<GameAIScript>();
		// Adding maximumManaAdded / duration per second spreads the total over the shield's life:
		// 50 mana over 2 seconds is 25 per second, capped at maxMana on the next line.
		owner.GetComponent<GameAIScript>().currentMana += (maximumManaAdded / duration) * Time.deltaTime;
		temp.currentMana = Mathf.Min(temp.currentMana, temp.maxMana);
	}
	
	void OnTriggerEnter(Collider other){
		if(other.tag == "Projectile"){
			regeneratingMana = true;
		}
	}
	
	void CentreShieldOnPlayer(){
		gameObject.transform.position = owner.transform.position;
	}
	
	void PausePlayer(){
		owner.GetComponent<MovementController>().canControl = false;
	}
	
	void UnpausePlayer(){
		owner.GetComponent<MovementController>().canControl = true;
	}
	
	//CALLED UPON SPELL END
	public void PerformDeathFunctions(){
		// Start disabled control, so without this call canControl would stay false after the
		// shield is gone.
		UnpausePlayer();
		Network.Destroy(gameObject);
	}
	
	public override string ToString(){
		int rank = gameObject.GetComponent<_SpellManager>().spellRank;
		GameAIScript ownerAI = GLOBALS.player.GetComponent<GameAIScript>();
		string displayedDuration;
		string desc;
		
		float durationDisplayed = duration + 0.3f * (rank - 1);
		displayedDuration = durationDisplayed.ToString();
		desc = "Flame Shield\n\nConjures a protective shield around the player, preventing all incoming damage. All damage taken grants mana to the player.";
		desc += "\n";
		desc += "\nDuration: " + displayedDuration + " seconds.";
		return desc;
	}
}
