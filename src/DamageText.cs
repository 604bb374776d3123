/*
 * Floating combat numbers. DamageTextController binds to the damageText list of the object's
 * GameAIScript and ages and removes expired entries each frame. Small hits and heals reported
 * through ManageData are summed and flushed as one entry each per second, while very large values
 * are added at once. OnGUI draws every entry with colour, fading and size derived from its age,
 * the viewer and its value.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageText {
  public string text;
  public float timeAlive;
  public Vector3 position;
  public float currentTimeAlive;
  public float damage;
  public bool isDamage;

  public DamageText(string text, float damage, float duration, bool isDamage) {
    this.text = text;
    timeAlive = duration;
    this.damage = damage;
    this.isDamage = isDamage;
    // The random offset puts each number up to 1 unit left or right and 2 to 5 units above the
    // object, so simultaneous numbers don't overlap exactly.
    position = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(2.0f, 5.0f), 0);
  }

  // Returns true if time alive is over, false otherwise.
  public bool Update() {
    currentTimeAlive += Time.deltaTime;
    // The entry drifts down 1 unit per second and reports expiry once its age passes the duration,
    // e.g. after just over 2 seconds for the duration of 2 used by the controller.
    position.y += -1.0f * Time.deltaTime;
    return currentTimeAlive > timeAlive;
  }
}

public class DamageTextController : MonoBehaviour
{
	public List<DamageText> damageText;
  private GameAIScript data;

  public float storedDmg;
  public float storedHealing;
  public float timer;

  public GUIStyle textStyle;

	// Use this for initialization
	void Start ()
  {
  }

  // Update is called once per frame
  void Update() {
    // The list is bound lazily and by reference, so entries added to GameAIScript's list elsewhere
    // are aged and drawn here too; until a GameAIScript exists, Update does nothing.
    if(damageText == null && this.gameObject.GetComponent<GameAIScript>() != null) {
      data = this.gameObject.GetComponent<GameAIScript>();
      damageText = data.damageText;
    }

    if(damageText == null) {
		return;
    }

    for(int i = 0; i < damageText.Count; i++) {
      // After a removal, i is stepped back so the entry that shifted into slot i is not skipped.
      if(damageText[i].Update()) {
        damageText.RemoveAt(i);
        i--;
      }
    }

    // Once more than a second has accumulated, the summed damage and healing are each flushed as a
    // single entry if at least 1, and the totals reset.
    if(timer > 1) {
      timer -= 1;

      if(storedDmg >= 1) {
        DamageText temp = new DamageText(((int)storedDmg).ToString(), storedDmg, 2, true);
        damageText.Add(temp);
        storedDmg = 0;
      }

      if(storedHealing >= 1) {
        DamageText temp2 = new DamageText(((int)storedHealing).ToString(), storedHealing, 2, false);
        damageText.Add(temp2);
        storedHealing = 0;
      }
    }
    timer += Time.deltaTime;
  }

  public void ManageData(float damage) {

    // Values are scaled by 10 before display; for example, 3 becomes 30.
    damage *= 10.0f;     // This is to keep it balanced
    
    // With maxHealth 100, a scaled hit of 30 is added to the per-second total, while 120 goes to
    // the branch below and is shown at once.
    if(damage > 0f && damage < data.maxHealth) {
      storedDmg += damage; 
    }
    else if(damage < 0f && damage > -data.maxHealth) {
      storedHealing += -damage;
    }
    else {

      // Add damage text from missiles
      if(damage >= 5f) {
        DamageText temp = new DamageText(((int)(damage)).ToString(), damage, 2, true);
        damageText.Add(temp);
      }
      // Or heals from critical hits
      else if(damage <= -5f) {
        DamageText temp = new DamageText(((int)(-damage)).ToString(), damage, 2, false);
        damageText.Add(temp);
      }
    }
  }
  
  void OnGUI()
	{
		for(int i = 0; i < damageText.Count; i++) {
			Color color = Color.white;
			// Red and green mark damage and healing on the local player, yellow marks numbers over
			// enemies, and everything else stays white.
			if(gameObject == GLOBALS.player && damageText[i].isDamage) {
				color = Color.red;
			}
			else if(gameObject == GLOBALS.player && !damageText[i].isDamage) {
				color = Color.green;
			}
			else if (data.teamID != GLOBALS.player.GetComponent<GameAIScript>().teamID) {
				color = Color.yellow;
			}

			// The vertical gap between the viewer and this object is added twice to the drawn
			// position.
			float yDifference = GLOBALS.player.transform.position.y - transform.position.y;
			Vector3 yPos = new Vector3(0, yDifference, 0);
      
      // Alpha falls linearly from 1 to 0 over the entry's life; at half its duration it is 0.5.
      color.a = 1 - damageText[i].currentTimeAlive / damageText[i].timeAlive;
      textStyle.normal.textColor = color;
      // Size grows with the number relative to maxHealth; for example, "50" with maxHealth 100
      // gives 20 + (int)1.5 = 21.
      textStyle.fontSize = 20 + (int)((float.Parse(damageText[i].text) / data.maxHealth) * 3);

      
      Vector3 textPos = Camera.main.WorldToScreenPoint(transform.position +
                                                       2f * yPos + damageText[i].position);

      GUI.Label(new Rect(textPos.x, textPos.y, 100, 60), damageText[i].text, textStyle);
    }
  }
}
