using UnityEngine;

public class WorldPosInspector: MonoBehaviour
{
	public Vector3 pos;
	
	// Update is called once per frame
	void Update () 
	{
		pos = transform.position;
	}
}
