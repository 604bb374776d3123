using UnityEngine;

/// <summary>
/// Arena master zone that, once per tick, either stacks a damage buff on or deals a share of max
/// health to owned avatars standing inside it.
/// </summary>
public class GameMasterAura : MonoBehaviour {
	
	public float tickDuration;
	public float basePercent;
	public float baseDamageModifier;
	public float maximumDamageModifier;
	public GameObject aura;
	public Color goodColor;
	public Color badColor;
	
	private float tickTimer = 0;
	
	public bool helpful;
	public float changeTime;
	private float currChangeTime;
	
	private bool isHost;
	
	void Start() {
		currChangeTime = changeTime;
		isHost = GameObject.FindGameObjectWithTag("Server").GetComponent<StartGameData>().isHost;
	}
	
	void Update() {
		tickTimer += Time.deltaTime;
		
		Color buffColor;
		
		if(helpful) {
			buffColor = goodColor;
		} else {
			buffColor = badColor;
		}
		
		// The alpha is forced to 0.2 so the aura stays see-through whatever alpha the inspector
		// colours carry.
		buffColor.a = 0.2f;
		
		aura.renderer.material.color = buffColor;
		
		// Only update the time remaining if this is the host
		if(isHost) {
			// The countdown runs only on the host, so the map toggle is sent once rather than once
			// per client.
			currChangeTime -= Time.deltaTime;
			if(currChangeTime <= 0) {
				currChangeTime = changeTime;
				
				// Toggle the map if these tags exist.
				if(GameObject.FindGameObjectWithTag("RespawnTeam2") != null) {
					// The RPC is routed through the local player's networkView and sent to all, so
					// every peer toggles the map together.
					GLOBALS.player.networkView.RPC("ToggleMap", RPCMode.All);
				}
			}
		}
	}
	
	private void PerformHelpfulActions(Collider other) {
		
		// This is the logic behind allowing people to buff themselves.
		
		// Check to see if we've hit ultimate form.
		int i;
		// Once the finished buff is present no more stacks are added until it is gone.
		for(i = 0; i < other.GetComponent<GameAIScript>().activeDamageBuffs.Count; i++) {
			// Exit this function the player already has the ultimate boost.
			if(other.GetComponent<GameAIScript>().activeDamageBuffs[i].buffName == "Arena Master Supremacy!") {
				return;
			}
		}
		
		GameAIScript gs = other.GetComponent<GameAIScript>();
		int buffCount = gs.SearchDamageBuffsForName("Arena Master Supremacy");
		
		buffCount += 1;
		other.GetComponent<BuffTextController>().ManageData("+Arena Master Damage Boost");
		
		if(buffCount >= 5) {
			// If we're at five buffs, we should give ourselves the ultimate buff.
			float multiplier = Mathf.Min(Mathf.Pow(baseDamageModifier, buffCount), maximumDamageModifier);
			DamageBuff newBuff = new DamageBuff("Arena Master Supremacy!",
				"Increased damage from the arena master.",
				30,
				multiplier,
				true,
				0,
				GLOBALS.gameTextures[7]
			);
			
			// Remove the normal buffs and add the ultimate one
			other.GetComponent<GameAIScript>().RemoveDamageBuffsWithName("Arena Master Supremacy");
			// Any earlier finished buff is removed so only one copy is ever active.
			other.GetComponent<GameAIScript>().RemoveDamageBuffsWithName(newBuff.buffName);
			other.GetComponent<GameAIScript>().activeDamageBuffs.Add(newBuff);
			
			// Update the metrics data
			MetricsData.arenaMasterGains += 1;
		} else {
			// Otherwise, let's give them another stacking buff.
			float multiplier = Mathf.Min(Mathf.Pow(baseDamageModifier, buffCount), maximumDamageModifier);
			// The stacking buff is replaced, not added, and carries the new stack count. Its
			// 2-second duration lets the stacks lapse when the player leaves the zone.
			DamageBuff newBuff = new DamageBuff("Arena Master Supremacy",
				"Increased damage from the arena master.",
				2,
				multiplier,
				true,
				buffCount,
				GLOBALS.gameTextures[6]
			);
			
			// Get rid of all of the existing buffs
			other.GetComponent<GameAIScript>().RemoveDamageBuffsWithName(newBuff.buffName);
			other.GetComponent<GameAIScript>().activeDamageBuffs.Add(newBuff);
		}
	}
	
	private void PerformHurtfulActions(Collider other) {
		float maxHealth = other.GetComponent<GameAIScript>().maxHealth;
		// basePercent is a fraction of max health, so 0.05 on a 200 max health takes 10 per tick.
		float damageReduction = maxHealth * basePercent;
		other.gameObject.GetComponent<GameAIScript>().DamagePlayer(damageReduction, -1);
		
		// Trigger the bloody boarder effect.
		if(GLOBALS.player == other.gameObject) {
			GameObject bloodyBorder = GameObject.FindGameObjectWithTag("BloodyBorder");
			bloodyBorder.GetComponent<BloodyBorderController>().FlashEffect();
		}
	}
	
	void OnTriggerStay(Collider other) {
		// Network Avatars are the players capable of getting damage.
		if(other.tag == "NetworkAvatar") {
			// Only the owner of an avatar applies its effects, so each player is affected once
			// rather than once per client.
			if(other.networkView.isMine) {
				if(!GLOBALS.gameMasterTooltipDisplayed && other.gameObject == GLOBALS.player) {
					GLOBALS.gameMasterTooltipDisplayed = true;
					GameObject.FindGameObjectWithTag("TutorialMessager").GetComponent<Typewriter>().DisplayMessage(GLOBALS.gameMasterDescription);
				}
				
				// tickTimer is shared by every avatar in the zone, so when several owned avatars
				// overlap only the first one checked in a frame gets that tick.
				if(tickTimer > tickDuration) {
					tickTimer = 0;
					
					if(helpful) {
						// Helpful punishment.
						PerformHelpfulActions(other);
					} else {
						// Damaging punishment.
						PerformHurtfulActions(other);
					}
				}
			}
		}	
	}
}
