/*
 * Positions itself like any plane element, then puts mTexture on its renderer.
 */
using UnityEngine;

public class GUIPlaneImage : GUIPlaneElement
{
    public Texture mTexture;
    
    public override void Start ()
    {
        base.Start();
        renderer.material.mainTexture = mTexture;
    }
}
