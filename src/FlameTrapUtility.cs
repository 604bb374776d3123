/*
 * Places a trap at the caster's position and lets it fall until it touches terrain. After that it
 * rides along with that terrain object until an enemy avatar walks into it or its lifetime runs
 * out. Start reads the owner and team from the _SpellManager, and on the owning peer it scales
 * damage, damage over time and lifetime by rank. Falling, lifetime and hit handling run only on
 * the owning peer, which sends HitPlayer, AddDamageMod and AddDOT RPCs to the victim and then
 * destroys the trap over the network. Every peer recolors the outline by team each frame, and
 * peers on another team fade the trap with distance.
 */
using UnityEngine;

public class FlameTrapUtility : MonoBehaviour {

    /// <summary>
    /// Position relative to collidedObject, captured on landing so the trap keeps following that
    /// object if it moves.
    /// </summary>
    private Vector3 offset;
    public float initialDamage;
    public float damagePerSecond;
    public float dotDuration;
    public float damageModifierDuration;
    public float damageTakenModifier;

    public float lifetime;
    private float currentTimeActive;

    private bool increasingAlpha;
    private bool isDestroyed;

    public Transform explosionEffect;

    public int teamID;
    public int classID;
    public GameObject owner;
    public GameObject particleEffect;

    /// <summary>
    /// Terrain object the trap landed on; null while the trap is still falling.
    /// </summary>
    private GameObject collidedObject;
    /// <summary>
    /// Fall speed in units per second; it starts at 10 and grows by 10 each second while no terrain
    /// has been touched.
    /// </summary>
    private float fallSpeed = 10f;
    private bool fallingToGravity = true;

    public GameObject indicatorPlane;
    public Texture[] indicators;

    public GameObject outline;
    public Color[] outlineColors;

    // Use this for initialization
    void Start () {

        if (networkView.isMine)
        {
            MetricsData.flameTrapCasts++;
        }

        // Read on every peer, since Update and ModifyAlpha need the team and the hit code needs
        // the owner.
        owner = gameObject.GetComponent<_SpellManager>().owner;
        teamID = gameObject.GetComponent<_SpellManager>().teamID;
        classID = gameObject.GetComponent<_SpellManager>().classID;

        // On a non-owning peer this returns without scaling, so only the owner's values are ever
        // scaled.
        ScaleAttributes();
        // The trap starts at the caster and falls from there in ComputateFall.
        transform.position = owner.transform.position;
    }

    private void ScaleAttributes()
    {
        if (!gameObject.networkView.isMine)
        {
            return;
        }

        int rank = gameObject.GetComponent<_SpellManager>().spellRank;
        // Compounds 4% per rank; rank 2 gives 1.04^2 = 1.0816, so 10 initial damage becomes 10.816
        // before the caster's damageModifier.
        float scale = Mathf.Pow(1.04f, rank);

        initialDamage *= scale;
        damagePerSecond *= scale;
        // A longer burn also raises total damage over time, which is damagePerSecond times
        // dotDuration.
        dotDuration *= scale;
        lifetime *= scale;

        initialDamage *= owner.GetComponent<GameAIScript>().damageModifier;
        damagePerSecond *= owner.GetComponent<GameAIScript>().damageModifier;
    }

    void Update()
    {
        // Update the lifetime counter.

        if (gameObject.networkView.isMine)
        {
            currentTimeActive += Time.deltaTime;

            // Check lifetime expiration.
            CheckSpellLifetime();

            ComputateFall();
        }

        if (collidedObject == null)
        {
            fallingToGravity = true;
            fallSpeed += 10f * Time.deltaTime;
        }

        // A copy from another peer gets its team with the owner's state, which may come after Start.
        teamID = gameObject.GetComponent<_SpellManager>().teamID;

        // Team IDs are used as 1-based indexes, so outlineColors and indicators need one entry per
        // team, in team order.
        outline.renderer.material.color = outlineColors[teamID - 1];

        // Only the local player's teammates see the indicator plane; enemies see the trap fade
        // through ModifyAlpha instead.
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

    private void ModifyAlpha()
    {
        float alpha = 1f;
        if (teamID != GLOBALS.player.GetComponent<GameAIScript>().teamID)
        {
            float distance = Vector3.Distance(GLOBALS.player.transform.position, transform.position);
            // Alpha falls linearly with distance and tops out at 0.75. At 10 units it is (1 -
            // 10/25) * 0.75 = 0.45, and at 25 units or more it is 0.
            distance = Mathf.Min(distance, 25f);

            alpha = (1f - distance / 25f) * 0.75f;
        }

        MeshRenderer[] renderers = gameObject.GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < renderers.Length; i++)
        {
            Color color = renderers[i].renderer.material.color;
            // The first mesh renderer found is forced to red before the alpha is applied; the
            // others keep their own color.
            if (i == 0)
            {
                color = Color.red;
            }

            color.a = alpha;
            renderers[i].renderer.material.color = color;

            Debug.Log(alpha);

            
        }

        ParticleAnimator anim = particleEffect.GetComponent<ParticleAnimator>();
        Color[] cols = anim.colorAnimation;

        // Each of the five color keys gets a fixed alpha level out of 255, scaled by the distance
        // alpha, so the first and last keys stay fully transparent.
        cols[0].a = alpha * 0 / 255f;
        cols[1].a = alpha * 113 / 255f;
        cols[2].a = alpha * 140 / 255f;
        cols[3].a = alpha * 152 / 255f;
        cols[4].a = alpha * 0 / 255f;

        anim.colorAnimation = cols;
    }

