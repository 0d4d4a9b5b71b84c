/*
 * A clickable plane that reports pointer events by sending named messages to messagee: messageOver
 * on enter, messageOut on exit and message on a completed click, each with the button as argument.
 * It shows hover and armed states the same way as the arrow, by scale when mainTexture is set or
 * by texture swap otherwise. After every click it invokes a click effect that all buttons share
 * through static fields.
 */
using UnityEngine;

[AddComponentMenu("GUI/GUIPlaneButton")]
public class GUIPlaneButton : GUIPlaneElement
{
	public GameObject messagee;
    public ButtonTextures textures;
    ButtonState state;
	
	public Texture mainTexture;

    public string message = string.Empty;
    public string messageOver = string.Empty;
    public string messageOut = string.Empty;
	
    /// <summary>
    /// These fields are static, so one SetClickFxData call sets the click effect for every button.
    /// </summary>
    static BehaviourBase mClickFxObject;
    static string mClickMethod;
	
	public Vector3 scaleNormal = Vector3.one;
	public float scaleOffset = 0.1f;
	
	private bool buttonActive = true;

	public static void SetClickFxData (BehaviourBase aClickFxObject, string aClickMethod)
	{
        mClickFxObject = aClickFxObject;
        mClickMethod = aClickMethod;
    }

    protected virtual void SetButtonTexture (ButtonState state)
	{
        if (mainTexture != null) {
			var scale = Vector3.zero;
			switch(state) {
			case ButtonState.normal:
				scale = scaleNormal;
				break;
			case ButtonState.hover:
				scale = scaleNormal * (1.0f + scaleOffset);
				break;
			default:
				scale = scaleNormal * (1.0f - scaleOffset);
				break;
			}
			
			gameObject.transform.localScale = scale;
		} else if (textures != null && textures [state] != null) {
			renderer.material.mainTexture = textures [state];	
		}
    }
	
	public void SetEnabled(bool enabled) {
		buttonActive = enabled;
	}

	public ButtonState State {
		get {
			return state;
		}
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset; this points messages
    /// at the button's own object.
    /// </summary>
    public virtual void Reset () {
		messagee = gameObject;
		message = string.Empty;
		messageOut = string.Empty;
		messageOver = string.Empty;
	}
	
	public override void Start ()
    {
        base.Start ();
        SetButtonTexture (ButtonState.normal);

	}

    public virtual void OnEnable ()
    {
        // Setting state directly first makes a button that was disabled while hovered or pressed
        // come back showing normal.
        state = ButtonState.normal;
        SetButtonTexture (ButtonState.normal);
    }
    
    public virtual void OnMouseEnter ()
	{
		if(buttonActive) {
            Send (messageOver);
        	SetState (ButtonState.hover);
		}
    }

    public virtual void OnMouseExit ()
	{
		if(buttonActive) {
	        Send (messageOut);
	        SetState (ButtonState.normal);
		}
    }

    public virtual void OnMouseDown ()
	{
		if(buttonActive) {
    	    SetState (ButtonState.armed);
		}
    }

    public virtual void OnMouseUpAsButton ()
	{
		if(buttonActive) {
	        Send (message);
	        SetState (ButtonState.hover);

	        if (mClickFxObject != null && mClickMethod != null) {
	            mClickFxObject.Invoke (mClickMethod, 0);
	        }
    	}
    }

    private void Send (string message)
    {
        // Null or empty message names are skipped, so leaving one blank turns off that event.
        if (messagee != null && message != null && message != string.Empty) {
            messagee.SendMessage (message, this);
        }
    }

    private void SetState (ButtonState aState)
    {
        if (aState != state) {
            state = aState;
            SetButtonTexture (state);
        }
    }
}
