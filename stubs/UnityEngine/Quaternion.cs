// Stand-in for Unity's engine: the Quaternion value type (Unity's Z, X, Y Euler order). Not Unity; a plain replacement so the game's scripts run.
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = Vector3.Normalize(axis);
			float h = angle * Mathf.Deg2Rad / 2f, s = Mathf.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, Mathf.Cos(h));
		}

		// Unity rotates about z, then x, then y
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

		public Vector3 eulerAngles
		{
			get
			{
				float m12 = 2f * (y * z - w * x);
				float ex, ey, ez;
				if (Math.Abs(m12) > 0.99999f) {
					ex = m12 < 0f ? 90f : -90f;
					ey = Mathf.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z)) * Mathf.Rad2Deg;
					ez = 0f;
				} else {
					ex = (float)Math.Asin(-m12) * Mathf.Rad2Deg;
					ey = Mathf.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y)) * Mathf.Rad2Deg;
					ez = Mathf.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z)) * Mathf.Rad2Deg;
				}
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
			set { this = Euler(value); }
		}

		static float Wrap(float a)
		{
			a %= 360f;
			return a < 0f ? a + 360f : a;
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static float Angle(Quaternion a, Quaternion b)
		{
			return (float)Math.Acos(Math.Min(Math.Abs(Dot(a, b)), 1f)) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float d = Dot(a, b);
			if (d < 0f) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
			float wa = 1f - t, wb = t;
			if (d < 0.9995f) {
				float th = (float)Math.Acos(d), s = (float)Math.Sin(th);
				wa = (float)Math.Sin((1f - t) * th) / s;
				wb = (float)Math.Sin(t * th) / s;
			}
			return Normalize(new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb));
		}

		/// <summary>
		/// Lerp is spherical here, unlike Unity's Quaternion.Lerp, which interpolates the
		/// components linearly and then normalizes, so in-between results differ for rotations that
		/// are far apart.
		/// </summary>
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { return Slerp(a, b, t); }

		static Quaternion Normalize(Quaternion q)
		{
			float m = (float)Math.Sqrt(Dot(q, q));
			return m < 1e-6f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 f = Vector3.Normalize(forward);
			if (f == Vector3.zero) return identity;
			Vector3 r = Vector3.Normalize(Vector3.Cross(up, f));
			if (r == Vector3.zero) r = Vector3.Normalize(Vector3.Cross(Vector3.forward, f));
			Vector3 u = Vector3.Cross(f, r);
			// rotation matrix columns r, u, f
			float tr = r.x + u.y + f.z;
			Quaternion q;
			if (tr > 0f) {
				float s = (float)Math.Sqrt(tr + 1f) * 2f;
				q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
			} else if (r.x > u.y && r.x > f.z) {
				float s = (float)Math.Sqrt(1f + r.x - u.y - f.z) * 2f;
				q = new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			} else if (u.y > f.z) {
				float s = (float)Math.Sqrt(1f + u.y - r.x - f.z) * 2f;
				q = new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
			} else {
				float s = (float)Math.Sqrt(1f + f.z - r.x - u.y) * 2f;
				q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
			}
			return Normalize(q);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(q x v) + 2 q x (q x v)
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		public override bool Equals(object o) { return o is Quaternion && this == (Quaternion)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2 ^ w.GetHashCode() >> 1; }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}
}
