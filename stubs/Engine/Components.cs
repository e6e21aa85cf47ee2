// Stand-in for the game engine's built-in components and assets: audio, legacy animation, the
// Animator (parameters, plus clip end events tied to bool parameters), CharacterController (moves
// without colliders, never below the floor y = 0), cameras, colliders, particles, and the script
// attributes. Nothing is drawn or heard; an audio source keeps its clip and whether it plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name) { objectName = name; }
	}

	public class Texture2D : Object { }

	public class Material : Object
	{
		public Material(string name) { objectName = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;

		public void Play() { isPlaying = clip != null; }

		public void Stop() { isPlaying = false; }

		public void PlayOneShot(AudioClip oneShot) { }
	}

	public class AnimationState { }

	public class Animation : Behaviour
	{
		public bool Play() { return true; }
	}

	public struct AnimatorStateInfo { }

	public class Animator : MonoBehaviour
	{
		/// <summary>A clip that starts when a bool parameter turns true and sends a message when it ends.</summary>
		public class ClipEvent
		{
			public string parameter;
			public float length;
			public string message;
		}

		[SerializeField] private List<ClipEvent> clipEvents = new List<ClipEvent>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		private readonly Dictionary<string, float> playingUntil = new Dictionary<string, float>();
		private readonly List<(float time, string message)> due = new List<(float, string)>();

		public int layerCount = 1;
		public float speed = 1f;

		/// <summary>What the animator asset would hold; the host sets it on each fighter.</summary>
		public void AddClipEvent(string parameter, float length, string message)
		{
			clipEvents.Add(new ClipEvent { parameter = parameter, length = length, message = message });
		}

		public void SetLayerWeight(int layer, float weight) { }

		public void SetFloat(string name, float value) { floats[name] = value; }

		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

		public void SetBool(string name, bool value)
		{
			bool was = GetBool(name);
			bools[name] = value;
			if (!value || was) return;
			foreach (ClipEvent e in clipEvents)
			{
				if (e.parameter != name) continue;
				if (playingUntil.TryGetValue(name, out float until) && until > Time.time) continue;
				playingUntil[name] = Time.time + e.length;
				due.Add((Time.time + e.length, e.message));
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }

		private void Update()
		{
			foreach (var entry in due.ToArray())
				if (entry.time <= Time.time)
				{
					due.Remove(entry);
					gameObject.SendMessage(entry.message);
				}
		}
	}

	public class CharacterController : Component
	{
		public Vector3 velocity;

		public void Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			if (p.y < 0) p.y = 0;
			velocity = Time.deltaTime > 0 ? (p - transform.position) / Time.deltaTime : Vector3.zero;
			transform.position = p;
		}
	}

	public class ParticleSystem : Component
	{
		public void Emit(int count) { }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.LiveObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : PropertyAttribute
	{
		public RangeAttribute(float min, float max) { }
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
}
