using UnityEngine;

/// <summary>
/// Sends this object's rigidbody state and player stats when it owns the view. Otherwise it buffers
/// received states, and Update replays them about m_InterpolationBackTime seconds behind
/// Network.time.
/// </summary>
public class PlayerNetworkingData : MonoBehaviour
{
    public GameAIScript playerData;

    private int m_TimestampCount;
    /// <summary>
    /// Playback delay in seconds. Running behind the newest packet usually leaves two received
    /// states to blend between.
    /// </summary>
    public double m_InterpolationBackTime = 0.1;
    /// <summary>
    /// Seconds past the newest state that Update may still extrapolate. Beyond this the object is
    /// left where it was.
    /// </summary>
    public double m_ExtrapolationLimit = 0.5;

    // We store twenty states with "playback" information
    private State[] m_BufferedState = new State[20];

    void Start()
    {
        playerData = gameObject.GetComponent<GameAIScript>();
    }
    /// <summary>
    /// BitStream fields carry no names, so the read branch must serialize exactly the same types in
    /// exactly the same order as the write branch. Add or move a field in both branches at the same
    /// position.
    /// </summary>
    void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {
        // Fetch here too in case Start has not yet cached the component.
        if (playerData == null)
            playerData = gameObject.GetComponent<GameAIScript>();
        // Always send transform (depending on reliability of the network view)
        if (stream.isWriting)
        {
            // Write transform
            Vector3 pos = rigidbody.position;
            Quaternion rot = rigidbody.rotation;
            Vector3 velocity = rigidbody.velocity;
            Vector3 angVel = rigidbody.angularVelocity;
            stream.Serialize(ref pos);
            stream.Serialize(ref velocity);
            stream.Serialize(ref rot);
            stream.Serialize(ref angVel);

            int playerID = playerData.playerID;
            int teamID = playerData.teamID;
            int classID = playerData.classID;
            int deaths = playerData.deaths;
            float maxHealth = playerData.maxHealth;
            float maxMana = playerData.maxMana;
            int playerLevel = playerData.playerLevel;
            float currentHealth = playerData.currentHealth;
            float currentMana = playerData.currentMana;
            float currentRespawnTime = playerData.currentRespawnTime;
            int statPoints = playerData.statPoints;
            bool isDead = playerData.isDead;
            int kills = playerData.kills;
            int assists = playerData.assists;

            stream.Serialize(ref playerID);
            stream.Serialize(ref teamID);
            stream.Serialize(ref classID);
            stream.Serialize(ref deaths);
            stream.Serialize(ref maxHealth);
            stream.Serialize(ref maxMana);
            stream.Serialize(ref playerLevel);
            stream.Serialize(ref currentHealth);
            stream.Serialize(ref currentMana);
            stream.Serialize(ref currentRespawnTime);
            stream.Serialize(ref statPoints);
            stream.Serialize(ref isDead);
            stream.Serialize(ref kills);
            stream.Serialize(ref assists);

            // Each buff flag is whether that particle emitter is currently emitting. Remote copies
            // mirror it by setting emit.
            bool damageBuff = playerData.damageReductionBuffEffect.particleEmitter.emit;
            bool movementBuff = playerData.MovementBuffEffect.particleEmitter.emit;
            bool cooldownBuff = playerData.cooldownBuffEffect.particleEmitter.emit;
            bool masterBuff = playerData.gameMasterEffect.particleEmitter.emit;
            bool chargeBuff = playerData.chargeEffect.particleEmitter.emit;
            Vector3 lookPos = playerData.gunLookAtPosition;

            stream.Serialize(ref damageBuff);
            stream.Serialize(ref movementBuff);
            stream.Serialize(ref cooldownBuff);
            stream.Serialize(ref masterBuff);
            stream.Serialize(ref lookPos);

            // chargeBuff goes after lookPos, and the reader relies on that order.
            stream.Serialize(ref chargeBuff);
        }
        else
        {
            // Receive latest state information
            Vector3 pos = Vector3.zero;
            Vector3 velocity = Vector3.zero;
            Quaternion rot = Quaternion.identity;
            Vector3 angularVelocity = Vector3.zero;

            int playerID = 0;
            int teamID = 0;
            int classID = -1;
            int deaths = 0;
            float maxHealth = 0;
            float maxMana = 0;
            int playerLevel = 0;
            float currentHealth = 0;
            float currentMana = 0;
            float currentRespawnTime = 0;
            int statPoints = 0;
            bool isDead = false;
            int kills = 0;
            int assists = 0;
            
            bool damageBuff = false;
            bool movementBuff = false;
            bool cooldownBuff = false;
            bool masterBuff = false;
            Vector3 lookPos = Vector3.zero;
            bool chargeBuff = false;

            // Deserialize
            stream.Serialize(ref pos);
            stream.Serialize(ref velocity);
            stream.Serialize(ref rot);
            stream.Serialize(ref angularVelocity);

            stream.Serialize(ref playerID);
            stream.Serialize(ref teamID);
            stream.Serialize(ref classID);
            stream.Serialize(ref deaths);
            stream.Serialize(ref maxHealth);
            stream.Serialize(ref maxMana);
            stream.Serialize(ref playerLevel);
            stream.Serialize(ref currentHealth);
            stream.Serialize(ref currentMana);
            stream.Serialize(ref currentRespawnTime);
            stream.Serialize(ref statPoints);
            stream.Serialize(ref isDead);
            stream.Serialize(ref kills);
            stream.Serialize(ref assists);

            stream.Serialize(ref damageBuff);
            stream.Serialize(ref movementBuff);
            stream.Serialize(ref cooldownBuff);
            stream.Serialize(ref masterBuff);
            stream.Serialize(ref lookPos);

            stream.Serialize(ref chargeBuff);

            // The owner still reads every field to consume the stream, but ignores the values and
            // buffers nothing.
            if (networkView.isMine)
                return;

            // The local player object keeps its own stats even when it does not own this view. Its
            // transform state is still buffered below.
            if (gameObject != GLOBALS.player)
            {
                playerData.playerID = playerID;
                playerData.teamID = teamID;
                playerData.classID = classID;
                playerData.deaths = deaths;
                playerData.maxHealth = maxHealth;
                playerData.maxMana = maxMana;
                playerData.playerLevel = playerLevel;
                playerData.currentHealth = currentHealth;
                playerData.currentMana = currentMana;
                playerData.currentRespawnTime = currentRespawnTime;
                playerData.statPoints = statPoints;
                playerData.isDead = isDead;
                playerData.kills = kills;
                playerData.assists = assists;

                playerData.damageReductionBuffEffect.particleEmitter.emit = damageBuff;
                playerData.MovementBuffEffect.particleEmitter.emit = movementBuff;
                playerData.cooldownBuffEffect.particleEmitter.emit = cooldownBuff;
                playerData.gameMasterEffect.particleEmitter.emit = masterBuff;
                playerData.gunLookAtPosition = lookPos;
                playerData.chargeEffect.particleEmitter.emit = chargeBuff;
            }

            // Shift the buffer sideways, deleting state 20
            for (int i = m_BufferedState.Length - 1; i >= 1; i--)
            {
                m_BufferedState[i] = m_BufferedState[i - 1];
            }

            // Record current state in slot 0
            State state;
            state.timestamp = info.timestamp;

            state.pos = pos;
            state.velocity = velocity;
            state.rot = rot;
            state.angularVelocity = angularVelocity;
            m_BufferedState[0] = state;

            // Update used slot count, however never exceed the buffer size
            // Slots aren't actually freed so this just makes sure the buffer is
            // filled up and that uninitalized slots aren't used.
            m_TimestampCount = Mathf.Min(m_TimestampCount + 1, m_BufferedState.Length);

            // Check if states are in order, if it is inconsistent you could reshuffel or 
            // drop the out-of-order state. Nothing is done here
            for (int i = 0; i < m_TimestampCount - 1; i++)
            {
                // Timestamps should fall as the index rises. A late packet only logs here and
                // stays in the buffer.
                if (m_BufferedState[i].timestamp < m_BufferedState[i + 1].timestamp)
                {
                    Debug.Log("State inconsistent");
                }
            }
        }
    }

