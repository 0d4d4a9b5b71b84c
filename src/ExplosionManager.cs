using UnityEngine;

public class ExplosionManager
{
	static ExplosionManager instance = new ExplosionManager();
	public static ExplosionManager Inst
	{
		get
		{
			return instance;
		}
	}
	//coloca esto donde necesites que produzca la explosión
	public void AddExplosion(float force, Vector3 explosionPos, float radius, float upwardsModifier, ForceMode forceMode)
	{
		Collider[] objects = Physics.OverlapSphere(explosionPos, radius);
		foreach (Collider hit in objects) {
			if (hit && hit.rigidbody)
			{
				hit.rigidbody.AddExplosionForce(//explosiones válidas por todos los componentes con rigidbody que entren en el rango de la explosión
				                                 (force * hit.rigidbody.mass),	// fuerza de la explosión
				                                  explosionPos,					// posición en la que empieza la onda de la explosión
				                                  radius,						// a qué distancia alcanza la explosión
				                                  upwardsModifier,				// el modificador de la explosión -> si es 0 actúa directamente -> si es 1 mueve los objetos hacia arriba
				                                  forceMode						// el forceMode es el método para ejercer fuerza -> si se deja por defecto al añadir fuerza, en algunas circunstancias, no se mueve el objeto a pesar de que hay una fuerza aplicada sobre él. El ForceMode.Impulse tiene en cuenta la masa.
				                                 );
			}
		}

		GameObject[]grabables = GameObject.FindGameObjectsWithTag("BonusItem");
		foreach(GameObject grabable in grabables)
		{
			Bounds grabableBounds = grabable.collider.bounds;
			Vector3 grabableSize = grabableBounds.extents;
			float grabableEffectiveRadius = Mathf.Min (Mathf.Min(grabableSize.x, grabableSize.y), grabableSize.z);
			if ((grabableBounds.center - explosionPos).magnitude <= radius + grabableEffectiveRadius)
			{
				grabable.GetComponent<Bonus>().Grab();
			}
		}
	}
}
