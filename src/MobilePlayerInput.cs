/*
 * Implements PlayerInput for mobile. Movement is the value last passed to SetMove, while fire,
 * cancel and aim read Unity's Input through the constructor's button name, any key press and the
 * mouse position.
 */
using UnityEngine;

public class MobilePlayerInput : PlayerInput {

    private string fireButton;
    private float hAxisValue;

    public MobilePlayerInput(string fireButton)
    {
        this.fireButton = fireButton;
    }

    public float GetMove()
    {
        return hAxisValue;
    }

    public void SetMove(float value)
    {
        hAxisValue = value;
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
