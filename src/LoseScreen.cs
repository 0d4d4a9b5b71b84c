/*
 * Wires the lose screen's menu and restart buttons and plays the lose clip at the main camera when
 * the screen starts; each handler plays the click sound and then changes scene.
 */
using UnityEngine;

public class LoseScreen : BehaviourBase
{
	public AudioClip clip;
	public AudioClip buttonSound;
	
	public void OnStart ()
	{
		GUIUtil.AddPlaneButton (transform.Find ("btn_menu").gameObject, gameObject, "OnButtonMenu", new Vector3 (4.0f, 0.5f, 0.5f));
		GUIUtil.AddPlaneButton (transform.Find ("btn_restart").gameObject, gameObject, "OnButtonAgain", new Vector3 (4.0f, 0.5f, 0.5f));

		AudioManager.Inst.PlayClipAt (clip, Camera.main.transform.position);
	}
	
	/// <summary>
	/// Turns a plane into a button that sends message to this object, adds a MeshCollider and uses
	/// the plane's current main texture as the normal state.
	/// </summary>
	private void AddButton (GameObject original, string message)
	{
		GUIPlaneButton b = original.AddComponent<GUIPlaneButton> ();
		
		b.useScreenPos = false;
		b.messagee = gameObject;
		b.message = message;
		original.AddComponent<MeshCollider> ();
		
		ButtonTextures textures = new ButtonTextures ();
		textures.normal = original.renderer.material.mainTexture;
		b.textures = textures;
	}
	
	private void OnButtonMenu ()
	{
		AudioManager.Inst.PlayClip (buttonSound);
		SceneManager.Inst.GoToMenu ();
	}
	
	private void OnButtonAgain ()
	{
		AudioManager.Inst.PlayClip (buttonSound);
		SceneManager.Inst.GoToCurrentLevel (false);
	}
}
