/*
 * Scripted PlayerInput that code drives through PressDown, ReleaseDown, SetTarget and
 * HorizontalAxis instead of devices. FireDown and FireUp return their flag and then clear it, so
 * only the first caller after a press or release sees it. CancelBored still reads the real keys.
 */
using UnityEngine;

public class TutorialPlayerInput : PlayerInput 
{
	private bool downPressed;
		
	private bool downFirstPressed;
		
	private bool downReleased;
	
	private Vector3 aimTarget;
	
	private float horizontalAxis;

	public float HorizontalAxis {
		get {
			return this.horizontalAxis;
		}
		set {
			horizontalAxis = value;
		}
	}
	
	public TutorialPlayerInput ()
	{
		// Screen centre, taken once at construction with integer division.
		aimTarget = new Vector3 (Screen.width / 2, Screen.height / 2, 0);
		
		horizontalAxis = 0;
		
		downPressed = false;
		
		downFirstPressed = false;
		
		downReleased = false;
	}
	
	public float GetMove()
	{
		return horizontalAxis;
	}
	
	/// <summary>
	/// Ignores value; move changes only through HorizontalAxis.
	/// </summary>
	public void SetMove(float value)
	{
	}
	
	public bool FireDown()
	{
		bool pressed = downFirstPressed;
		
		downFirstPressed = false;						
		
		return pressed;
	}
	
	public bool Fire()
	{
		return downPressed;
	}
	
	public bool FireUp()
	{
		bool release = downReleased;
		
		downReleased = false;
		
		return release;
	}
	
	public bool CancelBored()
	{
		return Input.anyKeyDown;
	}
	
	public Vector3 AimTarget()
	{
		return aimTarget;
	}
	
	public void PressDown()
	{
		downPressed = true;
		
		downFirstPressed = true;
				
		// Clears any unread release so FireUp cannot report true after a new press.
		downReleased = false;
	}
	
	public void ReleaseDown()
	{
		downPressed = false;
		
		downFirstPressed = false;		
		
		downReleased = true;
	}
	
	public void SetTarget(Vector3 target)
	{
		aimTarget = target;
	}
}
