/*
 * Tutorial step that finishes time seconds after Perform. When pauseGame is set, End sets
 * Game.Inst.Paused to false as the step closes.
 */
using UnityEngine;

public class ActionWait : TutorialAction
{
    public float time = 0.0f;
    public bool pauseGame = false;
    private float elapsedTime = 0.0f;

    void Update()
    {
        elapsedTime += Time.deltaTime;
    }

    override public void Perform()
    {
        elapsedTime = 0;
    }

    override public bool Done()
    {
        return elapsedTime >= time;
    }

    override public void End()
    {
        if (pauseGame)
        {
            Game.Inst.Paused = false;
        }
    }
}
