/*
 * Takes a pooled effect from CFX_SpawnSystem and places it at the parent's position and rotation.
 * It then shifts the effect by an offset in its own local axes, and does nothing if the pool
 * returns null.
 */
using UnityEngine;

public class ParticleManager
{
    public ParticleManager()
    {
    }

    private static ParticleManager mInst = new ParticleManager();
    public static ParticleManager Inst
    {
        get
        {
            return mInst;
        }
    }

    public void Instantiate(GameObject effect, Transform parent, Vector3 offset)
    {
		GameObject go = CFX_SpawnSystem.GetNextObject(effect, true);
		if (go != null) {
			go.transform.position = parent.position;
	        go.transform.rotation = parent.rotation;
	
	        go.transform.position += go.transform.localToWorldMatrix.MultiplyVector(offset);
		}
    }
}
