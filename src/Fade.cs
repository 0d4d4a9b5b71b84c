/*
 * Draws a full-screen rectangle of one color whose opacity HOTween animates from startAlpha to
 * destAlpha over duration, then calls callback once the tween completes.
 */
using UnityEngine;
using Holoville.HOTween;

public class Fade : MonoBehaviour
{
	public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	public float startAlpha = 0.0f;
	public float destAlpha = 1.0f;
	public float duration = 1.0f;
	
	public EaseType easetype = EaseType.EaseInSine;

    public FadeCallback callback;

    Texture2D texture;
    GUIStyle style;
    float mAlpha;

	void Start ()
	{
		texture = new Texture2D (1, 1);
		texture.SetPixel (0, 0, color);
		texture.Apply ();

		style = new GUIStyle ();
        style.normal.background = texture;

        mAlpha = startAlpha;

        // HOTween finds the Alpha property by its name, so renaming that property stops the fade.
        TweenParms parms = new TweenParms ().Prop ("Alpha", destAlpha).AutoKill (true).OnComplete (OnTweenCallback).Ease (easetype).Loops (1);
        HOTween.To (this, duration, parms);
	}

    void OnGUI ()
    {
        // Higher GUI.depth values draw behind lower ones, so GUI with a smaller depth stays
        // visible over the fade.
        GUI.depth = 100;
        Color col = GUI.color;
		col.a = mAlpha;
		GUI.color = col;

        GUI.Label (new Rect (0, 0, Screen.width, Screen.height), string.Empty, style);
    }
	
	public float Alpha {
		get {
			return mAlpha;
		}
		set {
			mAlpha = value;
		}
	}
	
	private void OnTweenCallback() {
		if (callback != null) {
			callback();
		}
	}
}
