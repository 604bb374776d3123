/*
 * Keeps a networked spell object in step across peers. On the owner, OnSerializeNetworkView writes
 * the rigidbody's motion, the team and class ids, the scale and the settings of one spell
 * component. Other peers read these back in the same order, apply the scale, settings and ids, and
 * push the motion into a newest-first buffer of timestamped states. Update then replays that
 * buffer a fixed delay behind Network.time: it interpolates between the two states on either side
 * of the playback time, or projects forward from the newest state when no newer one has arrived.
 * NetworkProjectileAssign enables this script only on peers that do not own the object.
 */
using UnityEngine;

public class NetworkProjectile : MonoBehaviour {

	/// <summary>
	/// One received snapshot: the packet's network timestamp in seconds, plus the rigidbody
	/// position, velocity, rotation and angular velocity read in OnSerializeNetworkView.
	/// </summary>
	internal struct State
	{
		internal double timestamp;
		internal Vector3 pos;
		internal Vector3 velocity;
		internal Quaternion rot;
		internal Vector3 angularVelocity;
	}
	
	/// <summary>
	/// Number of leading slots in m_BufferedState that hold received data, from 0 up to the buffer
	/// length of 20; slots past this count still hold default values with timestamp 0.
	/// </summary>
	int m_TimestampCount;
	/// <summary>
	/// Seconds behind Network.time at which Update replays states; with 0.1, at Network.time 12.30
	/// the object shows the pose for 12.20.
	/// </summary>
	public double m_InterpolationBackTime = 0.1;
	/// <summary>
	/// Longest time, in seconds, Update will project forward from the newest state; past it the
	/// object is left where it was.
	/// </summary>
	public double m_ExtrapolationLimit = 0.5;
	
	/// <summary>
	/// Newest-first history of received states: index 0 is the latest, and each new packet shifts
	/// the rest one slot older and drops the oldest of the 20.
	/// </summary>
	State[] m_BufferedState = new State[20];

