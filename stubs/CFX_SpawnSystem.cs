/*
 * Stands in for the particle effects pack's spawn system (CFX_SpawnSystem): hands out a live copy
 * of an effect prefab, activated when asked. No pooling and nothing is drawn.
 */
using UnityEngine;

public class CFX_SpawnSystem : MonoBehaviour
{
	public static GameObject GetNextObject(GameObject sourceObj, bool activateObject = true)
	{
		var copy = (GameObject)Instantiate(sourceObj);
		copy.SetActive(activateObject);
		return copy;
	}
}
