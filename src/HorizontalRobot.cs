/*
 * Moves a robot back and forth with a HOTween tween. It runs from the start position to that
 * position plus robotMovementOffset, turned into world space by the transform's rotation and
 * scale.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class HorizontalRobot : Robot
{
    public Vector3 robotMovementOffset;
    public float duration = 2;
    public EaseType easeType;
    private Tweener tweener;
    
    public override void OnStart()
    {
        base.OnStart();

        TweenParms parms = new TweenParms();
        
        // Loops(-1) with Yoyo repeats forever, reversing at each end, and AutoKill(false) keeps
        // the tween alive.
        parms.Prop("position", transform.position + transform.localToWorldMatrix.MultiplyVector(robotMovementOffset)).Ease(easeType).AutoKill(false)
        .Loops(-1, LoopType.Yoyo);
        tweener = HOTween.To(transform, duration, // use HOTween.From if you need to play this reversr
        parms);
    }

    // Update is called once per frame
    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    private void OnDestroy()
    {
        if (tweener != null)
        {
            // The tween never completes on its own, so it is stopped here once the robot is
            // destroyed.
            tweener.Kill();
        }
    }
}
