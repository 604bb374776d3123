using UnityEngine;

/// <summary>
/// Crystal whose helpful ticks stack a movement buff.
/// </summary>
public class MovementCrystal : Crystal {
	
	public float movementModifier = 1.1f;
	
	protected override void PerformHelpfulActions(GameAIScript gs) {
		int buffCount = 1;
		for(int i = 0; i < gs.activeMovementBuffs.Count; i++) {
			// Once the full buff is present no more stacks are added until it is gone.
			if(gs.activeMovementBuffs[i].buffName == "Resonating Swiftness!") {
				return;
			}
			if(gs.activeMovementBuffs[i].buffName == "Resonating Swiftness") {
				buffCount = gs.activeMovementBuffs[i].numCharges + 1;
			}
		}
		
		float multiplier = Mathf.Pow(movementModifier, buffCount);
		gs.RemoveMovementBuffsWithName("Resonating Swiftness");
		if(buffCount >= 5) {
			gs.activeMovementBuffs.Add(new MovementBuff("Resonating Swiftness!", "Movement speed greatly increased by a crystal.", 10, multiplier, true, 0, GLOBALS.movementCrystalBuffFull));
		} else {
			// The 2-second duration lets the stacks lapse when the player leaves the crystal.
			gs.activeMovementBuffs.Add(new MovementBuff("Resonating Swiftness", "Movement speed increased by a crystal.", 2, multiplier, true, buffCount, GLOBALS.movementCrystalBuff));
		}
	}
}
