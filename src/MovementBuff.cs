/*
 * A Buff holding a movement multiplier; UpdateBuff only advances currentTimer by the frame time.
 */
using UnityEngine;

public class MovementBuff : Buff
{
	public float movementModifier;

	public MovementBuff(string buffName, string buffDescription, float buffDuration, float movementModifier, bool isBuff, int numCharges, Texture buffTexture) 
	: base(buffName,buffDescription, buffDuration, isBuff, numCharges, buffTexture)
	{
		this.movementModifier = movementModifier;
	}
	
	//Called every frame
	public override void UpdateBuff() {
		currentTimer += Time.deltaTime;
	}
}
