/*
 * Draws a fixed 64×64 skip button at the top right; a click stops the music, goes to the win scene
 * and plays the click sound, and quited keeps it from firing twice.
 */
using UnityEngine;

public class EndingComicScreen : MonoBehaviour 
{
	public GUIStyle buttonSkipStyle;
	public AudioClip buttonSound;

	private bool quited;
	
	void Start () 
	{
		quited = false;
	}

	void OnGUI ()
	{

		float buttonWidth = 64;
		float buttonHeight = 64;
		float offset = 5.0f;
		Rect rect = new Rect(Screen.width - buttonWidth - offset, offset, buttonWidth,buttonHeight);
		
		if (!quited && GUI.Button(rect, string.Empty, buttonSkipStyle))
		{	
			AudioManager.Inst.StopMusic();
			SceneManager.Inst.GoToWin();
			AudioManager.Inst.PlayClip(buttonSound);
			quited = true;
		}
	}

}
