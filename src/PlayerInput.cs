/*
 * Input contract: horizontal move, fire press/hold/release, bored-cancel and aim point.
 */
using UnityEngine;

public interface PlayerInput
{
	float GetMove ();
	
	void SetMove (float value);
	
	bool FireDown ();
	
	bool Fire ();
	
	bool FireUp ();
	
	bool CancelBored ();
	
	Vector3 AimTarget ();
}
