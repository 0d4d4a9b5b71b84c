/*
 * Maps each ButtonState to its texture; any other state yields null, which the buttons treat as
 * keeping the current texture.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonTextures
{
    public Texture normal;
    public Texture hover;
    public Texture armed;
    
    public Texture this [ButtonState state] {
        get {
            switch (state) {
            case ButtonState.normal:
                return normal;
            case ButtonState.hover:
                return hover;
            case ButtonState.armed:
                return armed;
            default:
                return null;
            }
        }
    }
}
