// Stand-in for Unity's engine: plain physics (box bounds, triggers, CharacterController.Move, Rigidbody, Linecast). Not Unity; a plain replacement so the game's scripts run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Intersects(Bounds b)
		{
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}
		public bool Contains(Vector3 p)
		{
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		}
		// overlap by more than a hair (touching faces do not count)
		internal bool Overlaps(Bounds b)
		{
			for (int i = 0; i < 3; i++)
				if (min[i] >= b.max[i] - 0.0001f || max[i] <= b.min[i] + 0.0001f) return false;
			return true;
		}
		public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		internal virtual Vector3 LocalCenter() { return Vector3.zero; }
		internal virtual Vector3 HalfSize() { return new Vector3(0.5f, 0.5f, 0.5f); }
		// world axis-aligned bounds of the shape, turned and scaled by the transform
		public Bounds bounds
		{
			get
			{
				Vector3 h = Vector3.Scale(HalfSize(), transform.lossyScale);
				Quaternion r = transform.rotation;
				Vector3 e = Abs(r * new Vector3(h.x, 0f, 0f)) + Abs(r * new Vector3(0f, h.y, 0f)) + Abs(r * new Vector3(0f, 0f, h.z));
				return new Bounds(transform.TransformPoint(LocalCenter()), e * 2f);
			}
		}
		static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one, center;
		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 HalfSize() { return size * 0.5f; }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;
		internal override Vector3 LocalCenter() { return center; }
		/// <summary>
		/// The sphere is treated as a box whose half-size in world space is the radius times the
		/// largest scale, so contacts happen at the corners too. Unity uses a round shape.
		/// </summary>
		internal override Vector3 HalfSize()
		{
			Vector3 s = transform.lossyScale;
			float m = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return new Vector3(radius * m / s.x, radius * m / s.y, radius * m / s.z);
		}
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		public Vector3 center;
		internal override Vector3 LocalCenter() { return center; }
		/// <summary>
		/// The capsule is a box: radius on two axes, half the height on the direction axis. Unity
		/// uses rounded ends.
		/// </summary>
		internal override Vector3 HalfSize()
		{
			Vector3 h = new Vector3(radius, radius, radius);
			h[direction] = Math.Max(height * 0.5f, radius);
			return h;
		}
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class ControllerColliderHit
	{
		public CharacterController controller;
		public Collider collider;
		public Vector3 point, normal, moveDirection;
		public float moveLength;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2f;
		public Vector3 center;
		internal bool grounded;
		Vector3 lastVelocity;
		CollisionFlags flags;

		public bool isGrounded { get { return grounded; } }
		public Vector3 velocity { get { return lastVelocity; } }
		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 HalfSize() { return new Vector3(radius, Math.Max(height * 0.5f, radius), radius); }

		// moves axis by axis (y, x, z), stopping against non-trigger colliders; grounded when stopped going down
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position, pos = start;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			List<Collider> solids = Physics.Solids(this);
			flags = CollisionFlags.None;
			// a solid that has risen into the lower half (a lift) first puts the controller on its top
			Bounds here = bounds;
			foreach (Collider other in solids)
			{
				Bounds ob = other.bounds;
				if (here.Overlaps(ob) && ob.max.y < here.center.y) pos.y = Math.Max(pos.y, start.y + ob.max.y - here.min.y);
			}
			foreach (int axis in new int[] { 1, 0, 2 })
			{
				float d = motion[axis];
				if (d == 0f) continue;
				Bounds mine = bounds;
				mine.center += pos - start;
				Bounds moved = mine;
				moved.center += Axis(axis, d);
				float allowed = d;
				Collider hit = null;
				foreach (Collider other in solids)
				{
					Bounds ob = other.bounds;
					if (mine.Overlaps(ob) || !moved.Overlaps(ob)) continue;
					float a = d > 0f ? Math.Min(d, Math.Max(0f, ob.min[axis] - mine.max[axis])) : Math.Max(d, Math.Min(0f, ob.max[axis] - mine.min[axis]));
					if (Math.Abs(a) < Math.Abs(allowed) || hit == null) { allowed = a; hit = other; }
				}
				pos[axis] += allowed;
				if (hit == null) continue;
				flags |= axis != 1 ? CollisionFlags.Sides : d < 0f ? CollisionFlags.Below : CollisionFlags.Above;
				Vector3 n = Axis(axis, d > 0f ? -1f : 1f);
				hits.Add(new ControllerColliderHit { controller = this, collider = hit, normal = n, moveDirection = motion.normalized,
					moveLength = motion.magnitude, point = pos - Vector3.Scale(n, bounds.extents) });
			}
			transform.position = pos;
			grounded = (flags & CollisionFlags.Below) != 0;
			if (Time.deltaTime > 0f) lastVelocity = (pos - start) / Time.deltaTime;
			foreach (ControllerColliderHit h in hits) Host.Send(gameObject, "OnControllerColliderHit", h);
			return flags;
		}
		static Vector3 Axis(int axis, float v) { Vector3 r = Vector3.zero; r[axis] = v; return r; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f;
		public bool useGravity = true, isKinematic, freezeRotation;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 force) { velocity += force * (Time.fixedDeltaTime / mass); }

		/// <summary>
		/// Only gravity, velocity and spin are applied. There is no drag and no collision response,
		/// so a body here passes through solid colliders, unlike Unity.
		/// </summary>
		internal void Integrate(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			position += velocity * dt;
			if (!freezeRotation && angularVelocity.sqrMagnitude > 0f)
				rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * rotation;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = ~4;
		static HashSet<long> ignored = new HashSet<long>();
		static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();

		static long Key(Collider a, Collider b)
		{
			int x = Math.Min(a.id, b.id), y = Math.Max(a.id, b.id);
			return ((long)x << 32) | (uint)y;
		}
		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b));
		}

		static List<Collider> All()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Host.Live())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled) list.Add((Collider)c);
			return list;
		}
		internal static List<Collider> Solids(CharacterController self)
		{
			List<Collider> list = All();
			list.RemoveAll(c => c.isTrigger || c.transform.IsChildOf(self.transform) || ignored.Contains(Key(c, self)));
			return list;
		}

		// after each fixed step: rigidbodies move, then every overlapping pair with a trigger gets Enter/Stay/Exit
		internal static void Step(float dt)
		{
			foreach (GameObject go in Host.Live())
				if (go.activeInHierarchy && go.rigidbody != null) go.rigidbody.Integrate(dt);
			List<Collider> all = All();
			Bounds[] b = new Bounds[all.Count];
			for (int i = 0; i < all.Count; i++) b[i] = all[i].bounds;
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider x = all[i], y = all[j];
					// Any overlapping pair with a trigger gets messages here, even with no
					// Rigidbody on either object. Unity needs a Rigidbody or CharacterController
					// on one of them.
					if (!x.isTrigger && !y.isTrigger || x.gameObject == y.gameObject || !b[i].Intersects(b[j])) continue;
					long key = Key(x, y);
					if (ignored.Contains(key)) continue;
					now[key] = new Collider[] { x, y };
					string message = touching.ContainsKey(key) ? "OnTriggerStay" : "OnTriggerEnter";
					Host.Send(x.gameObject, message, y);
					Host.Send(y.gameObject, message, x);
				}
			foreach (KeyValuePair<long, Collider[]> old in touching)
			{
				Collider x = old.Value[0], y = old.Value[1];
				if (now.ContainsKey(old.Key) || !x || !y) continue;
				Host.Send(x.gameObject, "OnTriggerExit", y);
				Host.Send(y.gameObject, "OnTriggerExit", x);
			}
			touching = now;
		}

		public static bool Linecast(Vector3 start, Vector3 end) { RaycastHit hit; return Linecast(start, end, out hit, DefaultRaycastLayers); }
		// the segment against the bounds of the colliders on the mask's layers; the nearest hit
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			Vector3 d = end - start;
			foreach (Collider c in All())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float enter = 0f, leave = 1f;
				int axis = -1;
				for (int i = 0; i < 3 && enter <= leave; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f) { if (start[i] < b.min[i] || start[i] > b.max[i]) enter = 2f; continue; }
					float t0 = (b.min[i] - start[i]) / d[i], t1 = (b.max[i] - start[i]) / d[i];
					if (t0 > t1) { float t = t0; t0 = t1; t1 = t; }
					if (t0 > enter) { enter = t0; axis = i; }
					leave = Math.Min(leave, t1);
				}
				if (enter > leave || enter >= best) continue;
				best = enter;
				hit.collider = c;
				hit.point = start + d * enter;
				hit.distance = d.magnitude * enter;
				hit.normal = Vector3.zero;
				if (axis >= 0) { Vector3 n = Vector3.zero; n[axis] = d[axis] > 0f ? -1f : 1f; hit.normal = n; }
			}
			return hit.collider != null;
		}

		internal static void Clear() { ignored.Clear(); touching.Clear(); }
	}
}
