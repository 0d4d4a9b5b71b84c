/*
 * Tutorial step that scripts a shot through the tutorial input. Once the player can shoot, it aims
 * at target and presses, then releases after aimTime. If activate is set, it later aims at
 * activateTarget, presses again and releases shortly after. Perform fetches the input and arms the
 * sequence, and Done reports when it has finished.
 */
using UnityEngine;

public class ActionShoot : TutorialAction
{
    public GameObject target;
    public float aimTime;
    public bool activate;
    public GameObject activateTarget;
    public float activateTime;
    private float elapsedTime = 0;

    bool shoot = true;
    bool done;

    private TutorialPlayerInput input;
    private bool activated = false;
    private CharacterControl player;

    void Update()
    {
        if (!done)
        {
            // A negative elapsedTime, set by Perform, means the first press has not happened yet.
            // Resetting it to 0 starts the timer, and the block below begins counting in this same
            // frame.
            if (elapsedTime < 0 && player.CanShoot())
            {
                elapsedTime = 0f;              
                
                // position target
                input.SetTarget(Camera.main.WorldToScreenPoint(target.transform.position));
                
                // fire
                input.PressDown();
            }

            if (elapsedTime >= 0f)
            {
                elapsedTime += Time.deltaTime;

                if (activate)
                {
                    if (activated)
                    {
                        // updatesActivate starts at 2, so the second press is released on the
                        // second update after the one that pressed it.
                        updatesActivate--;
                        if (updatesActivate <= 0)
                        {
                            input.ReleaseDown();
                            done = true;
                        }
                    }
                    else if (elapsedTime >= activateTime)
                    {
                        // position target in activate target
                        input.SetTarget(Camera.main.WorldToScreenPoint(activateTarget.transform.position));
                        input.PressDown();
                        activated = true;
                    }
                }

                // With activate off, releasing the first press ends the step. Otherwise the
                // activation branch above ends it.
                if (shoot && elapsedTime >= aimTime)
                {
                    input.ReleaseDown();
                    if (!activate)
                    {
                        done = true;
                    }
                    shoot = false;
                }
            }
        }
    }

    private int updatesActivate;

    override public void Perform()
    {
        player = FindObjectOfType(typeof(CharacterControl)) as CharacterControl;
        input = player.GetInput() as TutorialPlayerInput;
        elapsedTime = -1.0f;
        done = false;
        updatesActivate = 2;
    }

    override public bool Done()
    {
        return done;
    }

    override public void End()
    {
    }
}
