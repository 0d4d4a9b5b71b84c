/*
 * Tutorial step that draws text as a fixed top-left label on every GUI pass and finishes once time
 * seconds have passed since Perform.
 */
using UnityEngine;

public class ActionShowText : TutorialAction
{
    public float time = 0.0f;
    public string text;
    private float elapsedTime = 0.0f;

    void Update()
    {
        elapsedTime += Time.deltaTime;
    }

    void OnGUI()
    {
        GUI.Label(new Rect(10, 10, 100, 300), text);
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
    }
}
