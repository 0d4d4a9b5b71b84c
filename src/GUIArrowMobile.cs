/*
 * Turns an on-screen arrow into a movement control: Unity mouse events on its collider set the
 * player's move input to -1 for a left arrow, to 1 otherwise, and back to 0. Visual feedback
 * either scales the object or swaps its texture, as chosen in SetButtonTexture. The arrow hides
 * itself at Start unless the player takes mobile input, and only reacts while buttonActive is true.
 */
using UnityEngine;

public class GUIArrowMobile : MonoBehaviour
{
	public ArrowDirection arrow;
	
    public ButtonTextures textures;
    ButtonState state;
	
	public Texture mainTexture;

	public Vector3 scaleNormal = Vector3.one;
	public float scaleOffset = 0.1f;
	
	CharacterControl player;
	
	private bool buttonActive = true;

    protected void SetButtonTexture (ButtonState state)	
	{
        if (mainTexture != null) {
			// With scaleNormal (1,1,1) and scaleOffset 0.1, hover gives 1.1 and armed gives 0.9 on
			// each axis.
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
    
    public void Start ()
    {
        SetState (ButtonState.normal);
		player = (CharacterControl) GameObject.FindObjectOfType(typeof(CharacterControl));
		
		// The arrow stays active only when the player takes mobile input.
		gameObject.SetActive(player.input is MobilePlayerInput);
	}

	public virtual void OnMouseEnter ()
	{
		if(buttonActive) {
        	SetState (ButtonState.hover);
			// Movement starts on hover, not only on press.
			if(arrow == ArrowDirection.left) {
				player.input.SetMove(-1);
			} else {
				player.input.SetMove(1);
			}
		}
	}
	
	public void OnMouseExit()
	{
		if(buttonActive) {
			SetState (ButtonState.normal);
			player.input.SetMove(0);    
		}
	}
	
	public void OnMouseDown()
	{
		if(buttonActive) {
			SetState (ButtonState.armed);
			if(arrow == ArrowDirection.left) {
				player.input.SetMove(-1);
			} else {
				player.input.SetMove(1);
			}
		}
	}
	
	public void OnMouseUpAsButton()
	{
		if(buttonActive) {
			SetState (ButtonState.hover);
			player.input.SetMove(0);    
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
