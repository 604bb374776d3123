// Stand-in for Unity's engine: the host's own entry (not a Unity API): scenes, prefab assets, the frame loop, input, log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<string> sceneOrder = new List<string>();
		static List<Coroutine> routines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string pendingLevel;
		internal static bool live;
		internal static int frame;
		static float fixedTime;

		public static string loadedLevel = "";
		public static float frameTime = 1f / 60f;
		public static List<string> log = new List<string>();
		public static bool quit;

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}
		public static void LoadScene(string name) { Application.LoadLevel(name); Step(); }

		// marks go and its children as a prefab asset: outside the scene, cloned by Instantiate
		public static GameObject Asset(GameObject go)
		{
			go.asset = true;
			foreach (Transform t in go.transform.children) Asset(t.gameObject);
			return go;
		}

		public static void Seed(int seed) { Random.generator = new System.Random(seed); }
		public static void Press(string name) { Input.Queue(name, true, false); GUI.KeyPressed(name); }
		public static void Release(string name) { Input.Queue(name, false, false); }
		public static void Tap(string name) { Input.Queue(name, true, true); GUI.KeyPressed(name); }
		public static void SetAxis(string axis, float v) { Input.axes[axis] = v; }
		public static void MoveMouse(float x, float y) { Input.mousePosition = new Vector3(x, y, 0f); }
		public static void MakeRemote(GameObject go) { Network.MakeRemote(go); }
		public static void Serialize(NetworkView owner, NetworkView remote) { Network.Serialize(owner, remote); }

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Ceiling(seconds / frameTime - 0.001f); i > 0; i--) Step();
		}

		// one frame: level load, Awake/Start, FixedUpdate + physics, Update, coroutines, LateUpdate, network, OnGUI, Destroy
		public static void Step()
		{
			frame++;
			Time.frameCount = frame;
			Input.BeginFrame();
			if (pendingLevel != null) LoadPending();
			live = true;
			try
			{
				float dt = frameTime * Time.timeScale;
				Time.deltaTime = dt;
				AwakePending();
				StartPending();
				for (fixedTime += dt; fixedTime >= Time.fixedDeltaTime - 0.0001f; fixedTime -= Time.fixedDeltaTime)
				{
					Time.deltaTime = Time.fixedDeltaTime;
					Broadcast("FixedUpdate");
					Physics.Step(Time.fixedDeltaTime);
				}
				Time.deltaTime = dt;
				StartPending();
				Broadcast("Update");
				RunRoutines();
				Broadcast("LateUpdate");
				Network.Tick();
				GUI.BeginPass();
				// OnGUI runs once per behaviour per frame here, with no separate layout, repaint
				// or input events, whereas Unity may call OnGUI several times in one frame.
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (Runs(b)) { GUI.BeginOnGUI(); Message(b, "OnGUI"); }
				GUI.EndPass();
				Predicate<KeyValuePair<Object, float>> due = d => d.Value <= Time.time + 0.0001f;
				List<KeyValuePair<Object, float>> now = doomed.FindAll(due);
				doomed.RemoveAll(due);
				foreach (KeyValuePair<Object, float> d in now) if (d.Key) DestroyNow(d.Key);
			}
			finally { live = false; }
			Time.time += Time.deltaTime;
			// This grows by the fixed frameTime on each Step, not by wall-clock time as in Unity.
			Time.realtimeSinceStartup += frameTime;
		}

		// destroys the scene's objects (prefab assets and registered scenes stay); clears input, GUI, network, prefs, time
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.asset) { foreach (Component c in go.components) c.destroyed = true; go.destroyed = true; Drop(objects, go); }
			behaviours.RemoveAll(b => b.destroyed);
			routines.Clear();
			doomed.Clear();
			pendingLevel = null;
			loadedLevel = "";
			quit = false;
			frame = 0;
			fixedTime = 0f;
			Time.time = Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f;
			Input.Clear();
			GUI.Reset();
			Network.Clear();
			Physics.Clear();
			PlayerPrefs.DeleteAll();
			log.Clear();
		}

		internal static void Write(string line)
		{
			log.Add(line);
			Console.WriteLine(line);
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static IEnumerable<GameObject> Live()
		{
			foreach (GameObject go in objects) if (!go.asset && !go.destroyed) yield return go;
		}
		// removes this very item (a destroyed Object equals every other destroyed one)
		internal static void Drop<T>(List<T> list, T item) where T : class
		{
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0) list.RemoveAt(i);
		}

		static void LoadPending()
		{
			string name = pendingLevel;
			pendingLevel = null;
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.asset && !go.keepOnLoad && go.transform.parent == null) DestroyNow(go);
			loadedLevel = name;
			build();
			live = true;
			// No OnLevelWasLoaded message follows the build, unlike Unity's LoadLevel.
			AwakePending();
			live = false;
		}

		// Awake: at once for components added while the frame runs, else (scene building) at the next frame
		internal static void Added(Component c, bool awake)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Add(b);
			// Outside a frame, such as while a scene is built, Awake waits for the next
			// AwakePending. Unity runs it as soon as the component is added to an active object.
			if (awake && live) Wake(b);
		}
		internal static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken || b.destroyed || !b.gameObject.activeInHierarchy || b.gameObject.asset) return;
			b.awoken = true;
			Message(b, "Awake");
		}
		internal static void AwakePending()
		{
			if (!live) return;
			foreach (MonoBehaviour b in behaviours.ToArray()) Wake(b);
		}
		static void StartPending()
		{
			for (bool any = true; any; )
			{
				any = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (!b.started && b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
					{
						b.started = true;
						any = true;
						Message(b, "Start");
					}
			}
		}
		static bool Runs(MonoBehaviour b)
		{
			return b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
		}
		internal static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) if (Runs(b)) Message(b, message);
		}
		// a message to every live object (OnServerInitialized, OnConnectedToServer, ...)
		internal static void SendToAll(string message, params object[] args)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.awoken && b.gameObject.activeInHierarchy) Message(b, message, args);
		}
		internal static bool Send(GameObject go, string message, object value)
		{
			bool found = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && Method(c.GetType(), message) != null)
				{
					found = true;
					Message((MonoBehaviour)c, message, value);
				}
			return found;
		}

		// calls a message by name (public or private); an IEnumerator result runs as a coroutine
		internal static void Message(MonoBehaviour b, string name, params object[] args)
		{
			// Any message that returns an IEnumerator starts a coroutine here, Update included,
			// whereas Unity reports an error when Update is written as a coroutine.
			IEnumerator routine = Call(b, name, args) as IEnumerator;
			if (routine != null) StartRoutine(b, routine, null);
		}
		internal static object Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] pass = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				pass[i] = args != null && i < args.Length ? args[i] : (ps[i].HasDefaultValue ? ps[i].DefaultValue : null);
			return Invoke(b, m, pass);
		}
		internal static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e)
			{
				string trace = e.InnerException.StackTrace ?? "";
				int cut = trace.IndexOf("   at System.Reflection");
				Debug.LogError("Exception in " + b.GetType().Name + "." + m.Name + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + (cut >= 0 ? trace.Substring(0, cut) : trace).TrimEnd());
			}
			catch (ArgumentException e)
			{
				Debug.LogError("Failed to call " + b.GetType().Name + "." + m.Name + ": " + e.Message);
			}
			return null;
		}
		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethod) { found = m; break; }
			methods[key] = found;
			return found;
		}

		// coroutines: run at once to the first yield, then resume after Update (null/0: next frame,
		// WaitForSeconds: by Time.time, a nested IEnumerator or Coroutine: when it is done)
		internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { behaviour = b, methodName = name };
			c.stack.Push(routine);
			routines.Add(c);
			Advance(c);
			return c;
		}
		internal static void StopRoutines(MonoBehaviour b, string name)
		{
			foreach (Coroutine c in routines)
				if (c.behaviour == (object)b && (name == null || c.methodName == name)) c.done = true;
		}
		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more = false;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogError("Exception in coroutine of " + c.behaviour.GetType().Name + ": " + e); c.done = true; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					c.done = c.stack.Count == 0;
					continue;
				}
				if (top.Current is IEnumerator) { c.stack.Push((IEnumerator)top.Current); continue; }
				c.waitFor = top.Current;
				c.yieldedFrame = frame;
				if (c.waitFor is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)c.waitFor).seconds;
				return;
			}
		}
		static void RunRoutines()
		{
			// a second pass resumes routines whose awaited coroutine finished in the first
			for (int pass = 0; pass < 2; pass++)
			{
				foreach (Coroutine c in routines.ToArray())
				{
					if (!c.behaviour || !c.behaviour.gameObject.activeInHierarchy) c.done = true;
					if (c.done || c.yieldedFrame >= frame) continue;
					if (c.waitFor is WaitForSeconds && Time.time < c.resumeAt - 0.0001f) continue;
					if (c.waitFor is Coroutine && !((Coroutine)c.waitFor).done) continue;
					Advance(c);
				}
			}
			routines.RemoveAll(c => c.done);
		}

		internal static void QueueDestroy(Object o, float when) { doomed.Add(new KeyValuePair<Object, float>(o, when)); }
		internal static void DestroyNow(Object o)
		{
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) Remove(c);
				if (go.transform.parent != null) Drop(go.transform.parent.children, go.transform);
				Drop(objects, go);
			}
			else if (comp is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			else if (comp != null) { Remove(comp); Drop(comp.gameObject.components, comp); }
			o.destroyed = true;
		}
		static void Remove(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			// Only OnDestroy is sent here, while Unity also sends OnDisable to an enabled
			// behaviour before it is destroyed.
			if (b != null && b.awoken && !b.destroyed) Message(b, "OnDestroy");
			if (b != null) Drop(behaviours, b);
			c.destroyed = true;
		}
	}
}
