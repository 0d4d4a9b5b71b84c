/*
 * Shot that splits into three on the fire input, but only when not yet used and when its rigidbody
 * is not kinematic. It clones itself twice, puts the clones on the Ball layer, and destroys them
 * after five seconds.
 */
using UnityEngine;

public class MultiBall : Shot
{
    public GameObject effect = null;
    public Vector3 effectOffset;

    public float angle = 15;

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
        if (!used && !gameObject.rigidbody.isKinematic && input.FireDown())
        {
            if (effect != null)
            {
                ParticleManager.Inst.Instantiate(effect, transform, effectOffset);
            }

            used = true;

            GameObject ball2 = Instantiate(gameObject) as GameObject;
            // The clones carry this same component, so marking them used stops them from splitting
            // again.
            ball2.GetComponent<MultiBall>().used = true;
            ball2.layer = LayerMask.NameToLayer("Ball");
            Vector3 velocity = gameObject.rigidbody.velocity;
            // For example, with angle 15, a velocity along +z is turned 15 degrees about the
            // vertical axis for this clone and -15 degrees for the next one.
            Quaternion rotation = Quaternion.Euler(0, angle, 0);
            ball2.rigidbody.velocity = rotation * velocity;
            Destroy(ball2, 5.0f);

            GameObject ball3 = Instantiate(gameObject) as GameObject;
            ball3.GetComponent<MultiBall>().used = true;
            ball3.layer = LayerMask.NameToLayer("Ball");
            velocity = gameObject.rigidbody.velocity;
            rotation = Quaternion.Euler(0, -angle, 0);
            ball3.rigidbody.velocity = rotation * velocity;
            Destroy(ball3, 5.0f);
        }
    }
}
