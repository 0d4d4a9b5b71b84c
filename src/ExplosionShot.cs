/*
 * Shot that detonates when its update sees the fire input. It spawns an optional effect, registers
 * an explosion with the shared manager at its own position, destroys its object, plays an optional
 * sound and marks itself used. OnStart leaves it disabled through Shot and fetches the player's
 * input.
 */
using UnityEngine;

public class ExplosionShot : Shot
{
    public float force = 10.0f;
    public float radius = 1.0f;
    public float upwardsModifier = 0.0f;
    public ForceMode forceMode;

    public GameObject effect = null;
    public Vector3 effectOffset;

    public AudioClip explosionSound;

    public string inputButtonName = "Fire1";

    private CharacterControl control;
    private PlayerInput input;
    public override void OnStart()
    {
        base.OnStart();
        control = FindObjectOfType(typeof(CharacterControl)) as CharacterControl;
        input = control.GetInput();
    }

    void OnUpdate()
    {
        if (input.FireDown())
        {
            if (effect != null)
            {
                ParticleManager.Inst.Instantiate(effect, transform, effectOffset);
            }

            ExplosionManager.Inst.AddExplosion(force, transform.position, radius, upwardsModifier, forceMode);

            // Unity defers Destroy to the end of the frame, so the sound and the used flag below
            // are still handled.
            Destroy(gameObject);
            enabled = false;

            if (explosionSound != null)
                AudioManager.Inst.PlayClip(explosionSound, false);

            used = true;
        }
    }

}
