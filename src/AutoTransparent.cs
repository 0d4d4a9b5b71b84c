/*
 * Makes the object's renderer see-through while BeTransparent keeps being called (ClearSight calls
 * it every physics step while the object stays in its trigger), and restores the original colour
 * once the calls stop for longer than restoreDelay.
 */
using UnityEngine;

public class AutoTransparent : MonoBehaviour
{
	public float alpha = 0.3f;
	public float restoreDelay = 0.1f;

	private bool mTransparent = false;
	private float mLastCall;
	private Color mOriginalColor;

	public void BeTransparent()
	{
		mLastCall = Time.time;
		if (!mTransparent && renderer != null)
		{
			mTransparent = true;
			mOriginalColor = renderer.material.color;
			Color c = mOriginalColor;
			c.a = alpha;
			renderer.material.color = c;
		}
	}

	void Update()
	{
		if (mTransparent && Time.time - mLastCall > restoreDelay)
		{
			mTransparent = false;
			renderer.material.color = mOriginalColor;
		}
	}
}
