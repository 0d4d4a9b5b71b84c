/*
 * Draws the in-game heads-up display with immediate-mode GUI: remaining shots as ball icons, a
 * column of bone slots filled by the catch count, pause, reload and fullscreen buttons, score and
 * high score, and a frame around the picture-in-picture camera when it is active. OnStart must run
 * before OnGUI, because it finds PlayerState, CameraPiPManager and CharacterControl, builds the
 * prefab-to-texture map and computes hudRatio, the scale applied to every size.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUD : BehaviourBase
{
	public Texture			mBallTexture;
	public Texture			mBoneTexture;
	public Texture			mBoneBackTexture;
	public Texture			cameraPipFrameTexture;

	private PlayerState		mPlayerState;

	public GUIStyle			buttonPauseStyle;
	public GUIStyle			buttonReloadStyle;
	public GUIStyle			buttonFullscreenStyle;
	public	GUIStyle		scoreStyle;
	public GUIStyle			scoreTitleStyle;

	private PauseMenu		pauseMenu;
	private CameraPiPManager cameraPipManager;

	public GameObject[]		ballPrefabs;
	public Texture[]		ballPrefabsTexture;

	public float			ballOffset = 50.0f;

	private CharacterControl player;

	/// <summary>
	/// Filled in OnStart by pairing ballPrefabs and ballPrefabsTexture by index, so the texture
	/// array must be at least as long, and a duplicate prefab makes Add throw.
	/// </summary>
	private Dictionary<GameObject, Texture> ballPrefabsTextureMap;

	public AudioClip		buttonSound;
	
	void Awake ()
	{
		pauseMenu = GetComponentInChildren<PauseMenu> ();
	}

	/// <summary>
	/// Scale factor for HUD sizes; it stays 1 until OnStart derives it from the screen size and
	/// DPI.
	/// </summary>
	float hudRatio = 1.0f;

	void OnStart ()
	{
		mPlayerState = FindObjectOfType (typeof(PlayerState)) as PlayerState;
		cameraPipManager = FindObjectOfType (typeof(CameraPiPManager)) as CameraPiPManager;
		player = FindObjectOfType (typeof(CharacterControl)) as CharacterControl;
		
		ballPrefabsTextureMap = new Dictionary<GameObject, Texture> ();
		for (int i = 0; i < ballPrefabs.Length; i++) {
			GameObject prefab = ballPrefabs [i];
			ballPrefabsTextureMap.Add (prefab, ballPrefabsTexture [i]);
		}

		// Physical diagonal in inches; e.g. 1920x1080 at 326 dpi gives about 2203 / 326 ≈ 6.76,
		// which takes the middle branch, so hudRatio = 326 / 132 ≈ 2.47.
		float diagonalInches = Mathf.Sqrt (Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;

		if (diagonalInches < 6.0f) {
			hudRatio = 0.6f * Screen.dpi / 132.0f;
		} else if (diagonalInches < 12.0f) {
			hudRatio = 1.0f * Screen.dpi / 132.0f;
		} else {
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
				hudRatio = 0.5f;
			else
				hudRatio = 1.0f;
		}

		// Font sizes follow hudRatio; at a ratio of 1 the title is 18 and the score 30.
		scoreTitleStyle.fontSize = (int)(12f * hudRatio * 1.5f);
		scoreStyle.fontSize = (int)(20f * hudRatio * 1.5f);
	}
	
	void OnGUI ()
	{
		int w = Screen.width;
		int h = Screen.height;
		
		float x1 = 0;
		
		float itemw = 64.0f * hudRatio;
		float itemh = 64.0f * hudRatio;
		
		// Draws RemainingShots − 1 icons, taking prefabs from the player's list counting back from
		// its last entry, spaced ballOffset * hudRatio apart and 10 px above the bottom edge.
		for (int i = 0; i < mPlayerState.RemainingShots - 1; i++) {
			Texture ballTexture = GetBallTexture (player.GetBallPrefab (player.ballPrefabs.Length - 1 - i));
			
			itemw = ballTexture.width * hudRatio;
			itemh = ballTexture.height * hudRatio;
			
			GUI.DrawTexture (new Rect (x1 + i * (ballOffset * hudRatio), h - itemh - 10.0f, itemw, itemh), ballTexture);
		}
		
		float texWidth = mBoneTexture.width * hudRatio;
		float texHeight = mBoneTexture.height * hudRatio;
		float delta = 30.0f * hudRatio;
		
		// With x1 at −30 each bone slot steps up by texHeight − 30, so the slots overlap by 30 px,
		// and the column starts 30 px further right and down.
		x1 = -30.0f;
		
		float x = w - x1 - texWidth - delta;
		float y = h - x1 - texHeight - 25.0f;
		
		for (int i = 0; i < LevelState.Inst.NumBones; i++) {
			GUI.DrawTexture (new Rect (x, y - i * (x1 + texHeight), texWidth, texHeight), mBoneBackTexture);
			// Every bone gets a background slot; the first CatchedBones slots, counted from the
			// bottom, also get the filled bone on top.
			if (i < mPlayerState.CatchedBones) {
				GUI.DrawTexture (new Rect (x, y - i * (x1 + texHeight), texWidth, texHeight), mBoneTexture);
			}
		}
		
		itemw = buttonPauseStyle.normal.background.width * hudRatio;
		itemh = buttonPauseStyle.normal.background.height * hudRatio;
				
		x1 = 5.0f * hudRatio;
		
		// The three buttons run leftward from the top-right corner, each moved by its width plus
		// the margin x1; all use the pause style's background size.
		Rect r = new Rect (Screen.width - itemw - x1, x1, itemw, itemh);
		if (GUI.Button (r, string.Empty, buttonPauseStyle)) {
			// The pause menu fades in only when TogglePause returns true.
			if (Game.Inst.TogglePause ()) {
				pauseMenu.FadeIn ();
			}
			AudioManager.Inst.PlayClip (buttonSound);
		}
		
		r.x -= itemw + x1;
		
		if (GUI.Button (r, string.Empty, buttonReloadStyle)) {
			// Loading priority is restored and the music stopped before the current level is
			// reloaded.
			SceneManager.Inst.RestoreLoadingPriority ();
			AudioManager.Inst.StopMusic ();
			SceneManager.Inst.GoToCurrentLevel (false);
			AudioManager.Inst.PlayClip (buttonSound);
		}
		
		r.x -= itemw + x1;
		
		if (GUI.Button (r, string.Empty, buttonFullscreenStyle)) {
			Game.Inst.ToggleFullscreen ();
			AudioManager.Inst.PlayClip (buttonSound);
		}
		
		itemw = 64.0f * hudRatio;
		itemh = 64.0f * hudRatio;
		
		x1 = 0;
		
		r = new Rect (30.0f, 2.0f, itemw, itemh);
		GUIUtil.DrawOutline (r, "SCORE", scoreTitleStyle, Color.black);
		
		// Each value is drawn 12 * hudRatio below its title, in the same rect.
		r.y += 12.0f * hudRatio;
		
		GUIUtil.DrawOutline (r, ((int)PlayerState.Inst.Score).ToString (), scoreStyle, Color.black);
		
		itemw = 64.0f * hudRatio;
		itemh = 64.0f * hudRatio;
		
		x1 = 0;
		
		r = new Rect (Screen.width * 0.5f - itemw * 0.5f, 2.0f, itemw, itemh);
		GUIUtil.DrawOutline (r, "HI-SCORE", scoreTitleStyle, Color.black);
		
		r.y += 12.0f * hudRatio;
		
		GUIUtil.DrawOutline (r, ((int)PlayerState.Inst.HighScore).ToString (), scoreStyle, Color.black);
		
		
		// The frame is drawn in a 600x400 scaled GUI space. ScreenRect is treated as a fraction of
		// the screen, and y is flipped to a top-left origin; e.g. y 0.1 and height 0.2 give 40 and
		// 80, flipped to 400 − 40 − 80 = 280, then moved 8 up and left with a fixed 170x116 size.
		if (cameraPipManager != null && cameraPipManager.Active) {
			float guiWidth = 600;
			float guiHeight = 400;
			
			GUIUtil.Scale ((int)guiWidth, (int)guiHeight, false);
	
			x1 = 8;
		
			Rect pipRect = cameraPipManager.ScreenRect;
		
			pipRect.x *= guiWidth;
			pipRect.width *= guiWidth;
			pipRect.height *= guiHeight;
			pipRect.y *= guiHeight;
		
			pipRect.y = guiHeight - pipRect.y - pipRect.height;
		
			pipRect.x -= x1;
			pipRect.y -= x1;
			
			pipRect.width = 170;
			pipRect.height = 116;
		
			GUI.DrawTexture (pipRect, cameraPipFrameTexture);
		}
	}
	
	/// <summary>
	/// Draws the texture at w by h pixels, centered on the screen.
	/// </summary>
	void DrawCenteredTexture (Texture texture, int w, int h)
	{
		GUI.DrawTexture (new Rect (Screen.width * 0.5f - w * 0.5f, Screen.height * 0.5f - h * 0.5f, w, h), texture);
	}
	
	/// <summary>
	/// Throws KeyNotFoundException for a prefab that was not in ballPrefabs when OnStart built the
	/// map.
	/// </summary>
	Texture GetBallTexture (GameObject prefab)
	{
		return ballPrefabsTextureMap [prefab];
	}
}
