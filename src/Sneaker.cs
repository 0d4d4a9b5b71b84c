/*
 * Companion character that follows a point offset to the left of and ahead of the player while
 * staying on a circle around mPivot. Its movement runs on a delegate state machine (idle, follow,
 * jump) that is stepped each update. Its position is held as an angle and a radius about the
 * pivot, set by SetStartPos; until that runs, mRadius is 0 and following places it on the pivot.
 * When a bone heading toward it comes within mDistanceToJump, it jumps, and halfway through the
 * jump clip it catches the ready bones. OnStart points every bone's target at mMouth.
 */
using UnityEngine;

[RequireComponent(typeof(StaticBehaviour))]
public class Sneaker : BehaviourBase 
{
	public float mWalkAngularSpeed = 8.0f;
	public float mRunAngularSpeed = 30.0f;
	public float mStartWalkFollowDistance = 1.0f;
	public float mStartRunFollowDistance = 3.0f;
	public float mRotationSpeed = 8.0f;
	public float mMaxAngleDistance = 60;
	public float mDistanceToJump = 1;
	public float mLeftPlayerOffset = 2.5f;
	public float mForwardPlayerOffset = 3.5f;
	public Transform mPivot = null;
	public Transform mMouth = null;

	/// <summary>
	/// Fixed height that is forced onto mPos every update and onto every destination point.
	/// </summary>
	float mY = -0.4f;

	GameObject mPlayer = null;
	Animation mAnim = null;

	float mAngle = 0;
	float mRadius = 0;
	Vector3 mPos;

	/// <summary>
	/// Squared thresholds let the distance checks compare against sqrMagnitude without taking a
	/// square root.
	/// </summary>
	float mStartFollowDistanceSqr;
	float mStartRunFollowDistanceSqr;
	bool mRunning = false;

	float mSpeed = 0;
	float mWalkAngularSpeedRad;
	float mRunAngularSpeedRad;

	bool mCatched = false;

	StateDelegate executeState;

	//---

	void OnStart() 
	{
		mPlayer = GameObject.FindGameObjectWithTag("Player");
		mAnim = GetComponentInChildren<Animation>();
		mAnim.Play("idle");

		mStartFollowDistanceSqr = mStartWalkFollowDistance * mStartWalkFollowDistance;
		// The run distance is raised to at least the walk distance, so running can never begin
		// before following does.
		mStartRunFollowDistance = Mathf.Max(mStartRunFollowDistance, mStartWalkFollowDistance);
		mStartRunFollowDistanceSqr = mStartRunFollowDistance * mStartRunFollowDistance;

		executeState = BeginIdle;
		mSpeed = 0;

		mWalkAngularSpeedRad = mWalkAngularSpeed * Mathf.Deg2Rad;
		mRunAngularSpeedRad = mRunAngularSpeed * Mathf.Deg2Rad;

		mCatched = false;

        foreach (TargetBehaviorBone bone in FindObjectsOfType(typeof(TargetBehaviorBone)) as TargetBehaviorBone[])
        {
            bone.mTarget = mMouth;
            bone.mTarget.position = bone.mTarget.localToWorldMatrix.MultiplyPoint3x4(Vector3.zero);
        }
	}

	public void SetStartPos()
	{
		mPos = GetDestPos();

		Vector3 dir = mPos - mPivot.position;
		// Atan2(z, x) gives the ground-plane angle from +x toward +z, which matches the Cos/Sin
		// placement used in FollowPlayer.
		mAngle = Mathf.Atan2(dir.z, dir.x);
		mRadius = dir.magnitude;
	}

	Vector3 GetDestPos()
	{
        // Right is negated, so a positive mLeftPlayerOffset moves the point to the player's left.
        // With the defaults, the point lies 2.5 units left and 3.5 units ahead.
        Vector3 finalpos = mPlayer.transform.position + mPlayer.transform.right * -mLeftPlayerOffset + mPlayer.transform.forward * mForwardPlayerOffset;

		finalpos.y = mY;

		return finalpos;
	}

	void OnUpdate()
	{
		// The state runs first, so a jump chosen by the bone check below replaces whatever state
		// it set.
		executeState();

		mPos.y = mY;

		transform.position = mPos;

		// Bone checks are skipped during a jump, so a nearby bone cannot restart the jump on every
		// frame.
		if (!IsJumping)
		{

            foreach (TargetBehaviorBone bone in FindObjectsOfType(typeof(TargetBehaviorBone)) as TargetBehaviorBone[])
            {
                if (bone.IsGoingToSneaker)
                {
                    Vector3 bonePos = bone.gameObject.transform.position;
                    Vector3 walkerPos = transform.position;
                    // Heights are zeroed so that only the distance along the ground counts.
                    bonePos.y = 0.0f;
                    walkerPos.y = 0.0f;

                    if ((bonePos - walkerPos).magnitude <= mDistanceToJump)
                    {
                        executeState = BeginJump;
                        break;
                    }
                }
            }

		}

	}

    public bool IsJumping
    {
        get { return executeState == BeginJump || executeState == Jump; }
    }

	//---

	void BeginIdle()
	{
		executeState = Idle;
		mSpeed = 0;
	}

