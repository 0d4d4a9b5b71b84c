/*
 * Draws IMGUI buttons over a comic: a skip button at the top right stops the music and goes to the
 * menu. While showContinueMessage is set and the comic has not ended, a wide continue button at
 * the bottom right resumes the comic animation. Button sizes scale by hudRatio, which Start sets
 * once from the screen diagonal in inches.
 */
using UnityEngine;

public class ComicScreen : MonoBehaviour 
{
	public GUIStyle buttonSkipStyle;
	public GUIStyle buttonContinueStyle;
	public bool showContinueMessage;
	public PauseResumeAnimation comicAnimation;
	public AudioClip buttonSound;
	public bool ended;
	public Texture2D clickToContinue;

	private bool quited;

	private float hudRatio = 1.0f;
	
	void Awake()
	{
		ended = false;
		quited = false;
	}
	
	void Start () 
	{
		if (clickToContinue != null && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			buttonContinueStyle.normal.background = clickToContinue;
		}

		float diagPixels = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
		float diagInches = diagPixels / Screen.dpi;

		// Example: 1136×640 at 326 dpi gives about 1304 px, or 4.0 in, so hudRatio = 0.4·326/132 ≈
		// 0.99. A Screen.dpi of 0 makes the diagonal infinite, which leaves only the last two
		// branches.
		if (diagInches < 6.0f)
		{
			hudRatio = 0.4f * Screen.dpi / 132.0f;
		}
		else if(diagInches < 12.0f)
		{
			hudRatio = Screen.dpi / 132.0f;
		}
		else if(Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			hudRatio = 0.5f;
		}
		else
		{
			hudRatio = 1.0f;
		}
	}

	void OnGUI ()
	{
		float buttonWidth = 64 * hudRatio;
		float buttonHeight = 64 * hudRatio;
		float offset = 5.0f;
		Rect rect = new Rect(Screen.width - buttonWidth - offset, offset, buttonWidth,buttonHeight);
		
		// quited stops the skip button from firing again while the menu loads.
		if (!quited && !ended && GUI.Button(rect, string.Empty, buttonSkipStyle))
		{	
			AudioManager.Inst.StopMusic();
			SceneManager.Inst.GoToMenu();
			AudioManager.Inst.PlayClip(buttonSound);
			quited = true;
		}

		if (!ended && showContinueMessage)
		{
			buttonWidth = 512 * hudRatio;
			buttonHeight = 64 * hudRatio;
			offset = 0.0f;
			rect = new Rect(Screen.width - buttonWidth - offset, Screen.height - buttonHeight - offset, buttonWidth, buttonHeight);	
			if (GUI.Button(rect, string.Empty, buttonContinueStyle))
			{
				comicAnimation.Continue();
			}
		}

	}
	
}
