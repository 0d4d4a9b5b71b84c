/*
 * Runs a tutorial as an ordered queue of TutorialAction components found on the same object. Start
 * takes them all, disables them, and starts the first batch. Each batch takes actions from the
 * front of the queue while they have overlap set, and stops after the first action without it.
 * Update ends each finished action, and when none are running it starts the next batch. An empty
 * queue reloads the scene, and the skip button jumps to the current level.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : MonoBehaviour 
{
	List<TutorialAction> actions;
		
	List<TutorialAction> currentActions;

	public string text;
	
	public string textMobile;
		
	public Vector2 textPos;
	
	public GUIStyle textStyle;
	
	public Vector2 textSize;
	
	public AudioClip soundButton;
		
	void Start () 
	{		
		actions = new List<TutorialAction>(GetComponents<TutorialAction>());
		// Only reserves capacity; it starts empty.
		currentActions = new List<TutorialAction> (actions.Count);
		
		for (int i = 0; i < actions.Count; ++i) 
		{	
			TutorialAction action = actions[i];
			
			// Disabled so none run until their batch starts them.
			action.enabled = false;
		}
				
		NextActions ();
		
		GameObject btnPlay = GameObject.Find ("tutorialFrame/btn_play");
		
		if (btnPlay != null) 
		{
			GUIUtil.AddPlaneButton(btnPlay, gameObject, "OnButtonSkip", btnPlay.transform.localScale);
		}	
	}
	
	void Update ()
	{
		// Walks backwards so RemoveAt(i) does not shift unvisited entries.
		for (int i=currentActions.Count - 1; i>= 0; --i) 
		{
			TutorialAction action = currentActions[i];
			
			if (action.Done())
			{
				currentActions.RemoveAt (i);
				
				action.End ();
				
				action.enabled = false;				
			}
		}
		
		if (currentActions.Count == 0) 
		{			
			NextActions ();
		}
	}
	
	void NextActions() 
	{
		if (actions.Count > 0) 
		{
			bool overlap = true;
			
			// Example: overlap flags true, true, false, true start the first three together, and
			// the fourth waits until all three are done.
			while (actions.Count > 0 && overlap) 
			{
				TutorialAction action = actions[0];
				
				actions.RemoveAt (0);
				
				action.enabled = true;
				
				action.Perform ();
				
				overlap = action.overlap;
				
				currentActions.Add(action);
			}
		}
		else 
		{
			SceneManager.Inst.ReloadCurrentScene ();
		}
	}
	
	void OnGUI ()
	{
		GUIUtil.Scale (1200, 800, true);
		
		GUI.Label(new Rect(textPos.x, textPos.y, textSize.x, textSize.y), text, textStyle);
	}
	
	void OnButtonSkip () 
	{
		if (soundButton != null) 
		{
			AudioManager.Inst.PlayClip (soundButton, false);
		}
		
		Skip ();
	}
	
	void Skip()
	{
		SceneManager.Inst.GoToCurrentLevel (true);
	}
}
