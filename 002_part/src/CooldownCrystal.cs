using UnityEngine;

/// <summary>
/// Map crystal that, once per tick, stacks a cooldown buff on owned avatars standing at it while
/// helpful, or deals a share of max health while harmful. GameManager.ToggleCrystals flips it.
/// </summary>
public class CooldownCrystal : MonoBehaviour {
	
	public bool helpful = true;
	public GameObject cryModel;
	public GameObject lighting;
	
	public float tickDuration = 1;
	public float basePercent = 0.05f;
	public float cooldownModifier = 0.9f;
	
	private float tickTimer = 0;
	
	// Update is called once per frame
	void Update () {
		tickTimer += Time.deltaTime;
	}
	
	private void PerformHelpfulActions(GameAIScript gs) {
		int buffCount = 1;
		for(int i = 0; i < gs.activeCooldownBuffs.Count; i++) {
			// Once the full buff is present no more stacks are added until it is gone.
			if(gs.activeCooldownBuffs[i].buffName == "Resonating Speed!") {
				return;
			}
			if(gs.activeCooldownBuffs[i].buffName == "Resonating Speed") {
				buffCount = gs.activeCooldownBuffs[i].numCharges + 1;
			}
		}
		
		float multiplier = Mathf.Pow(cooldownModifier, buffCount);
		gs.RemoveCooldownBuffsWithName("Resonating Speed");
		if(buffCount >= 5) {
			gs.activeCooldownBuffs.Add(new CooldownBuff("Resonating Speed!", "Cooldowns greatly reduced by a crystal.", 10, multiplier, true, 0, GLOBALS.cooldownBuffFull));
		} else {
			// The 2-second duration lets the stacks lapse when the player leaves the crystal.
			gs.activeCooldownBuffs.Add(new CooldownBuff("Resonating Speed", "Cooldowns reduced by a crystal.", 2, multiplier, true, buffCount, GLOBALS.cooldownBuff));
		}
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
