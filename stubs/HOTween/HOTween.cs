/*
 * A small replacement for the HOTween tween library (Holoville.HOTween), written from its callers
 * in src/: HOTween.To drives a named public property or field (float, Vector2, Vector3) of a
 * target from its value to the given one on game time, updated every frame by its own kept
 * object; eases, yoyo and restart loops (-1 forever), auto-kill, on-complete, kill.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween
{
	/// <summary>
	/// Only four eases exist here; HOTween's EaseType has many more, such as the quad, cubic,
	/// elastic and bounce families.
	/// </summary>
	public enum EaseType { Linear, EaseInSine, EaseOutSine, EaseInOutSine }
	public enum LoopType { Restart, Yoyo }

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.EaseOutSine;
		internal bool autoKill = true;
		internal int loops = 1;
		internal LoopType loopType;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string p_propName, object p_endVal) { props.Add(new KeyValuePair<string, object>(p_propName, p_endVal)); return this; }
		public TweenParms Ease(EaseType p_easeType) { ease = p_easeType; return this; }
		public TweenParms AutoKill(bool p_active) { autoKill = p_active; return this; }
		public TweenParms Loops(int p_loops, LoopType p_loopType = LoopType.Restart) { loops = p_loops; loopType = p_loopType; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { onComplete = p_function; return this; }
	}

	public class Tweener
	{
		readonly object target;
		readonly float duration;
		readonly TweenParms parms;
		readonly List<Action<float>> setters = new List<Action<float>>();
		float elapsed;
		bool complete;

		public bool destroyed { get; private set; }

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
			foreach (var prop in parms.props)
				setters.Add(Setter(prop.Key, prop.Value));
		}

		Action<float> Setter(string name, object to)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
			PropertyInfo p = target.GetType().GetProperty(name, flags);
			FieldInfo f = p == null ? target.GetType().GetField(name, flags) : null;
			if (p == null && f == null)
				throw new ArgumentException("HOTween: " + target.GetType().Name + " has no property or field " + name);
			object from = null;
			return t => {
				// The start value is read when the tween starts (its first update), as HOTween does.
				if (from == null) from = p != null ? p.GetValue(target) : f.GetValue(target);
				object v = Lerp(from, to, t);
				if (p != null) p.SetValue(target, v); else f.SetValue(target, v);
			};
		}

		/// <summary>
		/// Only float, Vector2 and Vector3 are interpolated here; any other start value is cast to
		/// Vector3 and throws, while HOTween also tweens types such as Color and Quaternion.
		/// </summary>
		static object Lerp(object a, object b, float t)
		{
			if (a is float) return (float)a + ((float)b - (float)a) * t;
			if (a is Vector2) return (Vector2)a + ((Vector2)b - (Vector2)a) * t;
			return (Vector3)a + ((Vector3)b - (Vector3)a) * t;
		}

		static float Ease(EaseType ease, float t)
		{
			switch (ease) {
			case EaseType.EaseInSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
			case EaseType.EaseOutSine: return Mathf.Sin(t * Mathf.PI / 2);
			case EaseType.EaseInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
			default: return t;
			}
		}

		internal void Update(float dt)
		{
			var unityTarget = target as UnityEngine.Object;
			if (!ReferenceEquals(unityTarget, null) && unityTarget == null) {
				Kill();
				return;
			}
			if (complete)
				return;
			elapsed += dt;
			int cycle = duration > 0 ? (int)(elapsed / duration) : int.MaxValue;
			bool ended = parms.loops >= 0 && cycle >= Math.Max(1, parms.loops);
			float t = ended ? 1 : elapsed / duration - cycle;
			if (ended) cycle = Math.Max(1, parms.loops) - 1;
			if (parms.loopType == LoopType.Yoyo && cycle % 2 == 1)
				t = 1 - t;
			float eased = Ease(parms.ease, t);
			foreach (Action<float> set in setters)
				set(eased);
			if (ended) {
				complete = true;
				if (parms.onComplete != null)
					parms.onComplete();
				if (parms.autoKill)
					Kill();
			}
		}

		public void Kill() { destroyed = true; }
	}

	public static class HOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();
		static Runner runner;

		class Runner : MonoBehaviour
		{
			void Update()
			{
				foreach (Tweener t in tweens.ToArray())
					t.Update(Time.deltaTime);
				tweens.RemoveAll(t => t.destroyed);
			}
		}

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			if (runner == null) {
				tweens.Clear();
				var go = new GameObject("HOTween");
				runner = go.AddComponent<Runner>();
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
			var tweener = new Tweener(p_target, p_duration, p_parms);
			tweens.Add(tweener);
			return tweener;
		}

		public static void Kill()
		{
			foreach (Tweener t in tweens)
				t.Kill();
		}
	}
}
