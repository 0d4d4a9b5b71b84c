/*
 * Pause overlay with play, menu, music and sound plane buttons. OnStart initialises the texture
 * loader, wires the buttons, takes the "Take 001" animation state and hides the menu. FadeIn
 * disables the HUD, shows the menu and rewinds the animation, which OnPauseUpdate advances by real
 * time. Play re-enables the HUD and unpauses the game, while Menu hands over to QuitConfirmation.
 */
using UnityEngine;

public class PauseMenu : BehaviourBase
{

	private Animation		anim;
	private AnimationState	state;
	private QuitConfirmation	mQuitConfirmation;
	
	private float			lastRealTime;
	
	private HUD hud;
	private ResolutionTextureLoader loader;
		
	private GameObject btnMusic;
	private GameObject btnSound;
	
	public AudioClip buttonSound;
	
	void Awake ()
	{
		// Found among the parent's children, so the quit dialog is expected to sit under the same
		// parent.
		mQuitConfirmation = transform.parent.gameObject.GetComponentInChildren<QuitConfirmation> ();
	}
	
	void OnStart ()
	{
		loader = GetComponent<ResolutionTextureLoader> ();
		loader.Init ();

		btnMusic = transform.Find ("btn_music").gameObject;
		btnSound = transform.Find ("btn_fx").gameObject;

		GUIUtil.AddPlaneButton (transform.Find ("btn_play").gameObject, gameObject, "OnPlayButton", new Vector3 (4, 0.5f, 0.5f));
		GUIUtil.AddPlaneButton (transform.Find ("btn_menu").gameObject, gameObject, "OnMenuButton", new Vector3 (4, 0.5f, 0.5f));
		GUIUtil.AddPlaneButton (btnMusic, gameObject, "OnMenuMusic", new Vector3 (4, 0.5f, 0.5f));
		GUIUtil.AddPlaneButton (btnSound, gameObject, "OnMenuSound", new Vector3 (4, 0.5f, 0.5f));

		anim = GetComponent<Animation> ();
		// The animation is driven by setting this state's time directly rather than by playing it.
		state = anim ["Take 001"];
		
		hud = FindObjectOfType (typeof(HUD)) as HUD;

		// Starts hidden until FadeIn.
		FadeOut ();

		// Button textures are set to match the audio state before the menu is first shown.
		UpdateMusicButton();

		UpdateSoundButton ();
	}
	
	public void FadeIn ()
	{
		hud.enabled = false;
		
		gameObject.SetActive (true);
		
		state.time = 0;
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	public void OnPauseUpdate ()
	{
		// Steps the animation by the real time since the previous call, so it moves while the game
		// is paused; FadeIn must set lastRealTime first.
		state.time += Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	public void FadeOut ()
	{
		gameObject.SetActive (false);
	}
	
	private void OnPlayButton ()
	{
		AudioManager.Inst.PlayClip (buttonSound);		
		hud.enabled = true;
		Game.Inst.Paused = false;

		FadeOut ();
	}
	
	private void OnMenuButton ()
	{
		AudioManager.Inst.PlayClip (buttonSound);		
		// The quit dialog is shown and this menu hidden; QuitConfirmation's No button brings it
		// back.
		mQuitConfirmation.FadeIn();
		FadeOut ();
	}
	
	private void OnMenuMusic ()
	{
		AudioManager.Inst.PlayClip (buttonSound);		
		AudioManager.Inst.ToggleMusic ();
		UpdateMusicButton ();
	}
	
	private void OnMenuSound ()
	{
		AudioManager.Inst.PlayClip (buttonSound);		
		AudioManager.Inst.Toggle ();
		UpdateSoundButton ();
	}
	private void UpdateMusicButton ()
	{
		bool musicEnabled = AudioManager.Inst.MusicEnabled;
		// The texture name is resolved under the loader's Prefix, so OnStart's Init must have run.
		loader.SetTexture (btnMusic, musicEnabled ? "btn_music_on" : "btn_music_off");
	}

	private void UpdateSoundButton ()
	{
		bool soundEnabled = AudioManager.Inst.Volume > 0;
		loader.SetTexture (btnSound, soundEnabled ? "btn_fx_on" : "btn_fx_off");
	}

}
