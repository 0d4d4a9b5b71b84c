/*
 * Places a GUI element in front of the camera named GUIPlaneCamera, using viewport coordinates
 * where (0,0) is bottom-left and (1,1) is top-right, at distance 1. Changing x, y or screenPos
 * only marks the position dirty; LateUpdate then moves the object once per frame.
 */
using UnityEngine;

public class GUIPlaneElement : MonoBehaviour
{
    public bool useScreenPos = true;
	
	private Vector2 mScreenPos;
    private bool mWorldPosDirty;
    private Camera mCamera;
	
	public LayerMask layerMask;
	
	private Vector2 mSize;
	
	public virtual void Start ()
    {
        if (useScreenPos) {		
			// With useScreenPos set, the object needs a SetRelativePositionInEditor component,
			// whose edited position becomes the starting one.
			mScreenPos = GetComponent<SetRelativePositionInEditor>().screenPos;
        }
        mCamera = GameObject.Find ("GUIPlaneCamera").GetComponent<Camera>();
        SetWorldPos ();
    }

    private void SetWorldPos ()
    {
        if (useScreenPos) {
            transform.position = mCamera.ViewportToWorldPoint (new Vector3 (mScreenPos.x, mScreenPos.y, 1));

        }
        mWorldPosDirty = false;
    }
    
    public bool HitTest (Vector2 pos)
    {
        Ray ray = mCamera.ScreenPointToRay (pos);
		RaycastHit hit;
		// Counts as a hit only when the nearest collider on layerMask along the ray is this
		// object's own.
		return Physics.Raycast (ray, out hit, Mathf.Infinity, layerMask.value) && hit.collider == collider;
    }
    
    public virtual void LateUpdate ()
    {
        // world pos changed: screen pos of this object has changed somewhere in code 
        if (mWorldPosDirty) {
            SetWorldPos ();
        }
    }

    public Vector2 screenPos {
        get {
            return mScreenPos;
        }
        set {
            mScreenPos = value;
            mWorldPosDirty = true;
        }
    }
    
    public float x {
        get {
            return mScreenPos.x;
        }
        set {
            mScreenPos.x = value;
            mWorldPosDirty = true;
        }
    }

    public float y {
        get {
            return mScreenPos.y;
        }
        set {
            mScreenPos.y = value;
            mWorldPosDirty = true;
        }
    }

    public Vector2 Size {
        get {
			// Half the view height equals orthographicSize, so with size 5, aspect 1.6 and
			// lossyScale (2,1) this gives (0.125, 0.1) of the viewport.
			float v = 0.5f / mCamera.orthographicSize;
			mSize.x = transform.lossyScale.x * v / mCamera.aspect;
			mSize.y = transform.lossyScale.y * v;
			return mSize;
		}
    }
}
