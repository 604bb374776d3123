using UnityEngine;

public class DoTLogic : Buff {
  /// <summary>
  /// Here owner is an int, unlike the GameObject owners elsewhere.
  /// </summary>
  public int owner;
  public float damagePerSecond;
  public int elementType;

  public DoTLogic(string buffName, string buffDescription, float buffDuration,
                  int elementType, int owner, float damagePerSecond,
                  bool isBuff, int numCharges, Texture buffTexture) :
    base(buffName, buffDescription, buffDuration, isBuff, numCharges, buffTexture) {
      this.owner = owner;
      this.damagePerSecond = damagePerSecond;
      this.elementType = elementType;
  }
  
  // Only updates timer, so all classes should have a custom UpdateBuff (including this one)
  public override void UpdateBuff() {
    // Only advances the timer. No damage is applied here.
    currentTimer += Time.deltaTime;
  }
}
