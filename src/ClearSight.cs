/*
 * Turns each collider staying in this trigger transparent, adding an AutoTransparent component
 * when it has none.
 */
using UnityEngine;

public class ClearSight : BehaviourBase {

	void OnTriggerStay(Collider other)
	{
		AutoTransparent obj = other.gameObject.GetComponent<AutoTransparent>();
		if (obj == null)
		{
			obj = other.gameObject.AddComponent<AutoTransparent>();
		}

		obj.BeTransparent();
	}
}
