/*
 * A wooden shield spell: on the owning peer it adds a DamageShieldBuff to its owner's GameAIScript
 * at cast time, then follows the owner every frame. It is network-destroyed once duration passes
 * or the buff's shieldAmount falls to 0.5 or below. Copies on other peers do nothing in Update.
 */
using UnityEngine;

public class WoodenFormDefense : MonoBehaviour {
	
	public float duration;
	public float damageTakenModifier;
	
	float spellTimer;
	
	GameObject owner;
	GameAIScript ownerAI;
	DamageShieldBuff buff;
	
	void Start () {
		
		if (!gameObject.networkView.isMine){
			return;	
			}
		
		MetricsData.woodenFormCasts++;
		spellTimer = 0;
		
		owner = gameObject.GetComponent<_SpellManager>().owner;
		ownerAI = owner.GetComponent<GameAIScript>();
		
		ScaleAttributes();
		
		buff = new DamageShieldBuff("Wooden Form", "Player is protected by a shield of wood.", duration, damageTakenModifier,true, 0, GLOBALS.gameTextures[(int)GameTextureIndex.WOODSHIELD]);
		ownerAI.activeShieldBuffs.Add(buff);
	}
	
	void ScaleAttributes() {
		
		if (!gameObject.networkView.isMine){
			return;	
			}
		
		int rank = gameObject.GetComponent<_SpellManager>().spellRank;
		
		// Rank 3 adds 2 to damageTakenModifier and multiplies duration by 1.1^3 = 1.331; both
		// values feed the buff built after this call.
		damageTakenModifier += 1*(rank-1);
		float strengthRank = Mathf.Pow(1.1f, rank);
		duration *= strengthRank;
	}
	
	void Update(){
		
		if (!gameObject.networkView.isMine){
			return;	
			}
		
		spellTimer += Time.deltaTime;
		
		PositionOnPlayer();
		TryDestroySpell();
		
		if(buff.shieldAmount <= 0.5f) {
			Network.Destroy(gameObject);
		}
	}
	
	void PositionOnPlayer() {

		transform.position = owner.transform.position;
	}
	
	void TryDestroySpell() {
	
		if (spellTimer >= duration) {
			Network.Destroy(gameObject);
		}
	}
	
	public override string ToString (){
		
		string stringRep = "Wooden Form\n\nPlaces a shield on the player, absorbing any damage which would hurt the player, depleting the shield instead.";
		
		int rank = gameObject.GetComponent<_SpellManager>().spellRank;
		
		
		// Repeats the rank scaling for display: the modifier is shown times 10, and the duration
		// is truncated to whole seconds.
		float newDMG = damageTakenModifier + (rank-1);
		
		float strengthRank = Mathf.Pow(1.1f, rank);
		float newDur = duration * strengthRank;
		
		stringRep += "\n";
		
		stringRep += "\n" + "\nDamage Absorbed: " + (int)(newDMG*10) + ".";
		stringRep += "\nDuration: " + (int)(newDur) + " seconds.";
		
		return stringRep;
	}

}
