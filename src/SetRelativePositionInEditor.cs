/*
 * In the editor only, outside play mode, keeps the object at screenPos in viewport coordinates of
 * GUIPlaneCamera at distance 1, the same placement GUIPlaneElement applies at runtime.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetRelativePositionInEditor : MonoBehaviour
{
    public Vector2 screenPos;

    private Camera menuCamera;

    private void Start ()
    {
        GameObject camObj = GameObject.Find ("GUIPlaneCamera");
        if (camObj != null ) {
            menuCamera = camObj.GetComponent<Camera> ();
        }
    }

    void Update ()
    {
        if (menuCamera != null && !Application.isPlaying && transform.position != menuCamera.ViewportToWorldPoint (new Vector3 (screenPos.x, screenPos.y, 1))) {
            transform.position = menuCamera.ViewportToWorldPoint (new Vector3 (screenPos.x, screenPos.y, 1));
        }
    }
}
