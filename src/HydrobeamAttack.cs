/*
 * Fires one water projectile that damages and slows the first enemy avatar it touches. The owning
 * peer scales damage, range and lifetime by rank and steers by the _SpellManager's direction when
 * one is set. It moves the projectile with the caster's captured velocity added, and ends it on
 * terrain, on an enemy hit, or at lifetime. A hit sends a HitPlayer RPC and an AddMoveBuff slow
 * that stacks up to maxStacks. ToString reports per-second damage and mana and the slow at full
 * stacks.
 */
using UnityEngine;

public class HydrobeamAttack : MonoBehaviour {

	public float damage;
	public float range;
	public float speed;
	public float lifetime;
    public Transform explosionEffect;
    public float slowModifier;
    public float slowDuration;
    public int maxStacks;
    public GameObject owner;
    public int teamID;

    Vector3 playerBoostMovement;
	
	public Vector3 movementVector;
	
	private float currentTimeActive;
    public int classID;

    bool isDestroyed;

	// Use this for initialization
	void Start () {

        if (networkView.isMine)
        {
            MetricsData.hydrobeamCasts++;
        }

        owner = gameObject.GetComponent<_SpellManager>().owner;
        teamID = gameObject.GetComponent<_SpellManager>().teamID;
        classID = gameObject.GetComponent<_SpellManager>().classID;

        // Runs on every peer, but only the owner moves the projectile, so only its result is used.
        CalculateSpellDirection();
        ScaleAttributes();

        if (networkView.isMine)
        {
            playerBoostMovement = owner.GetComponent<MovementController>().velocity;
        }
		
	}
	
	// Update is called once per frame
	void Update () {

        if (!networkView.isMine)
            return;

        currentTimeActive += Time.deltaTime;

        if (gameObject.GetComponent<_SpellManager>().movementVector != Vector3.zero)
        {
            movementVector = gameObject.GetComponent<_SpellManager>().movementVector;
            // Points the caster's gun 100 units along the steered direction.
            owner.GetComponent<GameAIScript>().gunLookAtPosition = owner.transform.position + movementVector * 100;
        }

		// Check lifetime expiration.
        CheckSpellLifetime();
	}

    void FixedUpdate()
    {
        if (!gameObject.networkView.isMine)
        {
            return;
        }

        UpdateSpellPosition();
    }

	void OnTriggerEnter(Collider other)
	{
        // Terrain and player handling are owner-only, so other peers never damage or destroy from
        // their own copies.
        if (!networkView.isMine)
            return;

        DestroyOnTerrain(other);
		DestroyOnPlayer(other);
	}

    void ScaleAttributes()
    {
        if (!gameObject.networkView.isMine)
        {
            return;
        }

        int rank = gameObject.GetComponent<_SpellManager>().spellRank;
        // A flat 0.03 per rank above 1, then compound 3% per rank, then the caster's
        // damageModifier. Damage 1 at rank 2 becomes 1.03 * 1.0609 ≈ 1.093.
        damage += 0.03f * (rank - 1);

        float scale = Mathf.Pow(1.03f, rank);

        damage *= scale;
        range *= scale;
        lifetime *= scale;

        // The slow multiplier is held at 0.4 or above, which bounds how much each stack can slow
        // the target.
        if (slowModifier < 0.4f)
        {
            slowModifier = 0.4f;
        }

        damage *= owner.GetComponent<GameAIScript>().damageModifier;
    }

    void DestroyOnTerrain(Collider other)
	{
        if (other.tag == "Terrain")
        {
            Network.Instantiate(explosionEffect, transform.position, Quaternion.identity, 0);
            DestroyProjectile();
        }

	}

	void DestroyOnPlayer(Collider other)
	{
        if (other.tag != "NetworkAvatar") { return; }

        if (!gameObject.networkView.isMine)
        {
            return;
        }

        GameAIScript myScript = owner.GetComponent<GameAIScript>();
        GameAIScript otherScript = other.GetComponent<GameAIScript>();

        // Compares against the projectile's own teamID, which Start read from the _SpellManager.
        if(teamID != otherScript.teamID)
		{
            myScript.PerformDamageReaction(damage);
            other.networkView.RPC("HitPlayer", RPCMode.All, damage, myScript.classID, myScript.playerID);

            MetricsData.hydrobeamHits++;
            MetricsData.hydrobeamDamage += damage;

            // Sends the slow with slowDuration, slowModifier and maxStacks; stacking is handled by
            // whoever receives the RPC.
            other.networkView.RPC("AddMoveBuff", RPCMode.All, "Waterlogged", "Moving slower.", slowDuration, slowModifier, 0, maxStacks, 12);
            otherScript.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;

            Network.Instantiate(explosionEffect, transform.position, Quaternion.identity, 0);

            DestroyProjectile();
        }
	}

	void DestroyProjectile()
	{
        if (!isDestroyed)
        {
            // Prevents a second Network.Destroy if another trigger or the lifetime check follows.
            isDestroyed = true;
            Network.Destroy(gameObject);
        }
	}

    void UpdateSpellPosition()
    {
        transform.position += movementVector * speed * Time.deltaTime + playerBoostMovement * Time.deltaTime;
    }

	void CheckSpellLifetime()
	{
		//time elasped is greater than or equal to max distance/speed then projectile will have reached max traveled distance
		if(currentTimeActive >= lifetime)
			DestroyProjectile();
	}

	void CalculateSpellDirection()
	{
		Vector3 spellPosition = gameObject.transform.position;

        // Calculate in which we are shooting the bullet.
        Vector3 v3MousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1);
        Vector3 v3Dest = Camera.main.ScreenToWorldPoint(v3MousePos);
        v3Dest.z = 0;

        if (movementVector == Vector3.zero)
        {
            movementVector = v3Dest - spellPosition;
        }
        
        movementVector.Normalize();
	}

    public override string ToString()
    {
        int spellRank = gameObject.GetComponent<_SpellManager>().spellRank;
        float scale = Mathf.Pow(1.03f, spellRank);

        float dDamage = damage + 0.03f * (spellRank - 1);
        dDamage *= scale;

        dDamage *= GLOBALS.player.GetComponent<GameAIScript>().damageModifier;

        // Applies the same lower bound as ScaleAttributes and writes it back into the field.
        if (slowModifier < 0.4f)
        {
            slowModifier = 0.4f;
        }

        // The full-stack slow is the multiplier raised to the stack count. With 0.8 and 3 stacks,
        // 0.512 of speed remains, which shows as 48%.
        int dslowModifierPct = (int)((1 - Mathf.Pow(slowModifier, maxStacks)) * 100);

        _SpellManager spm = gameObject.GetComponent<_SpellManager>();

        string m_strDesc = string.Empty;

        m_strDesc += "Hydrobeam\n\n";
        m_strDesc += "Fires a continuous beam of frost at the target.\n\n";
        // Per-cast damage divided by the cooldown, truncated to an int.
        m_strDesc += "Damage Per Second: " + ((int)(dDamage / spm.cooldown)).ToString() + "\n";
        m_strDesc += "Mana Per Second: " + ((int) (spm.manaCost / spm.cooldown)).ToString() + "\n";
        m_strDesc += "Maximum Slow: " + dslowModifierPct.ToString() + "%\n";

        return m_strDesc;
    }
}
