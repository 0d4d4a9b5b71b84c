/*
 * Main menu: OnStart turns the play, clear and story planes into buttons, and OnGUI draws
 * fullscreen, music and sound toggles as immediate-mode buttons near the top-right corner. Awake
 * finds the ClearConfirmation and hides it, so one must be in the scene; the clear button fades it
 * back in. FadeIn replays the menu animation from its start.
 */
using UnityEngine;

public class MenuScreen : BehaviourBase
{
	public GUIStyle	buttonFullscreenStyle;
	public GUIStyle buttonMusicStyle;
	public GUIStyle buttonFXStyle;
	public GUIStyle buttonMusicOffStyle;
	public GUIStyle buttonFXOffStyle;
	
	public Vector2  buttonsOffset;
	
	public int margin;

	private Animation		anim;
	
	private ClearConfirmation clearConfirmation;

	public AudioClip buttonSound;
	
	void Awake ()
	{
		clearConfirmation = FindObjectOfType (typeof(ClearConfirmation)) as ClearConfirmation;
		// Hidden from the start; OnClear shows it again with FadeIn.
		clearConfirmation.gameObject.SetActive (false);
	}
	
	void OnStart ()
	{
		GUIUtil.AddPlaneButton (transform.Find ("btn_play").gameObject, gameObject, "OnButtonPlay", new Vector3 (2, 0.25f, 0.25f));
		GUIUtil.AddPlaneButton (transform.Find ("btn_clear").gameObject, gameObject, "OnClear", new Vector3 (2, 0.25f, 0.25f));
		GUIUtil.AddPlaneButton (transform.Find ("btn_story").gameObject, gameObject, "OnStory", new Vector3 (2, 0.25f, 0.25f));

		anim = GetComponent<Animation> ();
	}

	public void FadeIn ()
	{
		// Rewinding first makes the animation restart from its first frame even if it has played
		// before.
		anim.Rewind ();
		anim.Play ();
	}

	private void OnButtonPlay ()
	{
		SceneManager.Inst.GoToLevelSelect ();
		AudioManager.Inst.PlayClip (buttonSound);		
	}

	private void OnMenuMusic ()
	{
		AudioManager.Inst.ToggleMusic ();
		AudioManager.Inst.PlayClip (buttonSound);		
	}
	
	private void OnMenuSound ()
	{
		AudioManager.Inst.Toggle ();
		AudioManager.Inst.PlayClip (buttonSound);		
	}

	private void OnClear ()
	{
		clearConfirmation.FadeIn ();
		AudioManager.Inst.PlayClip (buttonSound);		
	}
	
	private void OnStory ()
	{
		AudioManager.Inst.StopMusic ();
		SceneManager.Inst.GoToStory ();
		AudioManager.Inst.PlayClip (buttonSound);		
	}
	
	private void OnToggleFullScreen ()
	{
		Game.Inst.ToggleFullscreen ();
		AudioManager.Inst.PlayClip (buttonSound);		
	}
	
	private void OnGUI ()
	{
		float w = 36;
		float h = 36;
		
		// The first button starts three offsets plus the margin left of the right edge; with
		// offset (40, 0) and margin 10 the three x positions are W − 130, W − 90 and W − 50.
		Rect r = new Rect (Screen.width-buttonsOffset.x*3 - margin, margin, w, h);
		
		if (GUI.Button (r, string.Empty, buttonFullscreenStyle)) {
			OnToggleFullScreen ();
		}
		
		r.x += buttonsOffset.x;
		r.y += buttonsOffset.y;
		
		// The style shows the current state: music counts as on while MusicEnabled is set, and
		// effects while Volume is above 0.
		if (GUI.Button (r, string.Empty, AudioManager.Inst.MusicEnabled ? buttonMusicStyle : buttonMusicOffStyle) ) {
			OnMenuMusic ();
		}
		
		r.x += buttonsOffset.x;
		r.y += buttonsOffset.y;
		
		if (GUI.Button (r, string.Empty, (AudioManager.Inst.Volume > 0) ? buttonFXStyle : buttonFXOffStyle) ) {
			OnMenuSound ();
		}
	}
} 
