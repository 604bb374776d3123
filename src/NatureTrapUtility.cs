using UnityEngine;

/// <summary>
/// Trap that falls until it touches terrain and then rides along with it. On an enemy avatar it
/// deals initial damage, roots the target, applies a burning DOT and then removes itself. Only the
/// owning client runs lifetime, falling and damage.
/// </summary>
public class NatureTrapUtility : MonoBehaviour {
	public float initialDamage;
	public float damagePerSecond;
	public float dotDuration;
	public float lifetime;
	public float holdDuration;

	public GameObject owner;
	public GameObject explosionEffect;
	
	public int teamID;
	public int classID;
	
	public GameObject particleEffect;
	float currentTimeActive;

	bool fallingToGravity = true;
	float fallSpeed = 10;
	GameObject collidedObject;
	Vector3 offset;

	public GameObject indicatorPlane;
	public Texture[] indicators;
	
	public GameObject outline;
	public Color[] outlineColors;

	bool increasingAlpha;
	bool isDestroyed;


	// Use this for initialization
	void Start () {		
		if(networkView.isMine){
		
			MetricsData.natureTrapCasts++;	
		}
		
		owner = gameObject.GetComponent<_SpellManager>().owner;
		teamID = gameObject.GetComponent<_SpellManager>().teamID;
		classID = gameObject.GetComponent<_SpellManager>().classID;
		
		ScaleAttributes();
		// Every client places the trap at the owner's position. Only the owner then moves it.
		transform.position = owner.transform.position;
	}

	void ScaleAttributes(){
		
		if(!gameObject.networkView.isMine){
		
			return;
		}
		
		//scale spell bonuses with spell level
		int spellLvl = gameObject.GetComponent<_SpellManager>().spellRank;
		
		// Rank 3 gives 1.05^3 ≈ 1.158, so an initial damage of 10 becomes about 11.58 before the
		// damage modifier.
		float multiplier = Mathf.Pow(1.05f, spellLvl);
		initialDamage = initialDamage*multiplier;
		damagePerSecond = damagePerSecond*multiplier;
        
		// The modifier is read from the owner that cast the trap.
		initialDamage *= owner.GetComponent<GameAIScript>().damageModifier;
        damagePerSecond *= owner.GetComponent<GameAIScript>().damageModifier;
	}
	
	// Update is called once per frame
	void Update () {
		if(networkView.isMine){
			//increment the amount of time this spell has been active
			currentTimeActive = currentTimeActive + Time.deltaTime;
			
			//check for destruction
			CheckSpellLifetime();
            ComputateFall();
        }

        // While unattached, fall speed grows by 10 units per second on every client. Only the
        // owner applies it to the position.
        if (!collidedObject)
        {
            fallingToGravity = true;
            fallSpeed = fallSpeed + 10 * Time.deltaTime;
        }
		
        
        // A copy from another peer gets its team with the owner's state, which may come after Start.
        teamID = gameObject.GetComponent<_SpellManager>().teamID;

        // Both arrays are indexed by teamID - 1. Team IDs must start at 1, with one entry per
        // team.
        outline.renderer.material.color = outlineColors[teamID - 1];

        // Only players on the trap's own team see the indicator plane.
        if (teamID == GLOBALS.player.GetComponent<GameAIScript>().teamID)
        {
            indicatorPlane.active = true;
            indicatorPlane.renderer.material.mainTexture = indicators[teamID - 1];
        }
        else
        {
            indicatorPlane.active = false;
        }

        if (teamID != GLOBALS.player.GetComponent<GameAIScript>().teamID)
        {
            ModifyAlpha();
        }
	}
	
	void ModifyAlpha(){
		//handle the transparency for traps the player is not on the team of
		float alpha = 1;
		if(teamID != GLOBALS.player.GetComponent<GameAIScript>().teamID){
		
			// Distance is capped at 25. At 10 units the factor is (1 - 10/25) * 0.75 = 0.45. At 25
			// or more it is 0, so distant enemy traps vanish.
			float distance = Vector3.Distance(GLOBALS.player.transform.position, transform.position);
			distance = Mathf.Min(distance, 25);
	    	alpha = (1 - distance/25)*.75f;
		}
		
		//apply the alpha to children direct mesh renderers
		MeshRenderer[] renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
	    for(int i = 0; i < renderers.Length; i++){
	    
	    	Color col = renderers[i].renderer.material.color;
	    	//hack for overriding the green border (teamid 1)
	    	if(i == 0){
	    		col = Color.green;
	    	}
	    	col.a = alpha;
	    	renderers[i].renderer.material.color = col;
	    	
	    }
	    
	    //apply the alpha to children particle systems
	    ParticleAnimator p = particleEffect.GetComponent<ParticleAnimator>();
	    Color[] animation = p.colorAnimation;
	    
	    // The particle animator needs at least five color keys. Each alpha is a base value out of
	    // 255 scaled by alpha.
	    animation[0].a = alpha*0/255;
	    animation[1].a = alpha*113/255;
	    animation[2].a = alpha*140/255;
	    animation[3].a = alpha*152/255;
	    animation[4].a = alpha*0/255;
	    p.colorAnimation = animation;
	    
	}
	
	

