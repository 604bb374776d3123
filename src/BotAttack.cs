using UnityEngine;

/// <summary>
/// Slowing projectile. Movement, lifetime and hits are handled only by the network owner.
/// </summary>
public class BotAttack : MonoBehaviour{
  public float range;							// Max distance before explode
  public float speed;							// Spell movement speed
  public float lifetime;					// Time before explode
  public Transform explosionEffect;			// Effect of explosion on target
  public float damage;						// Damage of this spell on target


  //for the slow

  public float slowModifier;				// By how much to slow the targetd
  public float slowDuration;				// Duration of the slow
  public int maxStacks;						// Max number of stacks for a stackable debuff
  public GameObject owner;

  
  
  private float currentTimeActive;
  public Vector3 movementVector = new Vector3(0,0,0);
  
  void Start () {
		// owner is copied from _SpellManager here, so it must be set before Start runs.
		owner = gameObject.GetComponent<_SpellManager>().owner;
		
	ScaleAttributes();
}
  
  void Update () {
    if(!networkView.isMine)
      return;

    currentTimeActive += Time.deltaTime;

    UpdateSpellPosition();
    CheckSpellLifetime();
  }
  
  void OnTriggerEnter (Collider other){
    if(networkView.isMine) {
      DestroyOnTerrain(other);
      DestroyOnPlayer(other);
    }
  }
  
  void ScaleAttributes() {
		if(!this.gameObject.networkView.isMine)
			return;
		
		int spellRank = this.gameObject.GetComponent<_SpellManager>().spellRank;
		
		// Example: at rank 3, damage gains 0.08, then damage, range and lifetime are all
		// multiplied by 1.03^3, about 1.093.
		damage += (spellRank - 1) * (0.04f);
		
		float scale = Mathf.Pow(1.03f, spellRank);
		
		damage *= scale;
		range *= scale;
		lifetime *= scale;

		
	 // Keeps slowModifier at 0.4 or higher.
	 if(slowModifier < 0.4f)
	   slowModifier = 0.4f;
	}
	
	void DestroyOnTerrain(Collider other) {
		if(other.tag == "Terrain") {
			//spawn explosion and reset speed and direction
			Instantiate(explosionEffect, this.transform.position, Quaternion.identity);
			DestroyProjectile();
		}
	}
	
	void DestroyOnPlayer(Collider other) {
		if(other.tag != "NetworkAvatar")
			return;

		if(!this.gameObject.networkView.isMine)
			return;
			
		GameAIScript data = other.GetComponent<GameAIScript>();
		
		// Sends the slow to every peer as a movement buff named "Waterlogged", with stacks capped
		// at maxStacks.
		other.networkView.RPC("AddMoveBuff", RPCMode.All, "Waterlogged",
						"Moving slower.", slowDuration, slowModifier, 0, maxStacks, 12);
		data.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;	
		
		Network.Instantiate(explosionEffect, this.transform.position, Quaternion.identity, 0);		
		DestroyProjectile();
	}
	
	void DestroyProjectile() {
		Network.Destroy(this.gameObject);
	}
	
  void UpdateSpellPosition() {
    this.transform.position += movementVector * speed * Time.deltaTime;
	}

  void CheckSpellLifetime() {
    // lifetime has already been scaled by ScaleAttributes.
    if(currentTimeActive >= lifetime) {
      DestroyProjectile();
    }
  }

}
