// Stand-in for Unity's engine: data-holding components (renderers, materials, lights, animation, audio, particles). Not Unity; a plain replacement so the game's scripts run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { name = "Material"; }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
		}
		public void SetColor(string property, Color c) { if (property == "_Color") color = c; else colors[property] = c; }
		public Color GetColor(string property)
		{
			Color c;
			return property == "_Color" ? color : colors.TryGetValue(property, out c) ? c : Color.black;
		}
	}

	// material/materials hand out this renderer's own copies of the shared ones, as Unity does
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material() };
		bool own;

		public Material sharedMaterial { get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; } set { sharedMaterials = new Material[] { value }; own = false; } }
		public Material[] materials
		{
			get
			{
				if (!own) { for (int i = 0; i < sharedMaterials.Length; i++) sharedMaterials[i] = new Material(sharedMaterials[i]); own = true; }
				return sharedMaterials;
			}
			set { sharedMaterials = value; own = true; }
		}
		public Material material { get { return materials.Length > 0 ? materials[0] : null; } set { materials = new Material[] { value }; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f, range = 10f;
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f, time;
		public bool enabled;
	}
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				// Any name gets a fresh state here, while Unity's indexer returns null for a clip
				// the Animation does not hold.
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { return this[name].enabled; }
		public bool Play(string name)
		{
			foreach (AnimationState s in states.Values) s.enabled = false;
			AnimationState st = this[name];
			st.enabled = true;
			st.time = 0f;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		/// <summary>
		/// This stub switches at once and ignores fadeLength, while Unity blends over that time.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop(string name) { this[name].enabled = false; this[name].time = 0f; }
		public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0f; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		[NonSerialized] public bool isPlaying;
		// every clip this source played, in order
		[NonSerialized] public List<AudioClip> played = new List<AudioClip>();

		public void Play() { isPlaying = true; if (clip != null) played.Add(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		/// <summary>
		/// volumeScale is ignored and isPlaying is left as it was; the clip is only added to
		/// played.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { played.Add(c); }
	}
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true, emit = true;
	}
	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation = new Color[5];
		public bool autodestruct;
	}
}
