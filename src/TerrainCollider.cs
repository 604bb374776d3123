/*
 * A trigger volume that steers bots, meaning avatars carrying a BotSpellGenerator, as they pass
 * through. On entry, jumpID chooses always, half-chance or rising-only jumping, and val 2 picks a
 * random left or right direction. While a bot stays inside, any val other than 0 or 2 keeps
 * forcing its direction to val.
 */
using UnityEngine;

public class TerrainCollider : MonoBehaviour {
	public int val;			// -1 if northern border, 1 if southern
	public int jumpID;
  public int chanceForRight;
	// colliders have to be per player

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	                                
	void OnTriggerEnter(Collider other) {
    if(other.GetComponent<BotSpellGenerator>() == null)
      return;

    if(jumpID == 1) {
       other.GetComponent<MovementController>().TryJump(other.GetComponent<CharacterController>());
    }

    if(jumpID == 2) {
      // Random.Range(1, 3) returns 1 or 2, so a jump happens half the time.
      if(Random.Range(1, 3) == 1)
        other.GetComponent<MovementController>().TryJump(other.GetComponent<CharacterController>());
    }

    if(jumpID == 3) {
        // Jumps only while the bot is already moving upward.
        if(other.GetComponent<MovementController>().velocity.y > 0)
          other.GetComponent<MovementController>().TryJump(other.GetComponent<CharacterController>());
    }


		if(val == 2) {
      // With chanceForRight 70, 70 of the 100 values from 0 to 99 fall below it, so dist becomes 1
      // with a 70% chance and -1 otherwise.
      if(Random.Range(0, 100) < chanceForRight)
				other.GetComponent<MovementController>().dist = 1;
			else
        other.GetComponent<MovementController>().dist = -1;
    }
	}

  void OnTriggerStay(Collider other)
  {
  	if (other.gameObject.tag == "NetworkAvatar")
  	{
      if(other.GetComponent<BotSpellGenerator>() == null)
        return;

  		// Reassigned every physics step while inside, so the bot cannot leave the direction set by
  		// this border.
  		if (val != 0 && val != 2)
  			other.GetComponent<MovementController>().dist = val;	
  	}
  }
}
