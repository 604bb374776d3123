using UnityEngine;

/// <summary>
/// Map crystal (tag "Crystal") that, once per tick, stacks its buff on owned avatars standing at it
/// while helpful, or deals a share of max health while harmful. GameManager.ToggleCrystals flips it.
/// </summary>
public class Crystal : MonoBehaviour {
	
	public bool helpful = true;
	public GameObject cryModel;
	public GameObject lighting;
	
	public float tickDuration = 1;
	public float basePercent = 0.05f;
	
	private float tickTimer = 0;
	
	// Update is called once per frame
	void Update () {
		tickTimer += Time.deltaTime;
	}
	
	// Adds one stack of the crystal's buff, or the "!" version at full stacks
	protected virtual void PerformHelpfulActions(GameAIScript gs) {
	}
	
	void OnTriggerStay(Collider other) {
		// Only the owner of an avatar applies its effects, so each player is affected once.
		if(other.tag != "NetworkAvatar" || !other.networkView.isMine) {
			return;
		}
		
		if(!GLOBALS.crystalTooltipDisplayed && other.gameObject == GLOBALS.player) {
			GLOBALS.crystalTooltipDisplayed = true;
			GameObject.FindGameObjectWithTag("TutorialMessager").GetComponent<Typewriter>().DisplayMessage(GLOBALS.crystalDescription);
		}
		
		if(tickTimer > tickDuration) {
			tickTimer = 0;
			GameAIScript gs = other.GetComponent<GameAIScript>();
			
			if(helpful) {
				PerformHelpfulActions(gs);
			} else {
				gs.DamagePlayer(gs.maxHealth * basePercent, -1);
				if(GLOBALS.player == other.gameObject) {
					GameObject.FindGameObjectWithTag("BloodyBorder").GetComponent<BloodyBorderController>().FlashEffect();
				}
			}
		}
	}
}
