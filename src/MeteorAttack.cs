/*
 * Launches a spinning meteor toward the mouse that explodes on terrain or an enemy avatar. The
 * explosion damages every enemy avatar within aoeRange, with damage falling off by distance. The
 * owning peer scales damage, range, lifetime and blast radius by rank and moves the meteor in
 * Update with the caster's captured velocity added. At the end of its lifetime the meteor is
 * destroyed without a blast. Each damaged enemy receives a HitPlayer RPC and is tagged for assist
 * credit.
 */
using UnityEngine;

public class MeteorAttack : MonoBehaviour {

	public float damage;
	public float range;
	public float speed;
	public float lifetime;
    public float aoeRange;

    public Transform explosionEffect;
    public int teamID;
    public int classID;
    public GameObject owner;

    Vector3 playerBoostMovement;
	
	public Vector3 movementVector;
	
	private float currentTimeActive;
	
	// Use this for initialization
	void Start () {

        if (networkView.isMine)
        {
            MetricsData.meteorCasts++;
        }

        owner = gameObject.GetComponent<_SpellManager>().owner;
        teamID = gameObject.GetComponent<_SpellManager>().teamID;
        classID = gameObject.GetComponent<_SpellManager>().classID;

        CalculateSpellDirection();
        ScaleAttributes();

        // Only the owner moves the meteor, so only it reads the caster's velocity.
        if (networkView.isMine)
        {
            playerBoostMovement = owner.GetComponent<MovementController>().velocity;
        }
		
	}
	
	// Update is called once per frame
	void Update () {

        // Movement, rotation and the lifetime check run on the owner only.
        if (!networkView.isMine)
        {
            return;
        }

        currentTimeActive += Time.deltaTime;

        UpdateSpellPosition();

		// Check lifetime expiration.
        CheckSpellLifetime();

        // Spins about the world z axis by an amount proportional to frame time.
        gameObject.transform.RotateAround(new Vector3(0, 0, 1), Time.deltaTime * 4);
	}

	void OnTriggerEnter(Collider other)
	{
        DestroyOnTarget(other);
	}

    void ScaleAttributes()
    {
        if (!gameObject.networkView.isMine)
        {
            return;
        }

        int rank = gameObject.GetComponent<_SpellManager>().spellRank;
        float scale = Mathf.Pow(1.03f, rank);
        // A flat 0.3 per rank above 1, then compound 3% per rank. Damage 10 at rank 2 becomes 10.3
        // * 1.0609 ≈ 10.93, and the blast radius grows by the same factor.
        damage += 0.3f * (rank - 1);
        damage *= scale;
        range *= scale;
        lifetime *= scale;
        aoeRange *= scale;
    }

	void DestroyOnTarget(Collider other)
	{
        if (!gameObject.networkView.isMine)
        {
            return;
        }

        if (other.tag != "Terrain" && other.tag != "NetworkAvatar")
        {
            return;
        }

        GameAIScript myScript = owner.GetComponent<GameAIScript>();

        // Avatars on the caster's team, the caster's own included, are passed through without
        // exploding.
        if (other.GetComponent<GameAIScript>() != null && other.GetComponent<GameAIScript>().teamID == myScript.teamID)
        {
            return;
        }

		// Find all players in the range.
		GameObject[] playerList = GameObject.FindGameObjectsWithTag("NetworkAvatar");
		for(int i = 0; i < playerList.Length; i++)
		{
			// The blast covers every enemy avatar in range, not just the one that was touched.
			if (teamID != playerList[i].GetComponent<GameAIScript>().teamID)
			{
				float distance = Vector3.Distance(playerList[i].transform.position, transform.position);
				if(distance < aoeRange)
				{
					GameAIScript script = playerList[i].GetComponent<GameAIScript>();

                    // Damage falls linearly to 0 at the edge of the blast; damage 10, aoeRange 5
                    // and distance 2 give 10 * 0.6 = 6.
                    float damagePct = (1 - distance / aoeRange);
                    float dmg = damage * damagePct;

                    myScript.PerformDamageReaction(dmg);
					playerList[i].networkView.RPC("HitPlayer", RPCMode.All, dmg, classID, myScript.playerID);

                    MetricsData.meteorHits++;
                    MetricsData.meteorDamage += dmg;
					
                    script.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;
				}
			}
		}

        // The effect and destruction happen even when no enemy is in range, as on a bare terrain
        // hit.
        Network.Instantiate(explosionEffect, transform.position, Quaternion.identity, 0);

        DestroyProjectile();
	}

    void DestroyProjectile()
    {
        Network.Destroy(gameObject);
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
        // Always aims at the mouse, replacing any value already in movementVector.
        movementVector = v3Dest - spellPosition;
        
        movementVector.Normalize();
	}

    public override string ToString()
    {
        string m_strDesc = "Meteor\n\nFires a meteor which will explode when it hits terrain or a player. Nearby players will take damage based on their proximity to the blast.";

        return m_strDesc;
    }
}
