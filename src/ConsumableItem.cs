/*
 * Base for pickups: the protected Consume spawns the optional particle effect and sound, reports
 * the item to PlayerState, then destroys the item's GameObject.
 */
using UnityEngine;

public class ConsumableItem : BehaviourBase
{
	public GameObject effect;
	public Vector3 effectOffset = new Vector3();
	public AudioClip destroyAudio;

	protected void Consume()
	{
		// Destruir cubo grab sector y ocultar
		if (effect != null)
		{
			ParticleManager.Inst.Instantiate(effect, transform, effectOffset);
		}
		if (destroyAudio != null)
		{
			AudioManager.Inst.PlayClip(destroyAudio);
		}
		
		PlayerState.Inst.Consume(this);
		Destroy(gameObject);
	}
}
