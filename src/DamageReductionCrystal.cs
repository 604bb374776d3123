using UnityEngine;

/// <summary>
/// Crystal whose helpful ticks stack a damage-taken buff.
/// </summary>
public class DamageReductionCrystal : Crystal {
	
	public float damageTakenModifier = 0.9f;
	
	protected override void PerformHelpfulActions(GameAIScript gs) {
		int buffCount = 1;
		for(int i = 0; i < gs.activeDamageTakenBuffs.Count; i++) {
			// Once the full buff is present no more stacks are added until it is gone.
			if(gs.activeDamageTakenBuffs[i].buffName == "Resonating Tenacity!") {
				return;
			}
			if(gs.activeDamageTakenBuffs[i].buffName == "Resonating Tenacity") {
				buffCount = gs.activeDamageTakenBuffs[i].numCharges + 1;
			}
		}
		
		float multiplier = Mathf.Pow(damageTakenModifier, buffCount);
		gs.RemoveDamageReductionBuffsWithName("Resonating Tenacity");
		if(buffCount >= 5) {
			gs.activeDamageTakenBuffs.Add(new DamageTakenBuff("Resonating Tenacity!", "Damage taken greatly reduced by a crystal.", 10, multiplier, true, 0, GLOBALS.damageReductBuffFull));
		} else {
			// The 2-second duration lets the stacks lapse when the player leaves the crystal.
			gs.activeDamageTakenBuffs.Add(new DamageTakenBuff("Resonating Tenacity", "Damage taken reduced by a crystal.", 2, multiplier, true, buffCount, GLOBALS.damageReductBuff));
		}
	}
}
