/*
 * Stands in for Unity's Animation and audio components (UnityEngine): clips by name with a
 * length, played once on game time (the default clip plays by itself at start), and audio sources
 * that play for their clip's length (a disabled one not at all, as in Unity). Nothing is animated or heard.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class AnimationState
	{
		public string name;
		public float length = 1;
		public float time;
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	public sealed class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;
		string defaultClip;
		bool autoPlayed;
		public bool playAutomatically = true;

		/// <summary>For the host: a clip and its length in seconds; the first one added is the default.</summary>
		public void AddClip(string name, float length)
		{
			this[name].length = length;
			defaultClip = defaultClip ?? name;
		}

		public AnimationState this[string name]
		{
			get {
				AnimationState s;
				if (!states.TryGetValue(name, out s))
					states[name] = s = new AnimationState { name = name };
				return s;
			}
		}

		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying(string name) { return playing != null && playing.name == name; }
		public bool Play() { return defaultClip != null && Play(defaultClip); }

		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (playing != s) {
				s.time = 0;
				playing = s;
			}
			return true;
		}

		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Rewind()
		{
			foreach (AnimationState s in states.Values)
				s.time = 0;
		}

		internal void Advance(float dt)
		{
			if (!autoPlayed && playAutomatically && playing == null)
				Play();
			autoPlayed = true;
			if (playing == null || !enabled)
				return;
			playing.time += dt;
			if (playing.time >= playing.length) {
				playing.time = playing.length;
				playing = null;
			}
		}

		internal override void AfterCopy()
		{
			states = states.Values.ToDictionary(s => s.name, s => new AnimationState { name = s.name, length = s.length });
			playing = null;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		bool playing;
		float end;

		public bool isPlaying { get { return playing && enabled && (loop || Time.time < end); } }

		/// <summary>The clips that started playing above volume 0 since the host last cleared it.</summary>
		public static readonly List<string> Heard = new List<string>();

		public void Play()
		{
			if (!enabled)
				return;
			if (clip != null && volume > 0)
				Heard.Add(clip.name);
			playing = clip != null;
			end = Time.time + (clip != null ? clip.length : 0);
		}

		public void Stop() { playing = false; }
	}
}