    void OnTriggerEnter(Collider other)
    {
        StopOnTerrain(other);
        DestroyOnPlayer(other);
    }

    void StopOnTerrain(Collider other)
    {
        if (other.tag == "Terrain")
        {
            // Stops the fall and stores the offset so ComputateFall keeps the trap attached to the
            // terrain object.
            fallingToGravity = false;
            collidedObject = other.gameObject;
            offset = gameObject.transform.position - collidedObject.transform.position;
        }
    }

    void ComputateFall()
    {
        if (!collidedObject)
        {
            Vector3 vec = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            vec.y -= fallSpeed * Time.deltaTime;

            transform.position = vec;
        }
        else
        {
            gameObject.transform.position = collidedObject.transform.position + offset;
        }
    }

    void DestroyOnPlayer(Collider other)
    {
        // A trap already set off hurts no second enemy.
        if (!networkView.isMine || isDestroyed)
        {
            return;
        }

        if (other.tag != "NetworkAvatar")
        {
            return;
        }

        // The damage reaction runs on the caster's own script; the victim receives the hit through
        // the HitPlayer RPC below.
        GameAIScript myScript = owner.GetComponent<GameAIScript>();
        GameAIScript otherScript = other.GetComponent<GameAIScript>();

        // Deal damage.
        if (myScript.teamID != otherScript.teamID)
        {
            // The reaction amount is the upfront hit plus the whole burn; for example, 10 + 2 * 3
            // = 16.
            myScript.PerformDamageReaction(initialDamage + damagePerSecond * dotDuration);
            otherScript.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;
            // HitPlayer carries only the upfront damage; the burn arrives separately through
            // AddDOT.
            other.networkView.RPC("HitPlayer", RPCMode.All, initialDamage, myScript.classID, myScript.playerID);

            MetricsData.flameTrapHits++;
            // Metrics record the full damage multiplied by the vulnerability multiplier.
            MetricsData.flameTrapDamgae += (initialDamage + damagePerSecond * dotDuration) * damageTakenModifier;

            // Add damage amplification modifier.
            otherScript.networkView.RPC("AddDamageMod", RPCMode.All, "Vulnerable", "Player is currently taking additional damage.", damageModifierDuration, damageTakenModifier, false, 0, 17);

            // Add damage modifier.
            other.networkView.RPC("AddDOT", RPCMode.All, "Burning", "Unit is currently burning from a flame trap.", dotDuration, myScript.classID, damagePerSecond, 0, 0, myScript.playerID, 17);

            // Add explosion.
            Network.Instantiate(explosionEffect, transform.position, Quaternion.identity, 0);

            DestroyProjectile();
        }
    }

    void DestroyProjectile()
    {
        if (!isDestroyed)
        {
            // Set before Network.Destroy so a later trigger or lifetime check cannot destroy the
            // object a second time.
            isDestroyed = true;
            Network.Destroy(gameObject);
        }
    }

    void CheckSpellLifetime()
    {
        if (currentTimeActive >= lifetime)
            DestroyProjectile();
    }

    public override string ToString()
    {
        string m_strDesc = "Seismic Trap\n\nPlaces a trap on the ground, damaging enemies hit. The trap deals moderate direct and persistent damage while also increasing the damage the player takes.";
        int rank = gameObject.GetComponent<_SpellManager>().spellRank;
        float scale = Mathf.Pow(1.04f, rank);

        float dInitialDamage = initialDamage * scale;
        float dDamagePerSecond = damagePerSecond * scale;
        float dDotDuration = dotDuration * scale;

        // The sum is truncated to an int and then multiplied by 10. At scale 1, 10 + 2 * 3 = 16
        // shows as "160".
        string dTotalDamage = ((int)(dInitialDamage + dDamagePerSecond * dDotDuration) * 10).ToString();
        // A multiplier of 1.25 shows as "25%".
        string dDamageTakenModifier = ((damageTakenModifier - 1) * 100).ToString() + "%";

        m_strDesc += "\n";

        m_strDesc += "\nDamage: " + dTotalDamage;
        m_strDesc += "\nDamage Amplification: " + dDamageTakenModifier;

        return m_strDesc;
    }
}
