// Stand-in for Unity's engine: Input (keys, named buttons, axes, mouse) fed by the host, and KeyCode. Not Unity; a plain replacement so the game's scripts run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Members are numbered 0, 1, 2 and on in order, so their int values differ from Unity's
	/// KeyCode numbers.
	/// </summary>
	public enum KeyCode
	{
		None, Backspace, Tab, Clear, Return, Pause, Escape, Space, Delete,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Mouse0, Mouse1, Mouse2
	}

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		static HashSet<string> down = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		static HashSet<string> up = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		static List<KeyValuePair<string, bool>> queued = new List<KeyValuePair<string, bool>>();
		static List<string> tapped = new List<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition;
		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }

		/// <summary>
		/// An unknown key or button name just gives false, where Unity throws an ArgumentException.
		/// </summary>
		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyUp(string name) { return up.Contains(name); }
		public static bool GetKey(KeyCode key) { return held.Contains(Name(key)); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(Name(key)); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(Name(key)); }
		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static bool GetButtonUp(string name) { return up.Contains(name); }
		/// <summary>
		/// Returns the value the host set, or 0 for an unknown name, with no smoothing; Unity
		/// smooths GetAxis and throws for an axis it does not know.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		public static float GetAxisRaw(string name) { return GetAxis(name); }

		// KeyCode to Unity's key name: Tab -> "tab", Alpha1 -> "1", UpArrow -> "up", LeftShift -> "left shift", Mouse0 -> "mouse 0"
		static string Name(KeyCode key)
		{
			string s = key.ToString();
			if (s.StartsWith("Alpha")) return s.Substring(5);
			if (s.StartsWith("Mouse")) return "mouse " + s.Substring(5);
			if (s.EndsWith("Arrow")) return s.Substring(0, s.Length - 5).ToLowerInvariant();
			if (s.StartsWith("Left") || s.StartsWith("Right"))
				return (s.StartsWith("Left") ? "left " : "right ") + s.Substring(s.StartsWith("Left") ? 4 : 5).ToLowerInvariant().Replace("control", "ctrl");
			return s.ToLowerInvariant();
		}

		// host input: a press is "down" during the next frame only and held until released; a tap releases a frame later
		internal static void Queue(string name, bool press, bool tap)
		{
			queued.Add(new KeyValuePair<string, bool>(name, press));
			if (tap) tapped.Add(name);
		}
		internal static void BeginFrame()
		{
			down.Clear();
			up.Clear();
			foreach (KeyValuePair<string, bool> e in queued)
			{
				if (e.Value) { held.Add(e.Key); down.Add(e.Key); }
				else if (held.Remove(e.Key)) up.Add(e.Key);
			}
			queued.Clear();
			foreach (string t in tapped) queued.Add(new KeyValuePair<string, bool>(t, false));
			tapped.Clear();
		}
		internal static void Clear()
		{
			held.Clear(); down.Clear(); up.Clear(); queued.Clear(); tapped.Clear(); axes.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
