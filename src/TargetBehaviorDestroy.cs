/*
 * Target that, once a collision registers, waits in its update until ReadyToDie reports the body
 * slow or sleeping, and then consumes itself.
 */
using UnityEngine;

[RequireComponent(typeof(StaticBehaviour))]
public class TargetBehaviorDestroy : TargetBehavior
{
    bool mMustDestroy = false;

    public override void OnStart()
    {
        base.OnStart();
        mMustDestroy = false;
    }

    public virtual void OnUpdate()
    {
        if (mMustDestroy && ReadyToDie)
        {
            Consume();
        }
    }

    public override void OnRegisteredCollision(Collision collision)
    {
        mMustDestroy = true;
    }
}