	void Idle()
	{
        Vector3 finalpos = GetDestPos();
        // Idle turns toward the pivot, not toward the player. For unit vectors, a squared
        // difference of 0.1 or less means roughly 18 degrees or less apart; within that it shows
        // idle, otherwise it shows walk while turning.
        Vector3 newdir = (mPivot.transform.position - mPos).normalized;
		transform.forward = Vector3.Slerp(transform.forward, newdir, Time.deltaTime * mRotationSpeed);

        if ((newdir - transform.forward).sqrMagnitude <= 0.1f)
            mAnim.CrossFade("idle", 0.4f);
        else
		    mAnim.CrossFade("walk", 0.2f);

        // Following starts only when the destination is at least mStartWalkFollowDistance away and
        // a short sphere cast toward it, raised 0.2 above the feet, hits nothing within 0.5 units.
        if ((finalpos - mPos).sqrMagnitude >= mStartFollowDistanceSqr)
        {
            RaycastHit hit;
            Vector3 pos = transform.position;
            pos.y += 0.2f;
            if (!Physics.SphereCast(pos, 0.3f, finalpos - transform.position, out hit, 0.5f))
            {
                executeState = BeginFollowPlayer;
            }
        }
	}

	//---

	void BeginFollowPlayer()
	{
		mRunning = false;
		mAnim.CrossFade("walk", 0.4f);
		executeState = FollowPlayer;
	}

	void FollowPlayer()
	{
		Vector3 destPos = GetDestPos();
		Vector3 dir = destPos - mPos;
		float sqrMagDir = dir.sqrMagnitude;
		
		// Running is re-checked every frame, so it drops back to walking once inside
		// mStartRunFollowDistance.
		if (sqrMagDir >= mStartRunFollowDistanceSqr)
		{
			mRunning = true;
		}
		else
		{
			mRunning = false;
		}
	
		RaycastHit hit;
		Vector3 pos = transform.position;
		pos.y += 0.2f;
		// Anything within 0.5 units straight ahead stops the follow and returns it to idle.
		if (Physics.SphereCast(pos, 0.2f, transform.forward, out hit, 0.5f)) 
		{
			executeState = BeginIdle;
			return;
		}

		mAnim.CrossFade(mRunning?"run":"walk", 0.4f);

		Vector3 pivotPos = destPos - mPivot.position;
		// The destination is turned into an angle about the pivot. The sneaker keeps its own
		// radius, so it reaches the destination's bearing rather than its exact point.
		float angle = GetAngle(pivotPos);

		angle = ClampRad(angle);
		mAngle = ClampRad(mAngle);
		// DeltaAngle gives the shortest signed turn, so its sign picks the shorter way around the
		// circle.
		float angleDif = GetAngleDiff(mAngle, angle);
		float angleDir = Mathf.Sign(angleDif);

		float maxSpeed = mRunning?mRunAngularSpeedRad:mWalkAngularSpeedRad;
		// Each frame, speed closes Time.deltaTime*8 of the gap to the walk or run angular speed.
		mSpeed = Mathf.Lerp(mSpeed, maxSpeed, Time.deltaTime * 8);
		float move = angleDir * mSpeed * Time.deltaTime;

        // If this frame's step would reach or pass the target angle, it snaps to that angle and
        // goes idle. For example, 0.01 rad remaining with a 0.02 step snaps.
        if (Mathf.Abs(angle - mAngle) <= Mathf.Abs(move))
		{
			executeState = BeginIdle;
			mAngle = angle;
		}
		else
		{
			mAngle += move;
		}
		
		mPos.x = mPivot.position.x + Mathf.Cos(mAngle) * mRadius;
		mPos.z = mPivot.position.z + Mathf.Sin(mAngle) * mRadius;
		
		transform.forward = Vector3.Slerp(transform.forward, dir.normalized, Time.deltaTime * mRotationSpeed);
	}

	//---

	public float ClampRad(float aRad)
	{
		// C# % keeps the sign of the dividend, so one correction brings the result into -PI..PI.
		// For example, 4 rad becomes 4 - 2PI, about -2.28.
		aRad %= Mathf.PI*2.0f;
		if (aRad < -Mathf.PI)
		{
			aRad += Mathf.PI*2.0f;
		}
		else if (aRad > Mathf.PI)
		{
			aRad -= Mathf.PI*2.0f;
		}

		return aRad;
	}

	//---

	float GetAngle(Vector3 pos)
	{
		return Mathf.Atan2(pos.z, pos.x);
	}

	float GetAngleDiff(float currentRads, float targetRads)
	{
		// Mathf.DeltaAngle works in degrees, so the angles are converted to degrees and the result
		// is converted back.
		return Mathf.DeltaAngle(currentRads*Mathf.Rad2Deg, targetRads*Mathf.Rad2Deg)*Mathf.Deg2Rad;
	}

	//---

	delegate void StateDelegate();

	void BeginJump()
	{
		mAnim.CrossFade("jump", 0.2f);
		executeState = Jump;
		mCatched = false;
	}

	void Jump()
	{
		// The jump ends, returning to idle, once no clip is playing at all.
		if (!mAnim.isPlaying)
		{
			executeState = BeginIdle;
		}
		else if (!mCatched && mAnim.IsPlaying("jump"))
		{
			AnimationState anim = mAnim["jump"];
			// Bones are caught once per jump, when the jump clip passes its halfway point;
			// mCatched stops the catch from repeating.
			if (anim.time / anim.length >= 0.5f)
			{
				mCatched = true;
				CatchBones();
			}
		}
	}

    void CatchBones()
    {
        foreach (TargetBehaviorBone bone in FindObjectsOfType(typeof(TargetBehaviorBone)) as TargetBehaviorBone[])
        {
            // Only bones that are both flying toward the sneaker and already close to their target
            // get consumed.
            if (bone.IsGoingToSneaker && bone.IsReadyToBeCatched)
            {
                bone.Catch();
            }
        }
	}
}
