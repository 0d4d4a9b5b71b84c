/*
 * Tutorial step that holds the player's horizontal tutorial input in one direction for time
 * seconds and then sets it back to zero. End relies on the input that Perform fetched, so Perform
 * must run first.
 */
using UnityEngine;

public class ActionMove : TutorialAction
{
    public float time = 0.0f;
    public int direction = 0;

    private TutorialPlayerInput input;
    private float elapsedTime = 0.0f;

    void Update()
    {
        elapsedTime += Time.deltaTime;
    }

    override public void Perform()
    {
        CharacterControl control = FindObjectOfType(typeof(CharacterControl)) as CharacterControl;
        input = control.GetInput() as TutorialPlayerInput;
        elapsedTime = 0;
        // Out-of-range values are clamped, so a direction of 5 acts as 1 and -3 acts as -1.
        input.HorizontalAxis = Mathf.Clamp(direction, -1, 1);
    }

    override public bool Done()
    {
        return elapsedTime >= time;
    }

    override public void End()
    {
        input.HorizontalAxis = 0;
    }
}
