/*
 * Yes/no dialog for leaving a paused level. It hides itself after wiring its buttons, FadeIn shows
 * it and rewinds its "Take 001" animation, and OnPauseUpdate advances that by real time. No
 * returns to the pause menu; yes stops the music, restores loading priority and goes to the main
 * menu.
 */
using UnityEngine;

public class QuitConfirmation : BehaviourBase
{
	private PauseMenu		mPauseMenu;
	private Animation		anim;
	private AnimationState	state;
	
	private float			lastRealTime;

	public AudioClip buttonSound;
	
	void Awake ()
	{
		mPauseMenu = transform.parent.gameObject.GetComponentInChildren<PauseMenu> ();
	}
	
	void OnStart ()
	{
		GUIUtil.AddPlaneButton (transform.Find ("btn_yes").gameObject, gameObject, "OnYes", new Vector3 (4, 0.5f, 0.5f));
		GUIUtil.AddPlaneButton (transform.Find ("btn_no").gameObject, gameObject, "OnNo", new Vector3 (4, 0.5f, 0.5f));
		
		anim = GetComponent<Animation> ();
		state = anim ["Take 001"];

		FadeOut ();
	}
	
	public void FadeIn ()
	{		
		gameObject.SetActive (true);
		
		lastRealTime = Time.realtimeSinceStartup;
		
		state.time = 0;
	}
	
	public void OnPauseUpdate ()
	{
		// Same real-time stepping as the pause menu, so the dialog animates while the game is
		// paused.
		state.time += Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	public void FadeOut ()
	{
		gameObject.SetActive (false);
	}
	
	private void OnNo ()
	{
		AudioManager.Inst.PlayClip (buttonSound);		
		FadeOut ();
		mPauseMenu.FadeIn ();
	}
	
	private void OnYes ()
	{
		AudioManager.Inst.StopMusic ();
		AudioManager.Inst.PlayClip (buttonSound);		
		SceneManager.Inst.RestoreLoadingPriority();
		SceneManager.Inst.GoToMenu ();
	}
}
