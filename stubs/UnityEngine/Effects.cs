// Stand-in for Unity's Animator, AudioSource and ParticleSystem: they keep the state last set and advance the animator's clock each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int shortNameHash { get; internal set; }
		public float normalizedTime { get; internal set; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		int stateHash;
		float stateTime;
		int timeFrame = -1;
		public float speed = 1f;

		// Any stable hash will do: the same name always gives the same number.
		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}
		public void Play(string stateName) => Play(StringToHash(stateName), -1, 0f);
		public void Play(string stateName, int layer) => Play(StringToHash(stateName), layer, 0f);
		public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);
		public void Play(int stateNameHash) => Play(stateNameHash, -1, 0f);
		public void Play(int stateNameHash, int layer) => Play(stateNameHash, layer, 0f);
		// A hash of 0 restarts the current state (as Unity's Play does).
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			if (stateNameHash != 0) stateHash = stateNameHash;
			stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
			timeFrame = Time.frameCount;
		}
		// The clip (taken as one second long) advances by deltaTime*speed for every frame since it was played.
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (timeFrame < Time.frameCount && live) stateTime += (Time.frameCount - timeFrame) * Time.deltaTime * speed;
			timeFrame = Time.frameCount;
			return new AnimatorStateInfo { shortNameHash = stateHash, normalizedTime = stateTime };
		}
		public bool IsInTransition(int layerIndex) => false;
		/// <summary>
		/// Parameters are only stored here and never change the state, and there are no
		/// transitions, unlike Unity, whose controller moves between states on them.
		/// </summary>
		public void SetTrigger(string name) => parameters[name] = true;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
	}


	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, spatialBlend;
		public bool mute, loop, playOnAwake = true;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop; Unity's turns false when a clip that does not loop
		/// ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void PlayDelayed(float delay) => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => Play(true);
		public void Play(bool withChildren) { isPlaying = true; if (withChildren) Each(p => p.Play(false)); }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { isPlaying = false; if (withChildren) Each(p => p.Stop(false)); }
		public void Clear() => Clear(true);
		/// <summary>
		/// Does nothing in this stub; Unity's Clear removes the system's live particles.
		/// </summary>
		public void Clear(bool withChildren) { }
		public bool IsAlive() => IsAlive(true);
		public bool IsAlive(bool withChildren) => isPlaying || withChildren && System.Array.Exists(GetComponentsInChildren<ParticleSystem>(true), p => p.isPlaying);
		void Each(System.Action<ParticleSystem> act)
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) act(p);
		}
	}
}
