/*
 * Aiming reticle shown through a GUI camera. Each update it moves the inner and outer pieces to
 * the player's aim point at the starting depth and spins the outer piece. Both are hidden outside
 * the aiming zone, while paused, or while a GUI control is active. Highlight starts a looping
 * scale pulse on the inner piece through HOTween, and KillTweener stops it and resets the scale.
 * On screens under six inches diagonal, the reticle is enlarged.
 */
using UnityEngine;
using Holoville.HOTween;

public class TargetGUI : BehaviourBase 
{
	public float anglePerSeconds = 0.0f;

	Camera cameraGUI;
	
	float mStartZ;
	
	PlayerInput input;

	Transform inTarget;
	Transform outTarget;

	Renderer inRenderer;
	Renderer outRenderer;

	Tweener tweener;

    CharacterControl player;

	void OnStart() 
	{
		cameraGUI = transform.parent.GetComponentInChildren<Camera>();
		mStartZ = transform.position.z;

		input = (FindObjectOfType(typeof(CharacterControl)) as CharacterControl).GetInput();

		inTarget = transform.Find("In");
		outTarget = transform.Find("Out");

		inRenderer = inTarget.renderer;
		outRenderer = outTarget.renderer;

		tweener = null;

        player = FindObjectOfType(typeof(CharacterControl)) as CharacterControl;

        // Diagonal size in inches from pixel size and dpi. For example, 1920x1080 at 400 dpi gives
        // about 5.5, which is under 6, so the reticle is scaled by 1.5.
        float diagonalInches = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
        Debug.Log("ScreenSize = " + diagonalInches);
        if (diagonalInches < 6)
        {
            Vector3 scale = gameObject.transform.localScale;
            scale *= 1.5f;
            gameObject.transform.localScale = scale;
        }
	}

	public void Highlight(bool highlight)
	{
		if (highlight)
		{
            // Only one tween is created, so repeated highlight calls while it pulses do nothing.
            if (tweener == null)
            {
                TweenParms parms = new TweenParms().Prop("localScale", new Vector3(1.1f, 1.1f, 1.1f)).Ease(EaseType.EaseInOutSine).Loops(-1, LoopType.Yoyo).AutoKill(false);
                tweener = HOTween.To(inTarget, 0.25f, parms);
            }
		}
		else
		{
			KillTweener();
		}
	}

	void OnUpdate() 
	{
		Vector3 aimPosition = cameraGUI.ScreenToWorldPoint(input.AimTarget());
		inTarget.position = outTarget.position = new Vector3(aimPosition.x, aimPosition.y, mStartZ);
		// The outer ring turns by anglePerSeconds per second, scaled by frame time, about the view
		// axis.
		outTarget.rotation *= Quaternion.AngleAxis(-anglePerSeconds * Time.deltaTime, Vector3.forward);

        if (!player.IsAimmingZone())
        {
            outRenderer.enabled = false;
            inRenderer.enabled = false;
        }
        else
        {
            inRenderer.enabled = true;
		    inRenderer.enabled = outRenderer.enabled = !Game.Inst.Paused && GUIUtility.hotControl == 0;
        }
	}

    void OnPauseUpdate()
    {
        outRenderer.enabled = inRenderer.enabled = false;
    }

	public bool Visible
	{
		set 
		{ 
			cameraGUI.enabled = value;
			if (!value)
			{
				KillTweener();
			}
		}
	}

	void KillTweener()
	{
		if (tweener != null)
		{
			tweener.Kill();
			tweener = null;

			// Killing the tween leaves the scale mid-pulse, so it is set back to one.
			inTarget.localScale = Vector3.one;
		}
	}
}
