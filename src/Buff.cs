/*
 * Timed status effects. Buff holds the name, tooltip text, duration, elapsed timer, buff/debuff
 * flag, charge count and icon, and each subclass adds one modifier value: a cooldown multiplier, a
 * damage modifier, a shield amount or a damage-taken modifier. Every UpdateBuff, base and override
 * alike, only adds the frame time to currentTimer. Nothing in these classes compares the timer
 * with buffDuration or applies the modifier, so expiry and effect are left to the code holding the
 * buff.
 */
using UnityEngine;

public class Buff {
	public string buffName;				
	public string buffDescription;		// Tooltip explaining terms and duration
	public float buffDuration;			// Duration of the buff/debuff
	public float currentTimer;			// Used to track when the buff expires
  public bool isBuff;       // Buff or debuff?
  public int numCharges;    // How many charges/stacks does this buff have?
  public Texture buffTexture;
	
	public Buff(string buffName, string buffDescription, float buffDuration,
               bool isBuff, int numCharges, Texture buffTexture) {
		// The timer starts at 0 and grows only through UpdateBuff.
		currentTimer = 0;
		this.buffName = buffName;
		this.buffDescription = buffDescription;
		this.buffDuration = buffDuration;
		this.buffTexture = GLOBALS.movementCrystalBuff;
    this.isBuff = isBuff;
    this.numCharges = numCharges;
    this.buffTexture = buffTexture;
	}
	
	// Only updates timer, so all classes should have a custom UpdateBuff (including this one)
	public virtual void UpdateBuff() {
		// Adding Time.deltaTime means the timer tracks seconds only if UpdateBuff is called
		// exactly once per frame.
		currentTimer += Time.deltaTime;
	}
}

// Decreases cooldown cdr percent, to stack use a number between 1.0 and 0
public class CooldownBuff : Buff {
	public float cooldownModifier;
	
	public CooldownBuff(string buffName, string buffDescription, float buffDuration,
                      float cooldownModifier, bool isBuff, int numCharges, Texture buffTexture) :
		base(buffName, buffDescription, buffDuration, isBuff, numCharges, buffTexture) {
		this.cooldownModifier = cooldownModifier;
	}
	
	public override void UpdateBuff() {
		currentTimer += Time.deltaTime;
	}
}

/// <summary>
/// Like the other subclasses, DamageBuff only stores its modifier for other code to read; its
/// UpdateBuff behaves exactly like the base one.
/// </summary>
public class DamageBuff : Buff {
	public float damageModifier;

	public DamageBuff(string buffName, string buffDescription,
                    float buffDuration, float damageModifier, bool isBuff,
                    int numCharges, Texture buffTexture) :
		base(buffName, buffDescription, buffDuration, isBuff, numCharges, buffTexture) {
		this.damageModifier = damageModifier;
	}

	public override void UpdateBuff() {
		currentTimer += Time.deltaTime;
	}
}

/// <summary>
/// shieldAmount is stored as given; nothing here reduces it or ties it to numCharges.
/// </summary>
public class DamageShieldBuff : Buff {
	public float shieldAmount;

	public DamageShieldBuff(string buffName, string buffDescription, float buffDuration,
                    float shieldAmount, bool isBuff, int numCharges, Texture buffTexture) :
		base(buffName, buffDescription, buffDuration, isBuff, numCharges, buffTexture) {
		this.shieldAmount = shieldAmount;
	}

	public override void UpdateBuff() {
		currentTimer += Time.deltaTime;
	}
}

public class DamageTakenBuff : Buff {
	public float damageTakenModifier;

	public DamageTakenBuff(string buffName, string buffDescription, float buffDuration,
                         float damageTakenModifier, bool isBuff, int numCharges, Texture buffTexture) :
		base(buffName, buffDescription, buffDuration, isBuff, numCharges, buffTexture) {
		this.damageTakenModifier = damageTakenModifier;
	}

	public override void UpdateBuff() {
		currentTimer += Time.deltaTime;
	}
}
