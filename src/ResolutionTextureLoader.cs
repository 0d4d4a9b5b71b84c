/*
 * Swaps the main textures of all child renderers for the versions that suit the closest GUI
 * resolution, loaded from Resources under folder/resolution-name/. Init picks the resolution if
 * none is set yet, and Update reloads when the screen size changes. Other components call Init
 * before they use Prefix or SetTexture.
 */
using UnityEngine;

public class ResolutionTextureLoader : MonoBehaviour
{
	public string	folder;
	
	private int mScreenWidth;
	private int mScreenHeight;
	private ResolutionDesc[]	resolutions;
	
	private ResolutionDesc mResolutionDesc;
	
	private void	Start ()
	{
		// Clearing first makes Start pick a resolution and reload even if another component
		// already called Init.
		mResolutionDesc = null;
		Init ();
	}

	public void Init ()
	{
		// The guard lets several callers call Init without reloading each time.
		if (mResolutionDesc == null)
		{
			mScreenWidth = Screen.width;
			mScreenHeight = Screen.height;

			resolutions = Game.Inst.GetGUIResolutions ();

			LoadTextures (mScreenWidth, mScreenHeight);
		}
	}

	void Update ()
	{
		int w = Screen.width;
		int h = Screen.height;
		
		if (w != mScreenWidth || h != mScreenHeight) {
			LoadTextures (w, h);
		}

		mScreenWidth = Screen.width;
		mScreenHeight = Screen.height;
	}
	
	private void	LoadTextures (int width, int height)
	{
		ResolutionDesc closest = GetClosestResolution (width, height);
		
		// Nothing reloads when a resize still picks the same resolution.
		if (closest != null && closest != mResolutionDesc)
		{
			mResolutionDesc = closest;
			
			Renderer[] renderers = GetComponentsInChildren<Renderer> (true);
			
			foreach (Renderer r in renderers) {
				if (r.material != null && r.material.mainTexture != null)
				{
					// Keeps the current texture's name under the new prefix, so every resolution
					// folder must hold textures with the same names.
					r.material.mainTexture = Resources.Load(Prefix + r.material.mainTexture.name) as Texture;
				}
			}
			
			Resources.UnloadUnusedAssets();
		}
	}

	public void SetTexture (GameObject obj, string texture)
	{
		Renderer r = obj.renderer;
		
		// Only renderers that already have a main texture are changed.
		if (r.material != null && r.material.mainTexture != null)
		{
			r.material.mainTexture = Resources.Load(Prefix + texture) as Texture;
		}
		
		Resources.UnloadUnusedAssets();
	}

	public string Prefix
	{
		// Needs Init to have chosen a resolution; while mResolutionDesc is null this throws
		// NullReferenceException.
		get {	return folder + "/" + mResolutionDesc.name + "/"; }
	}

	/// <summary>
	/// Linear search for the smallest GetDifference; on a tie the earlier entry stays, and a null
	/// or empty list gives null.
	/// </summary>
	private ResolutionDesc GetClosestResolution (int width, int height)
	{
		if (resolutions != null && resolutions.Length > 0) {
			ResolutionDesc closest = resolutions [0];
			
			long currDifference = closest.GetDifference (width, height);
			
			for (int i = 1; i < resolutions.Length; i++) {
				ResolutionDesc other = resolutions [i];
				long diff = other.GetDifference (width, height);
				
				if (diff < currDifference) {
					currDifference = diff;
					closest = other;
				}
			}
			
			return closest;
		}
		
		return null;
	}

}
