/*
 * Shows a picture-in-picture camera while the Sneaker jumps and hides it 0.7 seconds after the
 * jump ends. Update polls Sneaker.IsJumping each frame. During a jump the camera is active unless
 * the game is paused. Afterwards a single delayed Invoke turns it off. Active and ScreenRect
 * expose the camera's current state and viewport rect.
 */
using UnityEngine;
using Holoville.HOTween;

public class CameraPiPManager : MonoBehaviour
{
	public Transform sneaker;
	public GameObject cameraSneaker;
	Transform slam;
	GameObject cameraSlam;

	Sneaker snScript;

	/// <summary>
	/// Set once the delayed turn-off has been queued, so that later non-jumping frames don't queue
	/// more Invoke calls; it is cleared whenever a jump is seen again.
	/// </summary>
	bool alreadySendOffOrder = false;

	void Start ()
	{
		snScript = sneaker.GetComponent<Sneaker>();
	}

	void Update ()
	{
		if (snScript.IsJumping)
		{
			cameraSneaker.SetActive(!Game.Inst.Paused);
			alreadySendOffOrder = false;
		}
		else if (cameraSneaker.activeSelf && !alreadySendOffOrder)
		{
			alreadySendOffOrder = true;
			Invoke("OffCameraSneaker", 0.7f);
		}
	}

	void OffCameraSneaker()
	{
		cameraSneaker.SetActive(false);
	}

	public bool Active
	{
		get
		{
			return cameraSneaker.activeSelf;
		}
	}

	public Rect ScreenRect
	{
		get
		{
			return cameraSneaker.camera.rect;
		}
	}
}
