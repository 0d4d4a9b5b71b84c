/*
 * Base for robot targets, built on TargetBehaviorDestroy. When clip is set, it plays at random
 * intervals between minWaitTime and maxWaitTime. On a registered collision, it detaches every
 * TargetBehaviorBone child and makes its rigidbody non-kinematic so physics moves it.
 */
using UnityEngine;
using Holoville.HOTween;

public class Robot : TargetBehaviorDestroy
{
    private TargetBehaviorBone[] boneChildren;
    public AudioClip clip;
    public float minWaitTime = 5;
    public float maxWaitTime = 10;
    private float mWait;
    
    public override void OnStart()
    {
		base.OnStart();
        boneChildren = GetComponentsInChildren<TargetBehaviorBone>();
        if (clip != null)
        {
            mWait = Random.Range(minWaitTime, maxWaitTime);
        }
    }
    
    public override void OnUpdate()
    {
        base.OnUpdate();
        if (clip != null)
        {
            mWait -= Time.deltaTime;
            if (mWait <= 0)
            {
                AudioManager.Inst.PlayClip(clip, false);
                mWait = Random.Range(minWaitTime, maxWaitTime);
            }
        } 
    }
    
    public override void OnRegisteredCollision(Collision collision)
    {
        base.OnRegisteredCollision(collision);
        
        if (boneChildren != null)
        {
            for (int i = 0; i < boneChildren.Length; i++)
            {
                TargetBehaviorBone bone = boneChildren[i];
                // Entries cached in OnStart compare equal to null once their object has been
                // destroyed, so they are skipped.
                if (bone != null)
                {
                    bone.transform.parent = null;
                    bone.rigidbody.isKinematic = false;
                }
            }
        }
    }
}
