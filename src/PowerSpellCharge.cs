/*
 * Runs the charge-up of the power attack and draws its bar. Each frame, Update advances
 * currentChargeTime. A press of "Power Attack" while spell 0 is castable restarts it and begins
 * charging. Death stops charging, and reaching autoReleaseTime casts spell 0. Comparing isCharging
 * with previousCharge finds the frames where charging starts or stops, so the movement penalty is
 * applied once and removed once.
 */
using UnityEngine;

public class PowerSpellCharge : MonoBehaviour {
	public Texture unchargedTexture;
	public Texture chargedTexture;
	public Texture completelyChargedTexture;
	public float maxChargeTime;
	public float currentChargeTime;
	public bool isCharging;
	public float autoReleaseTime;
	
	/// <summary>
	/// Holds the previous frame's isCharging. It is updated as the last step of Update.
	/// </summary>
	private bool previousCharge;
	
	// Use this for initialization
	void Start () {
		currentChargeTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!isCharging)
			audio.Stop();
		else
			if (!audio.isPlaying && currentChargeTime < .5f)
				audio.Play();
		
		// The timer keeps counting even when not charging. A press resets it to 0.
		currentChargeTime += Time.deltaTime;
		
		if (Input.GetButtonDown("Power Attack") && GLOBALS.player.GetComponent<SpellGenerator>().IsCastable(0))
		{
			if (!GLOBALS.powerAttackDisplayed)
			{
				GLOBALS.powerAttackDisplayed = true;
				GameObject.FindGameObjectWithTag("TutorialMessager").GetComponent<Typewriter>().DisplayMessage(GLOBALS.powerAttackDescription);
			}
			isCharging = true;
			currentChargeTime = 0;
		}
		
		if (GLOBALS.player.GetComponent<GameAIScript>().isDead)
		{
			isCharging = false;
		}
		
		// This method clears isCharging only on death, so the cast is repeated on each frame until
		// something sets isCharging to false.
		if (currentChargeTime >= autoReleaseTime && isCharging)
		{
			GLOBALS.player.GetComponent<SpellGenerator>().CastSpell(0);
		}
		
		if (!previousCharge && isCharging)
		{
			MovementController mc = GLOBALS.player.GetComponent<MovementController>();
			
			// The penalty subtracts 10 speed, 5 from maximum x velocity and 5 jump height. The
			// stop branch below adds back exactly the same amounts.
			mc.initialMoveSpeed -= 10;
			mc.initialMaxVelocity.x -= 5;
			mc.jumpHeight-=5;
		}
		if (previousCharge && !isCharging)
		{
			MovementController mc = GLOBALS.player.GetComponent<MovementController>();
			
			mc.initialMoveSpeed += 10;
			mc.initialMaxVelocity.x += 5;
			mc.jumpHeight+=5;
		}
		
		if (isCharging)
			GLOBALS.player.GetComponent<GameAIScript>().chargeEffect.particleEmitter.emit = true;
		else
			GLOBALS.player.GetComponent<GameAIScript>().chargeEffect.particleEmitter.emit = false;
		
		previousCharge = isCharging;
	}
	
	void OnGUI()
	{
		if (!isCharging)
			return;
		
		Rect bg = new Rect(Screen.width/2 - 250, Screen.height-250, 500, 20);
		
		// For example, maxChargeTime 2 and a charge time of 1 give a width of 250. From a charge
		// time of 2 onward, the width is capped at 500.
		float chargeAmt = Mathf.Min(currentChargeTime/maxChargeTime * 500, 500);
		
		Rect chargeBar = new Rect(Screen.width/2 - 250, Screen.height-250, chargeAmt, 20);
		Rect full = new Rect(Screen.width/2 - 266, Screen.height-267, 532, 54);
		
		GUI.DrawTexture(bg, unchargedTexture);
		GUI.DrawTexture(chargeBar, chargedTexture);
		// The frame is 16 pixels wider and 17 taller on each side, and it is drawn only once full
		// charge is reached.
		if (currentChargeTime >= maxChargeTime)
			GUI.DrawTexture(full, completelyChargedTexture);
	}
}
