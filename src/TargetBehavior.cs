/*
 * Base for targets that add up collision strength, scaled by mCollisionFactor. Once the total
 * reaches mEnergy, it hands the collision to OnRegisteredCollision. The same happens on any
 * collision when mReceiveFloorCollision is set and the object is at or below height 1.2. mTags
 * blocks the listed tags when mIgnoreTags is true and allows only them otherwise. ReadyToDie and
 * IsStable report whether the body has slowed or gone to sleep.
 */
using UnityEngine;

[RequireComponent(typeof(StaticBehaviour))]
public abstract class TargetBehavior : ConsumableItem
{
	public float mEnergy = 15.0f;
	public string[] mTags = new string[] { };
	public bool mIgnoreTags = true;
	public float mCollisionFactor = 1.0f;

	public bool mReceiveFloorCollision;
	float mCollisionsMagnitudes;

    public AudioClip collisionAudio;
    public float minImpactAudio;

    public virtual void OnStart()
    {
		mCollisionsMagnitudes = 0;
        myTransform = transform;
        myRigidbody = rigidbody;
    }

	void OnCollisionEnter(Collision collision)
	{
        float collisionMag = collision.relativeVelocity.magnitude * mCollisionFactor;
        if(collisionAudio != null && collisionMag >= minImpactAudio)
        {
            AudioManager.Inst.PlayClip(collisionAudio, false);
        }
		mCollisionsMagnitudes += collisionMag;

		// The total is only reset in OnStart, so once it is reached, every later collision
		// qualifies.
		if (mCollisionsMagnitudes >= mEnergy || (mReceiveFloorCollision && myTransform.position.y <= 1.2f))
		{
			if (mIgnoreTags)
			{
				for(int i = 0; i < mTags.Length; ++i)
				{
					string tag = mTags[i];
					if (collision.gameObject.CompareTag(tag))
					{
                        return;
					}
				}

                OnRegisteredCollision(collision);
			}
			else
			{
				// In allow mode, each matching entry triggers its own call, so a tag listed twice
				// triggers two calls.
				for (int i = 0; i < mTags.Length; ++i)
				{
					string tag = mTags[i];
					if (collision.gameObject.CompareTag(tag))
					{
                        OnRegisteredCollision(collision);
					}
				}
			}
		}
	}

	public abstract void OnRegisteredCollision(Collision collision);

	protected Transform myTransform;
	protected Rigidbody myRigidbody;

	public bool ReadyToDie
	{
		get 
		{ 
			if (myRigidbody != null)
			{
				return myRigidbody.IsSleeping() || myRigidbody.velocity.magnitude <= 0.5;
			}

			return true;
		}
	}

	public bool IsStable
	{
		get
		{
			if (myRigidbody != null)
			{
				return myRigidbody.IsSleeping() || myRigidbody.velocity.magnitude <= 0.1;
			}
			
			return true;
		}
	}

}
