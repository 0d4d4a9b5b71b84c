/*
 * Base for one tutorial step, started, polled, then ended by Tutorial.
 */
using UnityEngine;

public abstract class TutorialAction : MonoBehaviour
{
	public bool overlap;
	
	public abstract void Perform ();
	
	public abstract bool Done ();
	
	public abstract void End ();
}
