/*
 * Implements PlayerInput for the web build. Movement comes from Unity's Horizontal axis, so
 * SetMove stores nothing, while fire, cancel and aim read the named fire button, any key press and
 * the mouse position.
 */
using UnityEngine;

public class WebPlayerInput : PlayerInput
{
    private string fireButton;

    public WebPlayerInput(string fireButton)
    {
        this.fireButton = fireButton;
    }

    public float GetMove()
    {
        return Input.GetAxis("Horizontal");
    }

    public void SetMove(float value)
    {
        // do nothing (only mobile uses it)
    }

    public bool FireDown()
    {
        return Input.GetButtonDown(fireButton);
    }

    public bool Fire()
    {
        return Input.GetButton(fireButton);
    }

    public bool FireUp()
    {
        return Input.GetButtonUp(fireButton);
    }

    public bool CancelBored()
    {
        return Input.anyKeyDown;
    }

    public Vector3 AimTarget()
    {
        return Input.mousePosition;
    }
}
