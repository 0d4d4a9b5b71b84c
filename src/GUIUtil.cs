/*
 * Static GUI helpers: an outlined label, a runtime way to turn a textured object into a
 * GUIPlaneButton, and a GUI.matrix that scales immediate-mode GUI laid out for a fixed resolution.
 */
using UnityEngine;

public class GUIUtil
{
	public static void DrawOutline (Rect position, string text, GUIStyle style, Color outColor, int border = 1)
	{
        Color textColor = style.normal.textColor;
        style.normal.textColor = outColor;
        
        int i;
        
        // Draws the text in outColor shifted 1 to border pixels left, right, up and down,
        // resetting the position after each pass, then draws the real text on top with the style's
        // color restored.
        for ( i=0; i<border; i++) {
            position.x -= 1;
            GUI.Label (position, text, style);
        }
        position.x += border;
        for ( i=0; i<border; i++) {
            position.x += 1;
            GUI.Label (position, text, style);
        }
        position.x -= border;
        
        for ( i=0; i<border; i++) {
            position.y -= 1;
            GUI.Label (position, text, style);
        }
        position.y += border;
        for ( i=0; i<border; i++) {
            position.y += 1;
            GUI.Label (position, text, style);
        }
		position.y -= border;
		
        style.normal.textColor = textColor;
        GUI.Label (position, text, style);
	}
	
	public static GUIPlaneButton AddPlaneButton(GameObject original, GameObject messagee, string message, Vector3 scale) {
		GUIPlaneButton button = original.AddComponent<GUIPlaneButton> ();
		// The button stays where the object is, gets a MeshCollider for mouse events, and scales
		// rather than swapping textures because mainTexture is set.
		button.useScreenPos = false;
		button.messagee = messagee;
		button.message = message;
		
		original.AddComponent<MeshCollider>();
		
		button.mainTexture = original.renderer.material.mainTexture;
		
		button.scaleNormal = scale;
		
		return button;
	}
    
    public static void Scale (int fixedScreenWidth, int fixedScreenHeight, bool keepAspect)
    {
        // With a fixed 1024x768, a 1920x1080 screen and keepAspect, both axes scale by 1.40625 and
        // the two translations move fixed x 512 to screen x 960, centering the layout; without
        // keepAspect, x scales by 1.875.
        float scaleY = (float) Screen.height / fixedScreenHeight;
        float scaleX = keepAspect ? scaleY : ((float) Screen.width / fixedScreenWidth);

        Vector2 offset = Vector3.zero;
        if (keepAspect) {
          offset.x = Screen.width * 0.5f;
        }
        Matrix4x4 matrix = Matrix4x4.TRS (offset, Quaternion.identity, new Vector3 (scaleX, scaleY, 1));

        if (keepAspect) {
            matrix = matrix * Matrix4x4.TRS (new Vector3 (-fixedScreenWidth * 0.5f, 0, 0), Quaternion.identity, Vector3.one);
        }
        GUI.matrix = matrix;

    }
}
