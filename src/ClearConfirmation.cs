/*
 * Shows a yes/no confirmation panel whose ok and cancel child planes call OnYes and OnNo. FadeIn
 * activates the panel and replays its animation from the start. Both buttons play the click sound.
 * Yes also calls SceneManager.Inst.Clear, and both then hide the panel and fade the menu back in.
 */
using UnityEngine;

public class ClearConfirmation : BehaviourBase {

	private Animation anim;
	private MenuScreen menuScreen;

	public AudioClip buttonSound;

	void Awake()
	{
		GUIUtil.AddPlaneButton(transform.Find("btn_ok").gameObject, gameObject, "OnYes", new Vector3(4.0f, 0.5f, 0.5f));
		GUIUtil.AddPlaneButton(transform.Find("btn_cancel").gameObject, gameObject, "OnNo", new Vector3(4.0f, 0.5f, 0.5f));
		
		anim = GetComponent<Animation>();
		menuScreen = FindObjectOfType(typeof(MenuScreen)) as MenuScreen;
	}

	public void FadeIn()
	{
		gameObject.SetActive(true);
		anim.Rewind();
		anim.Play();
	}


	void FadeOut()
	{
		gameObject.SetActive(false);		
		menuScreen.FadeIn();
	}
	
	void OnYes()
	{
		AudioManager.Inst.PlayClip(buttonSound);
		SceneManager.Inst.Clear();
		FadeOut();
	}

	void OnNo()
	{
		AudioManager.Inst.PlayClip(buttonSound);
		FadeOut();
	}
	
}
