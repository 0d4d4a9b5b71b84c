using UnityEngine;

public class ExplosionOnDestroy : BehaviourBase
{
	public float upwardsModifier = 0.0F;
	public ForceMode forceMode;
	public float force = 10.0f;
	public float radius = 1.0f;
	
	void OnDestroy()
	{
		ExplosionManager.Inst.AddExplosion(
			force,		// fuerza de la explosión
			transform.position,					// posición en la que empieza la onda de la explosión
			radius,						// a qué distancia alcanza la explosión
			upwardsModifier,					// el modificador de la explosión -> si es 0 actúa directamente -> si es 1 mueve los objetos hacia arriba
			forceMode						// el forceMode es el método para ejercer fuerza -> si se deja por defecto al añadir fuerza, en algunas circunstancias, no se mueve el objeto a pesar de que hay una fuerza aplicada sobre él. El ForceMode.Impulse tiene en cuenta la masa.
			);
	}
}
