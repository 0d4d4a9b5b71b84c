/*
 * Hands itself to AudioManager at Start, optionally after stopping earlier music, and follows the
 * main camera every frame.
 */
using UnityEngine;

public class Music : MonoBehaviour
{
	public bool stopPreviousMusic = false;
	
	private void Start()
	{
		if(stopPreviousMusic) {
			AudioManager.Inst.StopMusic();
		}
		AudioManager.Inst.PlayMusic(this);
	}
	
	private void Update()
	{
		transform.position = Camera.main.transform.position;
	}
}
