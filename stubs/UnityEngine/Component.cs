// Stand-in for Unity's engine: Component, Behaviour, MonoBehaviour and coroutines. Not Unity; a plain replacement so the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject attachedTo;

		public GameObject gameObject { get { return attachedTo; } }
		public Transform transform { get { return attachedTo.transform; } }
		public override string name { get { return attachedTo.name; } set { attachedTo.name = value; } }
		public string tag { get { return attachedTo.tag; } set { attachedTo.tag = value; } }

		public Rigidbody rigidbody { get { return attachedTo.rigidbody; } }
		public Renderer renderer { get { return attachedTo.renderer; } }
		public AudioSource audio { get { return attachedTo.audio; } }
		public GUIText guiText { get { return attachedTo.guiText; } }
		public GUITexture guiTexture { get { return attachedTo.guiTexture; } }
		public Camera camera { get { return attachedTo.camera; } }
		public Light light { get { return attachedTo.light; } }
		public NetworkView networkView { get { return attachedTo.networkView; } }
		public ParticleEmitter particleEmitter { get { return attachedTo.particleEmitter; } }
		public Animation animation { get { return attachedTo.animation; } }
		public Collider collider { get { return attachedTo.collider; } }

		public Component GetComponent(Type type) { return attachedTo.GetComponent(type); }
		public T GetComponent<T>() { return attachedTo.GetComponent<T>(); }
		public Component GetComponent(string type) { return attachedTo.GetComponent(type); }
		public T[] GetComponents<T>() { return attachedTo.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return attachedTo.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return attachedTo.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { attachedTo.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { attachedTo.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { attachedTo.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { attachedTo.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { attachedTo.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { attachedTo.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { attachedTo.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Here this is a plain field, so setting it runs no code, while in Unity the change calls
		/// OnEnable or OnDisable.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Host.Call(this, methodName, value) as IEnumerator;
			return routine == null ? null : Host.StartRoutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Host.StopRoutines(this, methodName); }
		public void StopAllCoroutines() { Host.StopRoutines(this, null); }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour behaviour;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string methodName;
		internal bool done;
		internal object waitFor;
		internal float resumeAt;
		internal int yieldedFrame;
	}
}
