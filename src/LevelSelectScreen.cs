/*
 * Builds the level-select screen for the current scene: unlocked levels become plane buttons with
 * star-count textures, and the remaining slots up to 18 show a lock. OnStart initialises the
 * ResolutionTextureLoader first, because its Prefix picks the texture folder. OnGUI draws level
 * numbers in a 1200x800 design space and, while the pointer is over a level, that level's high
 * score. Hover state comes from OnLevelOver and OnLevelOut, and a click starts loading its level
 * only once.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(ResolutionTextureLoader))]
public class LevelSelectScreen : BehaviourBase
{
	private Transform[]		levelBtns;
	
	public int border = 1;
	
	public Vector2	numStart;
	public Vector2	numOffset;
	
	/// <summary>
	/// Maps button names ("level1", "level2", …) to levels, so the button callbacks find their
	/// level by button.name.
	/// </summary>
	private Dictionary<string, Level>	levelsByButtonName;
	
	public GUIStyle		levelNumStyle;
	public GUIStyle		hiscoreStyle;
	
	/// <summary>
	/// Level under the pointer, or null; it decides whether the high-score label is drawn.
	/// </summary>
	private Level levelOver;

	public AudioClip buttonSound;
	
	void OnStart ()
	{
		GUI.depth = 100;

		ResolutionTextureLoader loader = GetComponent<ResolutionTextureLoader> ();
		// Must come before the Resources.Load calls below, since Prefix reads the resolution that
		// Init chooses.
		loader.Init ();

		GUIUtil.AddPlaneButton (transform.Find ("btn_back").gameObject, gameObject, "OnButtonBack", new Vector3 (2, 0.25f, 0.25f));
		
		Scene	scene = SceneManager.Inst.CurrentScene;
		
		levelsByButtonName = new Dictionary<string, Level> ();
		
		// The loop below is inclusive, so a value of 2 makes levels 0–2 buttons level1–level3;
		// debug builds unlock every level of the scene.
		int numLevels = GameSave.Inst.GetLastUnlockedLevel (scene.Name);
		
		if (Debug.isDebugBuild) {
			numLevels = scene.LevelCount - 1;
		}
		
		levelBtns = new Transform[numLevels + 1];
		
		Texture tex_locked = Resources.Load (loader.Prefix + "levelselection_locked") as Texture;
		Texture tex_stars_0 = Resources.Load (loader.Prefix + "levelselection_stars0") as Texture;
		Texture tex_stars_1 = Resources.Load (loader.Prefix + "levelselection_stars1") as Texture;
		Texture tex_stars_2 = Resources.Load (loader.Prefix + "levelselection_stars2") as Texture;
		Texture tex_stars_3 = Resources.Load (loader.Prefix + "levelselection_stars3") as Texture;
		
		int count = 0;
		
		int levelNum = 0;
		for (; levelNum <= numLevels; levelNum++) {
			Level level = scene.GetLevel (levelNum);
			level.Stars = GameSave.Inst.GetStars (scene.Name, levelNum);
			
			// Button names are one-based: level index 0 uses "level1".
			string goName = "level" + (levelNum + 1);
			Transform go = transform.Find (goName);
			
			levelsByButtonName.Add (goName, level);
			levelBtns [count] = go;
							
			GUIPlaneButton btn = GUIUtil.AddPlaneButton (go.gameObject, gameObject, "OnLevelButton", new Vector3 (0.45f, 0.45f, 0.45f));
			btn.messageOver = "OnLevelOver";
			btn.messageOut = "OnLevelOut";
			
			count++;
			
			// The first child shows the stars; any saved count other than 1–3 falls back to the
			// zero-star texture.
			Transform child = go.GetChild (0);
			
			Texture t = null;
			
			if (level.Stars == 1)
				t = tex_stars_1;
			else if (level.Stars == 2)
				t = tex_stars_2;
			else if (level.Stars == 3)
				t = tex_stars_3;
			else
				t = tex_stars_0;

			child.renderer.material.mainTexture = t;
		}
		
		// Locked
		for (; levelNum<18; levelNum++) {
			// Slots from the first locked level up to "level18" get the locked texture and a
			// hidden star child; when numLevels is 17 or more this loop does not run.
			string goName = "level" + (levelNum + 1);
			Transform go = transform.Find (goName);
			
			go.renderer.material.mainTexture = tex_locked;
			
			Transform child = go.GetChild (0);
			child.renderer.enabled = false;
		}
		
		// Cleared here so the first level click after the screen starts is accepted.
		clickHack = false;
	}
	
	private bool clickHack;
	
	private void OnGUI ()
	{   
		int itemsPerLine = 6;
					
		int w = 100;
		int h = 100;
				
		float designWidth = 1200;
		float designHeight = 800;

		GUIUtil.Scale((int)designWidth, (int)designHeight, true);
		
		for (int i = 0; i < levelBtns.Length; i++)
		{
			// Six numbers per row; e.g. i = 7 sits in column 1, row 1, at numStart + numOffset.
			Vector2 numpos = new Vector3 (numStart.x + (i % itemsPerLine) * numOffset.x, numStart.y + (i / itemsPerLine) * numOffset.y, 0);
			
			GUI.Label (new Rect (numpos.x, numpos.y, w, h), (i + 1).ToString (), levelNumStyle);
		}
				
		if (levelOver != null) {
			string hiscore = "HI-SCORE: " + GameSave.Inst.GetHighScore (levelOver.Scene.Name, levelOver.Num);
			GUI.Label (new Rect (designWidth / 2 - 50, designHeight - 100 - 10, 300, 100), hiscore, hiscoreStyle);
		}
	}
	
	private void OnButtonBack ()
	{
		SceneManager.Inst.GoToMenu ();
		AudioManager.Inst.PlayClip (buttonSound);
	}
	
	private void OnLevelButton (GUIPlaneButton button)
	{			
		// Later clicks are ignored once a level load has begun, so the load and click sound happen
		// only once.
		if (!clickHack) {
			Level level = levelsByButtonName [button.name];
			
			AudioManager.Inst.StopMusic ();
			
			SceneManager.Inst.GoToLevel (level);
			AudioManager.Inst.PlayClip (buttonSound);
			clickHack = true;
		}
	}
	
	private void OnLevelOver (GUIPlaneButton button)
	{			
		Level level = levelsByButtonName [button.name];
		
		levelOver = level;
	}
	
	private void OnLevelOut (GUIPlaneButton button)
	{			
		Level level = levelsByButtonName [button.name];
		
		// Clears only when leaving the level currently shown, so an Over on a new button that
		// arrives before the old button's Out is not undone.
		if (level == levelOver)
			levelOver = null;
	}
}
