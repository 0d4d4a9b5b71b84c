/*
 * Shot that, on the fire input, spawns an optional effect and sends its rigidbody straight at the
 * player's current target at speed units per second. It then disables itself and marks itself
 * used.
 */
using UnityEngine;

public class MissileShot : Shot
{
    public float speed = 20.0f;

    public GameObject effect = null;
    public Vector3 effectOffset;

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

            Vector3 target = control.GetTarget();
            // Normalizing first makes the launch speed the same at any distance from the target.
            Vector3 velocity = (target - transform.position).normalized * speed;
            rigidbody.velocity = velocity;
            enabled = false;
            used = true;
        }
    }
}
