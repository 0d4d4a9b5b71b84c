/*
 * Runs the level-complete screen. OnStart wires the menu, retry and next buttons, hides next on
 * the last level, shows one star object per star PlayerState awards, and plays the end clip. OnGUI
 * draws scores, item counts and item values from PlayerState, and OnUpdate times each shown star's
 * sound to the star animation's progress.
 */
using UnityEngine;
using Holoville.HOTween;

public class WinScreen : BehaviourBase
{
	
	// These are the styles used when rendering the stats
    public GUIStyle scoreStyle;
    public GUIStyle highscoreStyle;
    public GUIStyle multiplierStyle;
    public GUIStyle itemsStyle;
	
	// Last game state
    private PlayerState mPlayerState;
    
	// screen position of each stats
    public Vector2 scorePos;
    public Vector2 highScorePos;
    public Vector2 multiplierStartPos;
    public float multiplierXOffset;
    public Vector2 itemsStartPos;
    public float itemsXOffset;
	
	// needed to play the stars animation
	private Animation anim;
	private bool playSoundStar1;
	private bool playSoundStar2;
	private bool playSoundStar3;
	public AudioClip clipStar1;
	public AudioClip clipStar2;
	public AudioClip clipStar3;
	public AudioClip clip;
	public AudioClip buttonSound;
	
    public void OnStart()
    {
		mPlayerState = PlayerState.Inst;
		
		// Creates the buttons
		GUIUtil.AddPlaneButton(transform.Find("btn_menu").gameObject, gameObject, "OnButtonMenu", new Vector3(4, 0.5f, 0.5f));
        GUIUtil.AddPlaneButton(transform.Find("btn_again").gameObject, gameObject, "OnButtonAgain", new Vector3(4, 0.5f, 0.5f));
		
		GameObject next = transform.Find("btn_next").gameObject;
        // Next is null only for the last level in the Level chain, so the next button is hidden
        // there.
        if (SceneManager.Inst.CurrentScene.CurrentLevel.Next != null)
        {
			GUIUtil.AddPlaneButton(next, gameObject, "OnButtonNext", new Vector3(4, 0.5f, 0.5f));
        }
		else
		{
			next.SetActive(false);
		}
		
		// Stars: decide which stars are shown according to the performance of the player
		int numStars = mPlayerState.Stars;

		// Each flag stays true only until OnUpdate plays its sound; e.g. 2 stars sets the first
		// two flags and leaves the third false.
		playSoundStar1 = numStars >= 1;
		playSoundStar2 = numStars >= 2;
		playSoundStar3 = numStars >= 3;
		
		for (int i = 0; i < 3; i++)
		{
			// Children are named stars1 to stars3; e.g. 2 stars shows stars1 and stars2 and hides
			// stars3.
			Transform star = transform.Find("stars/stars" + (i+1));
			bool show = i+1 <= numStars;
			star.renderer.enabled = show;
		}
		
		// Animation to animate the displaying stats
		anim = GetComponent<Animation>();
		
		// plays the end clip
		AudioManager.Inst.PlayClipAt(clip, Camera.main.transform.position, false);
    }

	private void OnGUI()
    {
		// Positions below are in the 1200 by 800 space passed to GUIUtil.Scale.
		GUIUtil.Scale(1200, 800, true);
        // Scores are floats truncated to whole numbers for display.
        GUI.Label(new Rect(scorePos.x, scorePos.y, 200, 30), ((int)mPlayerState.Score).ToString(), scoreStyle);
        GUI.Label(new Rect(highScorePos.x, highScorePos.y, 200, 30), ((int)mPlayerState.HighScore).ToString(), highscoreStyle);

        // Four columns left to right: bones caught, shots left, targets destroyed and bonuses
        // grabbed, each shifted by multiplierXOffset.
        GUI.Label(new Rect(multiplierStartPos.x, multiplierStartPos.y, 200, 30), mPlayerState.CatchedBones + "X", multiplierStyle);
        GUI.Label(new Rect(multiplierStartPos.x + multiplierXOffset, multiplierStartPos.y, 200, 30), mPlayerState.RemainingShots + "X", multiplierStyle);
        GUI.Label(new Rect(multiplierStartPos.x + 2 * multiplierXOffset, multiplierStartPos.y, 200, 30), mPlayerState.TargetsDestroyed + "X", multiplierStyle);
        GUI.Label(new Rect(multiplierStartPos.x + 3 * multiplierXOffset, multiplierStartPos.y, 200, 30), mPlayerState.BonusGrabbed + "X", multiplierStyle);

        // The per-item point values, in the same column order as the counts above.
        GUI.Label(new Rect(itemsStartPos.x, itemsStartPos.y, 200, 30), mPlayerState.boneScore.ToString(), itemsStyle);
        GUI.Label(new Rect(itemsStartPos.x + itemsXOffset, itemsStartPos.y, 200, 30), mPlayerState.ballScore.ToString(), itemsStyle);
        GUI.Label(new Rect(itemsStartPos.x + 2 * itemsXOffset, itemsStartPos.y, 200, 30), mPlayerState.targetScore.ToString(), itemsStyle);
        GUI.Label(new Rect(itemsStartPos.x + 3 * itemsXOffset, itemsStartPos.y, 200, 30), mPlayerState.bonusScore.ToString(), itemsStyle);
    }

    private void AddButton(GameObject original, string message)
    {
        GUIPlaneButton button = original.AddComponent<GUIPlaneButton>();
        button.useScreenPos = false;
        button.messagee = gameObject;
        button.message = message;
        original.AddComponent<MeshCollider>();

        ButtonTextures tex = new ButtonTextures();
        tex.normal = original.renderer.material.mainTexture;
        button.textures = tex;
    }

    private void OnButtonNext()
    {
		AudioManager.Inst.PlayClip(buttonSound, false);
		SceneManager.Inst.GoToNextLevel();
    }
	
	private void OnButtonMenu()
    {
		AudioManager.Inst.PlayClip(buttonSound, false);
		SceneManager.Inst.GoToMenu();
    }

    private void OnButtonAgain()
    {
		AudioManager.Inst.PlayClip(buttonSound, false);
		SceneManager.Inst.GoToCurrentLevel(false);
    }
	
	// kills all sequence
	private void OnDestroy()
	{
		// Kills every HOTween tween, not only those this screen created.
		HOTween.Kill();
	}
	
	private void OnUpdate()
	{
		// plays particular clip at the right time
		AnimationState state = anim["Take 001"];
		// Progress of the star animation, from 0 at its start to 1 at its end.
		float currentTime = state.time / state.length;
		// Thresholds 0.63, 0.8 and 0.97 time the three star sounds; the else-if chain plays at
		// most one per frame, so a frame that passes several thresholds leaves the rest for the
		// following frames.
		if (playSoundStar1 && currentTime >= 0.63f)
		{
			AudioManager.Inst.PlayClipAt(clipStar1, Camera.main.transform.position, false);
			playSoundStar1 = false;
		}
		else if (playSoundStar2 && currentTime >= 0.8f)
		{
			AudioManager.Inst.PlayClipAt(clipStar2, Camera.main.transform.position, false);
			playSoundStar2 = false;
		}
		else if (playSoundStar3 && currentTime >= 0.97f)
		{
			AudioManager.Inst.PlayClipAt(clipStar3, Camera.main.transform.position, false);
			playSoundStar3 = false;
		}
	}
}