	/// <summary>
	/// Unity calls this both to write on the owner and to read on other peers, so the two branches
	/// must serialize the same values in the same order and of the same types; a field added to one
	/// side needs a matching line at the same place in the other.
	/// </summary>
	void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
	{
		//Get stuff from spell manager
		//Send the stuff

		// Send data to server
		if (stream.isWriting)
		{
			//Remote
			Vector3 pos = rigidbody.position;
			Quaternion rot = rigidbody.rotation;
			Vector3 velocity = rigidbody.velocity;
			Vector3 angularVelocity = rigidbody.angularVelocity;
			//END_Remote
			//Local
			int teamID = gameObject.GetComponent<_SpellManager>().teamID;
			// Team and class ids come from the _SpellManager on this object and are sent right
			// after the four motion values.
			int classID = gameObject.GetComponent<_SpellManager>().classID;
			Vector3 spellScale = gameObject.transform.localScale;
			//END_Local

			stream.Serialize(ref pos);
			stream.Serialize(ref velocity);
			stream.Serialize(ref rot);
			stream.Serialize(ref angularVelocity);
			//Local stuff
			stream.Serialize(ref teamID);
			stream.Serialize(ref classID);
			stream.Serialize(ref spellScale);

			// Only the first spell component found in this chain is sent. The reading branch tests
			// the same types in the same order, so both peers must carry the same spell component
			// for the values to line up; if none match, only the common fields are sent.
			if (gameObject.GetComponent<FlamethrowerAttack>() != null)
			{
				FlamethrowerAttack flamethrower = gameObject.GetComponent<FlamethrowerAttack>();
				float damage = flamethrower.damage;
				float range = flamethrower.range;
				float speed = flamethrower.speed;

				stream.Serialize(ref damage);
				stream.Serialize(ref range);
				stream.Serialize(ref speed);
			}
			else if (gameObject.GetComponent<MeteorAttack>() != null)
			{
				MeteorAttack meteor = gameObject.GetComponent<MeteorAttack>();
				float damage = meteor.damage;
				float range = meteor.range;
				float speed = meteor.speed;
				float aoeRange = meteor.aoeRange;

				stream.Serialize(ref damage);
				stream.Serialize(ref range);
				stream.Serialize(ref speed);
				stream.Serialize(ref aoeRange);
			}
			else if (gameObject.GetComponent<FlameShieldDefense>() != null)
			{
				FlameShieldDefense shield = gameObject.GetComponent<FlameShieldDefense>();
				float duration = shield.duration;

				stream.Serialize(ref duration);
			}
			else if (gameObject.GetComponent<FlameCloakDefense>() != null)
			{
				FlameCloakDefense cloak = gameObject.GetComponent<FlameCloakDefense>();
				float duration = cloak.duration;
				float damageTakenModifier = cloak.damageTakenModifier;
				float damageTakenPerSecond = cloak.damageTakenPerSecond;

				stream.Serialize(ref duration);
				stream.Serialize(ref damageTakenModifier);
				stream.Serialize(ref damageTakenPerSecond);
			}
			else if (gameObject.GetComponent<FlameSprintUtility>() != null)
			{
				FlameSprintUtility sprint = gameObject.GetComponent<FlameSprintUtility>();
				float duration = sprint.duration;
				float damageTakenPerSecond = sprint.damageTakenPerSecond;
				float movementModifier = sprint.movementModifier;

				stream.Serialize(ref duration);
				stream.Serialize(ref damageTakenPerSecond);
				stream.Serialize(ref movementModifier);
			}
			else if (gameObject.GetComponent<FlameTrapUtility>() != null)
			{
				FlameTrapUtility trap = gameObject.GetComponent<FlameTrapUtility>();
				float initialDamage = trap.initialDamage;
				float damagePerSecond = trap.damagePerSecond;
				float dotDuration = trap.dotDuration;
				float damageTakenModifier = trap.damageTakenModifier;
				float damageModifierDuration = trap.damageModifierDuration;
				float lifetime = trap.lifetime;

				stream.Serialize(ref initialDamage);
				stream.Serialize(ref damagePerSecond);
				stream.Serialize(ref dotDuration);
				stream.Serialize(ref damageTakenModifier);
				stream.Serialize(ref damageModifierDuration);
				stream.Serialize(ref lifetime);
			}
			else if (gameObject.GetComponent<WaterShotgunAttack>() != null)
			{
				WaterShotgunAttack cannon = gameObject.GetComponent<WaterShotgunAttack>();
				int numberOfShells = cannon.numberOfShells;
				float totalAngleDifference = cannon.totalAngleDifference;

				// numberOfShells is an int, so it is written as an int and must be read back into
				// an int on the other side.
				stream.Serialize(ref numberOfShells);
				stream.Serialize(ref totalAngleDifference);
			}
			else if (gameObject.GetComponent<HydrobeamAttack>() != null)
			{
				HydrobeamAttack beam = gameObject.GetComponent<HydrobeamAttack>();
				float damage = beam.damage;
				float range = beam.range;
				float speed = beam.speed;
				float slowModifier = beam.slowModifier;
				float slowDuration = beam.slowDuration;

				stream.Serialize(ref damage);
				stream.Serialize(ref range);
				stream.Serialize(ref speed);
				stream.Serialize(ref slowModifier);
				stream.Serialize(ref slowDuration);
			}
			else if (gameObject.GetComponent<RehydrationDefense>() != null)
			{
				RehydrationDefense rehydrate = gameObject.GetComponent<RehydrationDefense>();
				float duration = rehydrate.duration;
				float healingPerSecond = rehydrate.healingPerSecond;

				stream.Serialize(ref duration);
				stream.Serialize(ref healingPerSecond);
			}
			else if (gameObject.GetComponent<WaterTrapUtility>() != null)
			{
				WaterTrapUtility trap = gameObject.GetComponent<WaterTrapUtility>();
				float damage = trap.damage;
				float lifetime = trap.lifetime;
				float slowDuration = trap.slowDuration;
				float movementModifier = trap.movementModifier;

				stream.Serialize(ref damage);
				stream.Serialize(ref lifetime);
				stream.Serialize(ref slowDuration);
				stream.Serialize(ref movementModifier);
			}
			else if (gameObject.GetComponent<ThornAttack>() != null)
			{
				ThornAttack projectile = gameObject.GetComponent<ThornAttack>();
				float damage = projectile.damage;
				float range = projectile.range;
				float speed = projectile.speed;
				float lifetime = projectile.lifetime;

				stream.Serialize(ref damage);
				stream.Serialize(ref range);
				stream.Serialize(ref speed);
				stream.Serialize(ref lifetime);
			}
			else if (gameObject.GetComponent<PoisonBeamAttack>() != null)
			{
				PoisonBeamAttack beam = gameObject.GetComponent<PoisonBeamAttack>();
				float initialDamage = beam.initialDamage;
				float dotDamagePerSecond = beam.dotDamagePerSecond;
				float dotDuration = beam.dotDuration;
				float range = beam.range;
				float speed = beam.speed;
				float lifetime = beam.lifetime;

				stream.Serialize(ref initialDamage);
				stream.Serialize(ref dotDamagePerSecond);
				stream.Serialize(ref dotDuration);
				stream.Serialize(ref range);
				stream.Serialize(ref speed);
				stream.Serialize(ref lifetime);
			}
			else if (gameObject.GetComponent<WoodenFormDefense>() != null)
			{
				WoodenFormDefense form = gameObject.GetComponent<WoodenFormDefense>();
				float duration = form.duration;
				float damageTakenModifier = form.damageTakenModifier;

				stream.Serialize(ref duration);
				stream.Serialize(ref damageTakenModifier);
			}
			else if (gameObject.GetComponent<GrapplingVineUtility>() != null)
			{
				GrapplingVineUtility grapple = gameObject.GetComponent<GrapplingVineUtility>();
				float maximumLength = grapple.maximumLength;
				float grappleSpeed = grapple.grappleSpeed;

				stream.Serialize(ref maximumLength);
				stream.Serialize(ref grappleSpeed);
			}
			else if (gameObject.GetComponent<NatureTrapUtility>() != null)
			{
				NatureTrapUtility trap = gameObject.GetComponent<NatureTrapUtility>();
				float initialDamage = trap.initialDamage;
				float damagePerSecond = trap.damagePerSecond;
				float dotDuration = trap.dotDuration;
				float holdDuration = trap.holdDuration;
				float lifetime = trap.lifetime;

				stream.Serialize(ref initialDamage);
				stream.Serialize(ref damagePerSecond);
				stream.Serialize(ref dotDuration);
				stream.Serialize(ref holdDuration);
				stream.Serialize(ref lifetime);
			}


			
		}
		else
		{

			//Remote temp
			Vector3 localPos = Vector3.zero;
			// Locals start at defaults; in reading mode Serialize overwrites each one with the
			// value the owner wrote, in the order written.
			Vector3 localVelocity = Vector3.zero;
			Quaternion localRot = Quaternion.identity;
			Vector3 localAngularVelocity = Vector3.zero;
			stream.Serialize(ref localPos);
			stream.Serialize(ref localVelocity);
			stream.Serialize(ref localRot);
			stream.Serialize(ref localAngularVelocity);
			//Local Temp
			int localTeamID =0;
			int localClassID = 0;
			Vector3 localScale = Vector3.zero;

			stream.Serialize(ref localTeamID);
			stream.Serialize(ref localClassID);
			stream.Serialize(ref localScale);
			// Scale is applied as soon as it is read, before the spell settings.
			transform.localScale = localScale;

			// Same type order as the writing branch; the received values overwrite the local
			// component's fields directly.
			if (gameObject.GetComponent<FlamethrowerAttack>() != null)
			{
				FlamethrowerAttack flamethrower = gameObject.GetComponent<FlamethrowerAttack>();
				float damage = 0f;
				float range = 0f;
				float speed = 0f;

				stream.Serialize(ref damage);
				stream.Serialize(ref range);
				stream.Serialize(ref speed);

				flamethrower.damage = damage;
				flamethrower.range = range;
				flamethrower.speed = speed;
			}
			else if (gameObject.GetComponent<MeteorAttack>() != null)
			{
				MeteorAttack meteor = gameObject.GetComponent<MeteorAttack>();
				float damage = 0f;
				float range = 0f;
				float speed = 0f;
				float aoeRange = 0f;

				stream.Serialize(ref damage);
				stream.Serialize(ref range);
				stream.Serialize(ref speed);
				stream.Serialize(ref aoeRange);

				meteor.damage = damage;
				meteor.range = range;
				meteor.speed = speed;
				meteor.aoeRange = aoeRange;
			}
			else if (gameObject.GetComponent<FlameShieldDefense>() != null)
			{
				FlameShieldDefense shield = gameObject.GetComponent<FlameShieldDefense>();
				float duration = 0f;

				stream.Serialize(ref duration);

				shield.duration = duration;
			}
			else if (gameObject.GetComponent<FlameCloakDefense>() != null)
			{
				FlameCloakDefense cloak = gameObject.GetComponent<FlameCloakDefense>();
				float duration = 0f;
				float damageTakenModifier = 0f;
				float damageTakenPerSecond = 0f;

				stream.Serialize(ref duration);
				stream.Serialize(ref damageTakenModifier);
				stream.Serialize(ref damageTakenPerSecond);

				cloak.duration = duration;
				cloak.damageTakenModifier = damageTakenModifier;
				cloak.damageTakenPerSecond = damageTakenPerSecond;
			}
			else if (gameObject.GetComponent<FlameSprintUtility>() != null)
			{
				FlameSprintUtility sprint = gameObject.GetComponent<FlameSprintUtility>();
				float duration = 0f;
				float damageTakenPerSecond = 0f;
				float movementModifier = 0f;

				stream.Serialize(ref duration);
				stream.Serialize(ref damageTakenPerSecond);
				stream.Serialize(ref movementModifier);

				sprint.duration = duration;
				sprint.damageTakenPerSecond = damageTakenPerSecond;
				sprint.movementModifier = movementModifier;
			}
			else if (gameObject.GetComponent<FlameTrapUtility>() != null)
			{
				FlameTrapUtility trap = gameObject.GetComponent<FlameTrapUtility>();
				float initialDamage = 0f;
				float damagePerSecond = 0f;
				float dotDuration = 0f;
				float damageTakenModifier = 0f;
				float damageModifierDuration = 0f;
				float lifetime = 0f;

				stream.Serialize(ref initialDamage);
				stream.Serialize(ref damagePerSecond);
				stream.Serialize(ref dotDuration);
				stream.Serialize(ref damageTakenModifier);
				stream.Serialize(ref damageModifierDuration);
				stream.Serialize(ref lifetime);

				trap.initialDamage = initialDamage;
				trap.damagePerSecond = damagePerSecond;
				trap.dotDuration = dotDuration;
				trap.damageTakenModifier = damageTakenModifier;
				trap.damageModifierDuration = damageModifierDuration;
				trap.lifetime = lifetime;
			}
			else if (gameObject.GetComponent<WaterShotgunAttack>() != null)
			{
				WaterShotgunAttack cannon = gameObject.GetComponent<WaterShotgunAttack>();
				int numberOfShells = 0;
				float totalAngleDifference = 0f;

				stream.Serialize(ref numberOfShells);
				stream.Serialize(ref totalAngleDifference);

				cannon.numberOfShells = numberOfShells;
				cannon.totalAngleDifference = totalAngleDifference;
			}
			else if (gameObject.GetComponent<HydrobeamAttack>() != null)
			{
				HydrobeamAttack beam = gameObject.GetComponent<HydrobeamAttack>();
				float damage = 0f;
				float range = 0f;
				float speed = 0f;
				float slowModifier = 0f;
				float slowDuration = 0f;

				stream.Serialize(ref damage);
				stream.Serialize(ref range);
				stream.Serialize(ref speed);
				stream.Serialize(ref slowModifier);
				stream.Serialize(ref slowDuration);

				beam.damage = damage;
				beam.range = range;
				beam.speed = speed;
				beam.slowModifier = slowModifier;
				beam.slowDuration = slowDuration;
			}
			else if (gameObject.GetComponent<RehydrationDefense>() != null)
			{
				RehydrationDefense rehydrate = gameObject.GetComponent<RehydrationDefense>();
				float duration = 0f;
				float healingPerSecond = 0f;

				stream.Serialize(ref duration);
				stream.Serialize(ref healingPerSecond);

				rehydrate.duration = duration;
				rehydrate.healingPerSecond = healingPerSecond;
			}
			else if (gameObject.GetComponent<WaterTrapUtility>() != null)
			{
				WaterTrapUtility trap = gameObject.GetComponent<WaterTrapUtility>();
				float damage = 0f;
				float lifetime = 0f;
				float slowDuration = 0f;
				float movementModifier = 0f;

				stream.Serialize(ref damage);
				stream.Serialize(ref lifetime);
				stream.Serialize(ref slowDuration);
				stream.Serialize(ref movementModifier);

				trap.damage = damage;
				trap.lifetime = lifetime;
				trap.slowDuration = slowDuration;
				trap.movementModifier = movementModifier;
			}
			else if (gameObject.GetComponent<ThornAttack>() != null)
			{
				ThornAttack projectile = gameObject.GetComponent<ThornAttack>();
				float damage = 0f;
				float range = 0f;
				float speed = 0f;
				float lifetime = 0f;

				stream.Serialize(ref damage);
				stream.Serialize(ref range);
				stream.Serialize(ref speed);
				stream.Serialize(ref lifetime);

				projectile.damage = damage;
				projectile.range = range;
				projectile.speed = speed;
				projectile.lifetime = lifetime;
			}
			else if (gameObject.GetComponent<PoisonBeamAttack>() != null)
			{
				PoisonBeamAttack beam = gameObject.GetComponent<PoisonBeamAttack>();
				float initialDamage = 0f;
				float dotDamagePerSecond = 0f;
				float dotDuration = 0f;
				float range = 0f;
				float speed = 0f;
				float lifetime = 0f;

				stream.Serialize(ref initialDamage);
				stream.Serialize(ref dotDamagePerSecond);
				stream.Serialize(ref dotDuration);
				stream.Serialize(ref range);
				stream.Serialize(ref speed);
				stream.Serialize(ref lifetime);

				beam.initialDamage = initialDamage;
				beam.dotDamagePerSecond = dotDamagePerSecond;
				beam.dotDuration = dotDuration;
				beam.range = range;
				beam.speed = speed;
				beam.lifetime = lifetime;
			}
			else if (gameObject.GetComponent<WoodenFormDefense>() != null)
			{
				WoodenFormDefense form = gameObject.GetComponent<WoodenFormDefense>();
				float duration = 0f;
				float damageTakenModifier = 0f;

				stream.Serialize(ref duration);
				stream.Serialize(ref damageTakenModifier);

				form.duration = duration;
				form.damageTakenModifier = damageTakenModifier;
			}
			else if (gameObject.GetComponent<GrapplingVineUtility>() != null)
			{
				GrapplingVineUtility grapple = gameObject.GetComponent<GrapplingVineUtility>();
				float maximumLength = 0f;
				float grappleSpeed = 0f;

				stream.Serialize(ref maximumLength);
				stream.Serialize(ref grappleSpeed);

				grapple.maximumLength = maximumLength;
				grapple.grappleSpeed = grappleSpeed;
			}
			else if (gameObject.GetComponent<NatureTrapUtility>() != null)
			{
				NatureTrapUtility trap = gameObject.GetComponent<NatureTrapUtility>();
				float initialDamage = 0f;
				float damagePerSecond = 0f;
				float dotDuration = 0f;
				float holdDuration = 0f;
				float lifetime = 0f;

				stream.Serialize(ref initialDamage);
				stream.Serialize(ref damagePerSecond);
				stream.Serialize(ref dotDuration);
				stream.Serialize(ref holdDuration);
				stream.Serialize(ref lifetime);

				trap.initialDamage = initialDamage;
				trap.damagePerSecond = damagePerSecond;
				trap.dotDuration = dotDuration;
				trap.holdDuration = holdDuration;
				trap.lifetime = lifetime;
			}
			//END_Local Temp
			gameObject.GetComponent<_SpellManager>().teamID = localTeamID;
			gameObject.GetComponent<_SpellManager>().classID = localClassID;
			//Remote stuff
			for (int i = m_BufferedState.Length - 1; i >= 1; i--)
			{
				// Copy each slot one place older, working from the end backwards so no slot is
				// overwritten before it has been copied; whatever was in the last slot is
				// discarded.
				m_BufferedState[i] = m_BufferedState[i-1];
			}
			State state;
			// info.timestamp is the time the owner sent the packet, on the same clock as
			// Network.time, which Update compares against.
			state.timestamp = info.timestamp;
			state.pos = localPos;
			state.velocity = localVelocity;
			state.rot = localRot;
			state.angularVelocity = localAngularVelocity;
			m_BufferedState[0] = state;

			// Grows by one per packet and stays at 20 once the buffer is full.
			m_TimestampCount = Mathf.Min(m_TimestampCount + 1, m_BufferedState.Length);

			// Timestamp checks
			for (int i = 0; i < m_TimestampCount-1; i++)
			{
				// Slots should run newest to oldest; a slot older than the one after it means a
				// later packet carried an earlier timestamp, which is only logged and left in
				// place.
				if (m_BufferedState[i].timestamp < m_BufferedState[i+1].timestamp)
					Debug.Log("State inconsistent");
			}
		}
	}
	/// <summary>
	/// Runs every frame on peers where this script is enabled, moving the object to the buffered
	/// pose for the playback time.
	/// </summary>
	void Update()
	{
		// Playback point in network time; with the default back time, Network.time 5.00 gives
		// 4.90.
		double interpolationTime = Network.time - m_InterpolationBackTime;
		
		// We have a window of interpolationBackTime where we basically play
		// By having interpolationBackTime the average ping, you will usually use interpolation.
		// And only if no more data arrives we will use extrapolation
		// Use interpolatino
		if (m_BufferedState[0].timestamp > interpolationTime)
		{
			// Scan from newest to oldest for the first state at or before the playback time; if no
			// valid slot is that old, the oldest valid slot is chosen.
			for (int i = 0; i < m_TimestampCount; i++)
			{
				if (m_BufferedState[i].timestamp <= interpolationTime || i == m_TimestampCount-1)
				{
					// The state one slot newer (<100ms) than the best playback state
					State rhs = m_BufferedState[Mathf.Max(i-1, 0)];
					// The best playback state (closest to 100 ms old (default time))
					State lhs = m_BufferedState[i];
					
					// Use the time between the two slots to determine if interpolation is necessary
					double length = rhs.timestamp - lhs.timestamp;
					// Worked example: lhs at 10.00, rhs at 10.05, playback at 10.02 gives length
					// 0.05 and t 0.4, so the pose lies 40% of the way from lhs to rhs. When i is 0
					// both sides are the same slot, length is 0 and t stays 0; the 0.0001 guard
					// also avoids dividing by near-zero gaps.
					float t = 0.0F;
					// As the time difference gets closer to 100 ms t gets closer to 1 in
					// which case rhs is only used
					if (length > 0.0001)
						t = (float)((interpolationTime - lhs.timestamp) / length);

					// If t=0 then lhs is used.
					// Interpolate the position of an object
					transform.localPosition = Vector3.Lerp(lhs.pos, rhs.pos, t);
					// Vector3.Lerp and Quaternion.Slerp clamp t to 0..1, so when even the oldest
					// valid slot is newer than the playback time (t negative) the pose is that
					// slot's own.
					transform.localRotation = Quaternion.Slerp(lhs.rot, rhs.rot, t);
					// Interpolation writes the transform rather than the rigidbody and stops at
					// the first matching slot.
					return;
				}
			}			
		}
		else
		{			
			// Reached when even the newest state is at or before the playback time, so there is no
			// pair of states around it to interpolate between.
			State latest = m_BufferedState[0];
			
			// Seconds the playback point lies past the newest state; never negative in this
			// branch.
			float extrapolationLength = (float)(interpolationTime - latest.timestamp);
			// Don't extrapolation for more than 500 ms, you would need to do that carefully
			if (extrapolationLength < m_ExtrapolationLimit)
			{
				// Rotation angle in degrees: seconds times angular speed in radians per second,
				// converted. For example, an angular speed of 2 rad/s over 0.1 s gives 0.2 rad,
				// about 11.5 degrees, about the angular velocity's own axis.
				float axisLength = extrapolationLength * latest.angularVelocity.magnitude * Mathf.Rad2Deg;
				Quaternion angularRotation = Quaternion.AngleAxis(axisLength, latest.angularVelocity);

				// Straight-line projection: velocity (10,0,0) over 0.1 s places the object 1 unit
				// along x from the last received position. The extra rotation is multiplied on the
				// left, so it turns about a world-space axis.
				rigidbody.position = latest.pos + latest.velocity * extrapolationLength;
				rigidbody.rotation = angularRotation * latest.rot;
				// The received velocities are copied onto the rigidbody as well as the projected
				// pose.
				rigidbody.velocity = latest.velocity;
				rigidbody.angularVelocity = latest.angularVelocity;
				
				// One thing to note is that this will extrapolate both position, rotation AND velocity.
				// That works if your state description includes the velocity.
				// If it has to be calculated locally on the other hand the correct thing to do here
				// would be to extrapolate the position and rotation only.
			}
		}

	}
}
