/*
 * Draws a debug button at the top left that reloads the currently loaded scene by its index.
 */
using UnityEngine;

public class ReloadScene : BehaviourBase
{
	private void OnGUI ()
	{
		if (GUI.Button (new Rect (10, 10, 100, 30), "Reload Scene")){
			Application.LoadLevel (Application.loadedLevel);
		}
	}
}
