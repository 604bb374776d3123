using UnityEngine;

/// <summary>
/// Crystal whose helpful ticks stack a cooldown buff.
/// </summary>
public class CooldownCrystal : Crystal {
	
	public float cooldownModifier = 0.9f;
	
	protected override void PerformHelpfulActions(GameAIScript gs) {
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
}
