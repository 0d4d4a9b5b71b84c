/*
 * Gives subclasses optional hook methods, which are found by name through reflection at Start and
 * then driven from Unity's update callbacks according to Game.Inst.Paused. Hooks must take no
 * parameters and may be public or non-public.
 */
using System;
using System.Reflection;
using UnityEngine;

public abstract class BehaviourBase : MonoBehaviour
{
	private MethodInfo mOnUpdate;
	private MethodInfo mOnPauseUpdate;
	private MethodInfo mOnFixedUpdate;
	private MethodInfo mOnLateUpdate;
	
	public void Start ()
	{
		var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		Type t = GetType ();
		mOnUpdate = t.GetMethod ("OnUpdate", flags, null, new Type[] {}, null);
		mOnPauseUpdate = t.GetMethod ("OnPauseUpdate", flags, null, new Type[] {}, null);
		mOnFixedUpdate = t.GetMethod ("OnFixedUpdate", flags, null, new Type[] {}, null);
		mOnLateUpdate = t.GetMethod ("OnLateUpdate", flags, null, new Type[] {}, null);
		
		MethodInfo onStart = t.GetMethod ("OnStart", flags, null, new Type[] {}, null);
		if (onStart != null)
			onStart.Invoke (this, new object[] {});
	}
	
	public void Update ()
	{
		// When paused, OnPauseUpdate runs if the subclass has one; otherwise OnUpdate still runs
		// even while paused.
		if (Game.Inst.Paused && mOnPauseUpdate != null) {
			mOnPauseUpdate.Invoke (this, new object[] {});
		} else if (mOnUpdate != null) {
			mOnUpdate.Invoke (this, new object[] {});
		}
	}
	
	public void FixedUpdate ()
	{
		// The fixed and late hooks are skipped entirely while paused.
		if (mOnFixedUpdate != null && !Game.Inst.Paused) {
			mOnFixedUpdate.Invoke (this, new object[] {});
		}
	}
	
	public void LateUpdate ()
	{
		if (mOnLateUpdate != null && !Game.Inst.Paused) {
			mOnLateUpdate.Invoke (this, new object[] {});
		}
	}
}
