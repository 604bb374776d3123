/*
 * Fires one flame projectile along the aim direction and steers it each frame by the
 * _SpellManager's direction when one is set. The projectile is also carried along by the caster's
 * velocity as captured at cast time. Setup, steering, movement and hit handling run only on the
 * owning peer. That peer damages the first enemy avatar touched through a HitPlayer RPC, then
 * destroys the projectile on that hit, on terrain, or when its rank-scaled lifetime ends. ToString
 * builds the tooltip, turning damage and mana cost into per-second figures using the
 * _SpellManager's cooldown.
 */
using UnityEngine;

public class FlamethrowerAttack : MonoBehaviour {

	public float damage;
	public float range;
	public float speed;
	public float lifetime;
    public Transform explosionEffect;
    public GameObject owner;
    public int teamID;

    Vector3 playerBoostMovement;
	
	public Vector3 movementVector;
	
	private float currentTimeActive;
    public int classID;
    public float previousFade = 1f;

    public GameObject fireParticle;

    bool isDestroyed;

	// Use this for initialization
	void Start () {

        // Non-owning peers skip setup, so their copies never get an owner, team or direction here.
        if (!gameObject.networkView.isMine)
        {
            return;
        }

        MetricsData.flamethrowerCasts++;

        owner = gameObject.GetComponent<_SpellManager>().owner;
        teamID = gameObject.GetComponent<_SpellManager>().teamID;
        classID = gameObject.GetComponent<_SpellManager>().classID;

        // The direction comes from the mouse only when movementVector was not already set.
        CalculateSpellDirection();
        ScaleAttributes();

        // Captured once, so later changes to the caster's speed do not affect this projectile.
        playerBoostMovement = owner.GetComponent<MovementController>().velocity;
		
	}
	
	// Update is called once per frame
	void Update () {

        // Counted on every peer, but only the owner acts on it below.
        currentTimeActive += Time.deltaTime;

        if (!gameObject.networkView.isMine)
        {
            return;
        }

        if (gameObject.GetComponent<_SpellManager>().movementVector != Vector3.zero)
        {
            movementVector = gameObject.GetComponent<_SpellManager>().movementVector;
            // Turns the caster's gun toward a point 100 units along the current direction.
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

        // Moved in FixedUpdate, where Time.deltaTime returns the fixed step.
        UpdateSpellPosition();
    }

	void OnTriggerEnter(Collider other)
	{
	    DestroyOnTerrain(other);
		DestroyOnPlayer(other);
	}

    void ScaleAttributes()
    {
        int rank = gameObject.GetComponent<_SpellManager>().spellRank;
        float scale = Mathf.Pow(1.025f, rank);

        // A flat 0.025 per rank above 1 is added before the compound 2.5% per rank. Damage 1 at
        // rank 2 becomes 1.025 * 1.050625 ≈ 1.077, then is multiplied by damageModifier.
        damage += 0.025f * (rank - 1);
        range *= scale;
        damage *= scale;
        lifetime *= scale;

        damage *= owner.GetComponent<GameAIScript>().damageModifier;
    }

    void DestroyOnTerrain(Collider other)
	{
        if (!gameObject.networkView.isMine)
        {
            return;
        }

        if (other.tag == "Terrain")
        {
            Network.Instantiate(explosionEffect, transform.position, Quaternion.identity, 0);
            DestroyProjectile();
        }

	}

	void DestroyOnPlayer(Collider other)
	{
        if (!gameObject.networkView.isMine)
        {
            return;
        }

		if(other.tag == "NetworkAvatar")
		{
			GameAIScript myScript = owner.GetComponent<GameAIScript>();
			GameAIScript otherScript = other.GetComponent<GameAIScript>();

            // Deal damage.
            if (myScript.teamID != otherScript.teamID)
            {
                myScript.PerformDamageReaction(damage);
                otherScript.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;
                other.networkView.RPC("HitPlayer", RPCMode.All, damage, 0, myScript.playerID);

                MetricsData.flamethrowerHits++;
                MetricsData.flamethrowerDamage += damage;

                Network.Instantiate(explosionEffect, transform.position, Quaternion.identity, 0);

                // Only enemy hits end the projectile; a teammate's avatar is passed through.
                DestroyProjectile();
            }
            } 
	}

	void DestroyProjectile()
	{
        if (!isDestroyed)
        {
            // Keeps lifetime, terrain and player checks from issuing Network.Destroy twice for the
            // same object.
            isDestroyed = true;
            Network.Destroy(gameObject);
        }
	}

    void UpdateSpellPosition()
    {
        // Speed applies to the unit direction, and the caster's captured velocity is added per
        // second on top.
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
        // The depth is the negated camera z, which for a camera looking along the z axis puts the
        // point near the z = 0 plane; z is then forced to 0.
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
        _SpellManager spm = gameObject.GetComponent<_SpellManager>();

        int spellRank = gameObject.GetComponent<_SpellManager>().spellRank;
        float scale = Mathf.Pow(1.025f, spellRank);

        float dDamage = damage + 0.025f * (spellRank - 1);
        dDamage *= scale;
        dDamage *= GLOBALS.player.GetComponent<GameAIScript>().damageModifier;

        // Each cast's damage is spread over the cooldown; 2 damage every 0.25 s shows 8, truncated
        // to an int.
        string dDamagePerSecond = ((int)(dDamage / spm.cooldown)).ToString();
        string dManaCost = ((int)(spm.manaCost / spm.cooldown)).ToString();

        string m_strDesc = "Flamethrower\n\nFires a continuous beam of flames at the target location, dealing heavy damage in a cone.";

        m_strDesc += "\n";

        m_strDesc += "\nDamage Per Second: " + dDamagePerSecond;
        m_strDesc += "\nMana Per Second: " + dManaCost;

        return m_strDesc;
    }
}
