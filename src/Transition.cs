/*
 * Level intro card that shows "LEVEL n", one-based, over an animation and raises the scene loading
 * priority when it starts. Once the animation has ended or any key is pressed, and the scene
 * loader is idle, it goes to the current level once.
 */
using UnityEngine;

public class Transition : BehaviourBase
{
	public GUIStyle				textStyle;
	public Rect					textRect;
	private Animation			mAnim;
	private bool				mDone;
		
	void	OnStart ()
	{
		mAnim = GetComponent<Animation>();
		SceneManager.Inst.SetMaxLoadingPriority();
	}

	void	OnUpdate ()
	{
		if (mDone)
			return;

		if (!mAnim.isPlaying || Input.anyKeyDown)
		{
 			// Returns while a load is running; mDone stays false, so the check repeats on the next
 			// update.
 			if (SceneLoader.Inst.Loading)
				return;

			SceneManager.Inst.GoToCurrentLevel(false);
			mDone = true;
		}
	}
	
	void OnGUI ()
	{
		GUIUtil.Scale (1200, 800, true);
		int num = SceneManager.Inst.CurrentScene.CurrentLevel.Num + 1;

		GUI.Label (textRect, "LEVEL " + num, textStyle);
	}
}
