// Stand-in for the Unity engine: audio and animation; they keep their values and play nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public int timeSamples { get; set; }
		/// <summary>
		/// isPlaying stays true until Stop here, since nothing plays; in Unity it turns false once
		/// the clip has played out.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }
	public enum AnimationCullingType { AlwaysAnimate = 0 }

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public sealed class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
		public float length { get { return clip.length; } }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public WrapMode wrapMode { get; set; }
		public static implicit operator bool(AnimationState s) { return s != null; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_states = new List<AnimationState>();
		string m_playing;
		float m_start;
		public bool playAutomatically { get; set; } = true;
		public AnimationCullingType cullingType { get; set; }
		public AnimationState this[string name] { get { return m_states.Find(s => s.name == name); } }
		public void AddClip(AnimationClip clip, string newName) { RemoveClip(newName); m_states.Add(new AnimationState { clip = clip, name = newName }); }
		public void RemoveClip(AnimationClip clip) { m_states.RemoveAll(s => s.clip == clip); }
		public void RemoveClip(string clipName) { m_states.RemoveAll(s => s.name == clipName); }
		public bool Play() { return m_states.Count > 0 && Play(m_states[0].name); }
		public bool Play(string animation) { if (this[animation] == null) return false; m_playing = animation; m_start = Time.time; this[animation].time = 0f; return true; }
		/// <summary>
		/// No blending here: both CrossFade overloads start the clip at once and ignore fadeLength,
		/// where Unity fades over it (0.3 seconds by default).
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		// a clip that does not loop plays until its length has passed (up to the frame it ends in)
		public bool isPlaying { get { return m_playing != null && (this[m_playing].wrapMode == WrapMode.Loop || Time.time - m_start <= this[m_playing].length); } }
		public bool IsPlaying(string name) { return m_playing == name && isPlaying; }
		public void Stop() { m_playing = null; }
		public void Stop(string name) { if (m_playing == name) m_playing = null; }
		public void Rewind() { foreach (AnimationState s in m_states) s.time = 0f; }
		public void Rewind(string name) { if (this[name] != null) this[name].time = 0f; }
		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }
	}
}
