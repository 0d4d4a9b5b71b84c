/*
 * Slides a GUI element in from one screen unit off to one side and slides it back out on any left
 * click. Start reads the resting position from SetRelativePositionInEditor, moves it to the offset
 * start and tweens the element's screenPos back to the resting value. Reverse tweens to the stored
 * start.
 */
using UnityEngine;
using Holoville.HOTween;

public class GUIElementEntrance : MonoBehaviour
{
	public enum Positions
	{
		UP,
		DOWN,
		LEFT,
		RIGHT
	}

	public Positions  startingOffset= Positions.RIGHT;
	public float duration = 1.0f;
	public EaseType	  easeType = EaseType.EaseOutSine;

	private GUIPlaneElement	mElement;
	/// <summary>
	/// Offset start position, kept so Reverse can send the element back to where it entered from.
	/// </summary>
	private Vector2 mStart;

	void  Start ()
	{
		mElement = GetComponent<GUIPlaneElement> ();
		SetRelativePositionInEditor relative = GetComponent<SetRelativePositionInEditor> ();

		Vector2 final = relative.screenPos;
		Vector2 start = final;

		if (startingOffset == Positions.DOWN)
			start.y -= 1;

		if (startingOffset == Positions.UP)
			start.y += 1;

		if (startingOffset == Positions.LEFT)
			start.x -= 1;

		if (startingOffset == Positions.RIGHT)
			start.x += 1;

		// The element is moved to the offset before the tween starts, so it animates from off to
		// one side rather than from its resting place.
		relative.screenPos = start;
		mStart = start;

		TweenParms parms = new TweenParms ().Prop("screenPos", final).Ease (easeType).AutoKill (true);

		HOTween.To (mElement, duration, parms);
	}

	void  Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			Reverse ();
		}
	}

	public void Reverse ()
	{
		TweenParms parms = new TweenParms ().Prop("screenPos", mStart).Ease (easeType).AutoKill (true);

		HOTween.To (mElement, duration, parms);
	}
}