	/// <summary>
	/// Terrain attachment runs on every client. DestroyOnPlayer returns early except on the owner.
	/// </summary>
	void OnTriggerEnter(Collider other){
		//check for destruction on player
        StopOnTerrain(other);
		DestroyOnPlayer(other);
	}

    void StopOnTerrain(Collider other)
    {
        if(other.tag == "Terrain")
        {
            fallingToGravity = false;

            collidedObject = other.gameObject;
            // The offset is stored so the trap keeps its place relative to the terrain if the
            // terrain moves.
            offset = gameObject.transform.position - collidedObject.transform.position;
        }
    }

    void ComputateFall()
    {
        if (!collidedObject)
        {
            Vector3 newPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            newPos.y = newPos.y - fallSpeed*Time.deltaTime;

            transform.position = newPos;
        }
        else
        {
            gameObject.transform.position = collidedObject.transform.position + offset;
        }
    }

	void DestroyOnPlayer(Collider other){
	
		// A trap already set off hurts no second enemy.
		if(!networkView.isMine || isDestroyed){
		
			return;
		}
	
        if(other.tag != "NetworkAvatar"){

            return;
		}
		
		GameAIScript piScript = owner.GetComponent<GameAIScript>();
		GameAIScript otherScript = other.GetComponent<GameAIScript>();
		
		if(piScript.teamID != otherScript.teamID){
			//handle destruction logic

			piScript.PerformDamageReaction(initialDamage + (damagePerSecond*dotDuration));
			otherScript.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;
            other.networkView.RPC("HitPlayer", RPCMode.All, initialDamage, piScript.classID, piScript.playerID);
			
			MetricsData.natureTrapHits++;
			MetricsData.natureTrapDamage += initialDamage + dotDuration*damagePerSecond;
			
			
			//add the hold debuff
			otherScript.GetComponent<NetworkView>().RPC("AddMoveBuff", RPCMode.All, 
        				"Rooted", "Player is currently rooted and cannot move.", holdDuration, 0f, 0, 0, 16);
			
			//apply the dot
			other.GetComponent<NetworkView>().RPC("AddDOT", RPCMode.All, "Burning", 
					"Unit is currently burning from a nature trap.", dotDuration, piScript.classID, damagePerSecond, 0, 0, piScript.playerID, 14);
            
			// The explosion is spawned before Network.Destroy so it appears at the trap's last
			// position.
			Network.Instantiate(explosionEffect, transform.position, Quaternion.identity,0);
			DestroyProjectile();
		}
	}
	
	void DestroyProjectile(){
		if(!isDestroyed){
			isDestroyed = true;
			Network.Destroy(gameObject);
		}
	}
	
	void CheckSpellLifetime(){
		//destroy the projectile if its existed past it's time limit
		if(currentTimeActive >= lifetime){
			DestroyProjectile();
		}
	}
	
	//return a struing to be given as this spell's tooltip
	public override string ToString(){
		string toReturn = "Weed Trap\n\nPlaces a trap on the ground which will trigger when an enemy walks over it. The enemy will take initial damage, damage over time and be rooted for a short duration.";
		
		//calculate scaled damages
		int spellLvl = gameObject.GetComponent<_SpellManager>().spellRank;
		
		float multiplier = Mathf.Pow(1.05f, spellLvl);
		float tempInitialDamage = initialDamage*multiplier;
		float tempDamagePerSecond = damagePerSecond*multiplier;
		
        tempInitialDamage *= GLOBALS.player.GetComponent<GameAIScript>().damageModifier;
        tempDamagePerSecond *= GLOBALS.player.GetComponent<GameAIScript>().damageModifier;
        
		float totalDamage = tempInitialDamage + (tempDamagePerSecond*dotDuration);
		
		toReturn += "\n";
		// The total is shown times 10 and truncated, so 3.47 displays as 34.
		toReturn += "\nTotal Damage: " + (int)(totalDamage*10) + ".";
		// Hold duration is not scaled by rank.
		toReturn += "\nHold Time: " + holdDuration + " seconds.";
		
		return toReturn;
	}
	
}