    /// <summary>
    /// Only remote copies are moved here; the owner's physics drives itself.
    /// </summary>
    void Update()
    {
        if (networkView.isMine)
            return;

        // This is the target playback time of the rigid body
        double interpolationTime = Network.time - m_InterpolationBackTime;

        // Teleport if too far from the latest received position
        if (Vector3.Distance(transform.localPosition, m_BufferedState[0].pos) > 50f)
        {
            transform.localPosition = m_BufferedState[0].pos;
        }
        else
        {
            // If the newest state is later than the playback time, interpolate. Otherwise only
            // extrapolation is possible.
            if (m_BufferedState[0].timestamp > interpolationTime)
            {
                for (int i = 0; i < m_TimestampCount; i++)
                {
                    // Walks from newest to oldest and stops at the first state at or before the
                    // playback time. If none qualifies, the oldest filled slot is used.
                    if (m_BufferedState[i].timestamp <= interpolationTime || i == m_TimestampCount - 1)
                    {
                        // The state one slot newer (<100ms) than the best playback state
                        State rhs = m_BufferedState[Mathf.Max(i - 1, 0)];
                        // The best playback state (closest to 100 ms old (default time))
                        State lhs = m_BufferedState[i];

                        // Use the time between the two slots to determine if interpolation is necessary
                        double length = rhs.timestamp - lhs.timestamp;
                        // With lhs at 9.900, rhs at 9.950 and playback at 9.925, t = 0.025 / 0.050
                        // = 0.5. Lerp and Slerp clamp t to 0..1, so a fallback state newer than
                        // the playback time is shown as is. The 0.0001 guard avoids dividing by
                        // zero when two states share a timestamp.
                        float t = 0.0F;
                        // As the time difference gets closer to 100 ms t gets closer to 1 in
                        // which case rhs is only used
                        // Example:
                        // Time is 10.000, interpolationTime is 9.900 so lhs.time is 9.900 and rhs.time is 9.950 
                        if (length > 0.0001)
                            t = (float)((interpolationTime - lhs.timestamp) / length);

                        // if t=0 => lhs is used directly
                        transform.localPosition = Vector3.Lerp(lhs.pos, rhs.pos, t);
                        transform.localRotation = Quaternion.Slerp(lhs.rot, rhs.rot, t);
                        return;
                    }
                }
            }
            else
            {
                // Use extrapolation
                State latest = m_BufferedState[0];

                // Seconds the playback time lies past the newest state. For example, 10.2 minus
                // 10.0 gives 0.2.
                float extrapolationLength = (float)(interpolationTime - latest.timestamp);
                // Don't extrapolation for more than 500 ms, you would need to do that carefully
                if (extrapolationLength < m_ExtrapolationLimit)
                {
                    // The angle in degrees is seconds × rad/s × Rad2Deg. For example, 0.2 s at 1
                    // rad/s gives about 11.5°.
                    float axisLength = extrapolationLength * latest.angularVelocity.magnitude * Mathf.Rad2Deg;
                    Quaternion angularRotation = Quaternion.AngleAxis(axisLength, latest.angularVelocity);

                    // Extrapolation writes the rigidbody, whereas interpolation writes the
                    // transform directly.
                    rigidbody.position = latest.pos + latest.velocity * extrapolationLength;
                    rigidbody.rotation = angularRotation * latest.rot;
                }
            }
        }
    }

    // We have a custom struct for state information, you might want to include health, animation information, etc
    internal struct State
    {
        /// <summary>
        /// Network.time at which the sender sent this state, taken from NetworkMessageInfo.
        /// </summary>
        internal double timestamp;
        internal Vector3 pos;
        internal Vector3 velocity;
        internal Quaternion rot;
        internal Vector3 angularVelocity;
    }
}
