/*
 * Applies a caster self-buff from the instance whose networkView is local. Start scales the stats
 * by rank, then adds a damage-taken buff and a damage-over-time effect to the owner's GameAIScript
 * lists, both lasting the scaled duration. Update keeps the object on the owner and
 * network-destroys it once spellTimer reaches that duration.
 */
using UnityEngine;

public class FlameCloakDefense : MonoBehaviour {

	// Use this for initialization
	public float duration;
	public float damageTakenModifier;
	public float damageTakenPerSecond;
	
	private float spellTimer;
	private GameObject owner;
	private GameAIScript ownerAI;
	
	void Start () {
		if(!gameObject.networkView.isMine){
			return;
		}
		//Debug purposes
		MetricsData.flameCloak++;
	
		spellTimer = 0;
		owner = gameObject.GetComponent<_SpellManager>().owner;
		ownerAI = owner.GetComponent<GameAIScript>();
		// Must run before the buffs are built so they carry the rank-scaled duration and modifier.
		ScaleAttributes();
		
		//Actual spell script
		DamageTakenBuff playerBuff = new DamageTakenBuff("Flame Shield", "Player is protected by flames, taking less damage.", duration, damageTakenModifier, true, 0, GLOBALS.gameTextures[9]);
		DoTLogic flameEffect =  new DoTLogic("Flame Shield", "Player is suffering damage from the surrounding flames.", duration, 
				0, 0, damageTakenPerSecond, false, 0, GLOBALS.gameTextures[17]);
		ownerAI.activeDamageTakenBuffs.Add(playerBuff);
		ownerAI.activeDots.Add(flameEffect);
	}
	
	void ScaleAttributes(){
		if(!gameObject.networkView.isMine){
			return;
		}
		int rank = gameObject.GetComponent<_SpellManager>().spellRank;
		// Example at rank 3: duration gains 1 second and the modifier drops by 0.06; rank 1 leaves
		// both unchanged.
		duration += 0.5f * (rank - 1);
		damageTakenModifier -= 0.03f * (rank - 1);
	}
	
	void Update () {
		if(!networkView.isMine){
			return;
		}
		
		//Spell behaviour
		spellTimer += Time.deltaTime;
		PositionOnPlayer();
		TryDestroySpell();
	}
	
	void PositionOnPlayer(){
		transform.position = owner.transform.position;
	}
	
	void TryDestroySpell(){
		if(spellTimer >= duration){
			Network.Destroy(gameObject);
		}
	}
	public override string ToString(){
		int rank = gameObject.GetComponent<_SpellManager>().spellRank;
		string displayedDuration;
		string displayedDamageReduction;
		string desc;
		
		float scaledDuration = duration + 0.5f * (rank - 1);
		displayedDuration = scaledDuration.ToString() + " seconds.";
		// Adds the same rank terms to the fields, so a modifier of 0.5 at rank 3 shows 100 - 44 =
		// 56%.
		displayedDamageReduction = (100f - (damageTakenModifier - 0.03f * (rank - 1))*100).ToString() + "%.";
		desc = "Flame Cloak\n\nEngulfs the player in protective flames, dealing slight damage, but greatly reducing incoming damage.";
		desc += "\n";
		desc += "\nDuration: " + displayedDuration;
		desc += "\nDamage Reduction: " + displayedDamageReduction;
		return desc;
	}
}
