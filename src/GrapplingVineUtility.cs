/*
 * Fires a vine from the caster toward the mouse that grows until it touches terrain or reaches its
 * maximum length. On the owning peer, Update stretches the vine's z scale while keeping its near
 * end at the caster. A terrain trigger switches it to retracting, where the vine shortens toward
 * its fixed far end and drags the caster along through the CharacterController. Once shorter than
 * 1 unit, it grants the caster a movement buff carrying grappleBonus and destroys itself over the
 * network. Reaching maximum length without hitting terrain destroys it with no pull.
 */
using UnityEngine;

public class GrapplingVineUtility : MonoBehaviour {

    /// <summary>
    /// Unit direction from the caster to endPos; it is recomputed while extending and held fixed
    /// while retracting.
    /// </summary>
    Vector3 movementVector;
    public float currentLength;

    // Set by the designer
    public float maximumLength = 15;
    public float grappleSpeed = 6;

    public float grappleBonus = 1.2f;

    public GameObject owner;
    bool extending = true;

    public AudioClip grappleHit;

    public Vector3 destPos;
    public Vector3 endPos;

    void Start()
    {
        owner = gameObject.GetComponent<_SpellManager>().owner;
        // Must run before CalculateSpellDirection, since endPos uses the scaled maximumLength.
        ScaleAttributes();
        CalculateSpellDirection();
    }

    void ScaleAttributes()
    {
        if (!gameObject.networkView.isMine)
        {
            return;
        }

        MetricsData.grapplingVineCasts++;

        int spellRank = gameObject.GetComponent<_SpellManager>().spellRank;
        // Each rank above 1 adds 0.02, so rank 3 gives a bonus of 1.24. Length and speed compound
        // 6% per rank, so a length of 15 becomes about 17.87 at rank 3.
        grappleBonus += 0.02f * (spellRank - 1);

        float scale = Mathf.Pow(1.06f, spellRank);

        grappleSpeed *= scale;
        maximumLength *= scale;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Terrain")
        {
            if (gameObject.networkView.isMine)
            {
                extending = false;
            }
            // Set on every peer so all copies stop extending and play the hit sound.
            extending = false;
            gameObject.audio.PlayOneShot(grappleHit);
        }
    }
	
	void Update () {
        if (gameObject.networkView.isMine)
        {
            // Get the direction we are traveling in.
            if (extending)
            {
                // Update length.
                currentLength += grappleSpeed * Time.deltaTime;

                // Update scale.
                Vector3 scale = transform.localScale;
                scale.z = currentLength;
                transform.localScale = scale;

                movementVector = endPos - owner.transform.position;
                movementVector.Normalize();

                // Placing the vine's center at half its length along the direction keeps one end
                // at the caster as the scale grows.
                transform.position = owner.transform.position + movementVector * currentLength / 2;

                Vector3 lookAt = transform.position + movementVector;

                transform.LookAt(lookAt);

                if (Mathf.Abs(currentLength) >= maximumLength)
                {
                    
                    Network.Destroy(gameObject);
                }
            }
            else
            {
                // Update length.
                currentLength -= grappleSpeed * Time.deltaTime;

                // Update scale.
                Vector3 scale = transform.localScale;
                scale.z = currentLength;
                transform.localScale = scale;

                // Update position.
                Vector3 pos = transform.position;
                // Moving the center forward by half the shrink keeps the far end still, so the
                // near end advances by the full grappleSpeed each second.
                pos += movementVector * (grappleSpeed / 2) * Time.deltaTime;
                transform.position = pos;

                // Update rotation.
                Vector3 lookAt = transform.position + movementVector;

                transform.LookAt(lookAt);

                if (currentLength < 1f)
                {
                    MovementBuff buff = new MovementBuff("Swinging Speed", "Increased speed from grapple vine.", 7, grappleBonus, true, 0, GLOBALS.gameTextures[11]);
                    owner.GetComponent<GameAIScript>().activeMovementBuffs.Add(buff);
                    Network.Destroy(gameObject);
                }

                Vector3 delta = transform.position;
                // This is the vine's near end; the caster is moved there each frame, which pulls
                // it toward the anchor.
                delta -= 0.5f * movementVector * currentLength;

                Vector3 deltaPos = delta - owner.transform.position;

                owner.GetComponent<CharacterController>().Move(deltaPos);
            }
        }
    }

    void CalculateSpellDirection()
    {
        Vector3 spellPosition = gameObject.transform.position;

        // Calculate in which we are shooting the bullet.
        Vector3 v3MousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1);
        Vector3 v3Dest = Camera.main.ScreenToWorldPoint(v3MousePos);
        v3Dest.z = 0;

        if (movementVector == Vector3.zero)
            movementVector = v3Dest - spellPosition;


        // Make sure we normalize the direction.
        movementVector.Normalize();

        destPos = v3Dest;
        // The aim point is projected out to the full scaled length; the extending vine keeps
        // pointing at it wherever the caster moves.
        endPos = transform.position + movementVector * maximumLength;
    }

    public override string ToString()
    {
        string m_strDesc = "Grappling Vine\n\nFires a grappling vine in the given direction. If it hits terrain, the player will swing to the location and gain additional movement speed.";

        int spellRank = gameObject.GetComponent<_SpellManager>().spellRank;
        float scale = Mathf.Pow(1.06f, spellRank);
        float range = maximumLength * scale;
        float bonus = grappleBonus + 0.02f * (spellRank - 1);

        m_strDesc += "\n";
        m_strDesc += "\n" + "Grapple Length: " + (int)range + ".";
        // Shown as the percentage above 1, so a bonus of 1.2 reads "20%".
        m_strDesc += "\n" + "Movement Bonus: " + (int)(bonus * 100 - 100) + "%.";

        return m_strDesc;
    }
    
}
