/*
 * Target that stops being a physics object once hit hard enough, moving faster than maxSpeed, or
 * colliding near the floor, and then flies toward mTarget, spinning and shrinking. It marks itself
 * ready to be caught within 0.4 units. Catch plays a random destroy sound and consumes it.
 */
using UnityEngine;

[RequireComponent(typeof(StaticBehaviour))]
public class TargetBehaviorBone : TargetBehavior
{
	public float mSpeed = 0.2f;
	public float mRotationSpeed = 100.0f;
	public Transform mTarget = null;
	public float maxSpeed = 20f;
    float sqrMaxSpeed;

	bool isGoingToDog = false;
	Quaternion mQ;
	bool mReadyToBeCatched = false;
    Vector3 mTargetScale;

    public AudioClip[] destroySounds;

	public override void OnStart()
	{
		base.OnStart();

		isGoingToDog = false;
		mReadyToBeCatched = false;
		// This turns on the base class's floor-height rule for every bone, whatever the inspector
		// says.
		mReceiveFloorCollision = true;
        mTargetScale = new Vector3(0.2f, 0.2f, 0.2f);
        if (destroySounds == null || destroySounds.Length == 0)
        {
            Debug.LogError("Destroy Sounds Array not set: " + this);
        }
        
        sqrMaxSpeed = maxSpeed * maxSpeed;
	}

    public bool IsGoingToSneaker
	{
		get { return isGoingToDog; }
	}

	public bool IsReadyToBeCatched
	{
		get { return mReadyToBeCatched; }
	}

	void OnUpdate()
	{
		if (isGoingToDog)
		{
			Vector3 targetPos = mTarget.position;

			// The flight aims at height 1.3, whatever mTarget's own height is.
			targetPos.y = 1.3f;

			// Lerping by a fraction of the remaining distance each frame slows the approach near
			// the end, so readiness uses a 0.4 unit threshold rather than exact arrival.
			myTransform.position = Vector3.Lerp(myTransform.position, targetPos, Time.deltaTime*mSpeed);
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, myTransform.rotation*mQ, Time.deltaTime*mRotationSpeed);

			float dist = (targetPos-myTransform.position).magnitude;

            // Reducir tamaño de la pelota
            myTransform.localScale = Vector3.Lerp(myTransform.localScale, mTargetScale, Time.deltaTime * mSpeed);

            
	
			// Once set, readiness stays true even if the bone drifts away again.
			mReadyToBeCatched = mReadyToBeCatched || dist <= 0.4f;
		}
	}

    void OnFixedUpdate()
    {
        // Comparing squared speeds avoids a square root; with maxSpeed 20, the trigger is a
        // squared speed of 400.
        if (myRigidbody.velocity.sqrMagnitude >= sqrMaxSpeed)
            GoToDog();
    }

	public void Catch()
	{
		if(isGoingToDog)
		{
            if(destroySounds != null && destroySounds.Length > 0)
            {
                int random = UnityEngine.Random.Range(0, destroySounds.Length);
                AudioManager.Inst.PlayClip(destroySounds[random], false);
            }
            
            Consume();
        }
	}

	public override void OnRegisteredCollision(Collision collision)
	{
		GoToDog();
	}

	void GoToDog()
	{
        if (!isGoingToDog)
        {
            // Unparenting the bone and making it kinematic with collisions off lets OnUpdate move
            // it freely. The guard also stops mQ from being rolled again.
            myTransform.parent = null;
            myRigidbody.isKinematic = true;
            myRigidbody.detectCollisions = false;
            myRigidbody.useGravity = false;
            gameObject.collider.enabled = false;
            isGoingToDog = true;
            mQ = UnityEngine.Random.rotation;
            // Dividing x, y and z by 8 and setting w to 1 turns a random rotation into a small
            // step about the same axis, which OnUpdate applies as a spin.
            mQ.x /= 8;
            mQ.y /= 8;
            mQ.z /= 8;
            mQ.w = 1;
        }
	}
}
