/*
 * The menu side through the host's scenes: start and loading, main menu, level select,
 * transitions, comics, audio settings, resolution textures and the title's entrance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Drawn matches a recorded draw call by its text and DrawnStyle by its style; Stars reads the
	/// renderer of a level button's first child.
	/// </summary>
	static bool Drawn(string text) { return GUI.Drawn.Any(d => d.text == text); }
	static bool DrawnStyle(string style) { return GUI.Drawn.Any(d => d.style == style); }
	static Renderer Stars(string level) { return GameObject.Find(level).transform.GetChild(0).renderer; }

	[Fact]
	public void StartShowsTheMenuAndEachLoadRunsAlone()
	{
		Session session = Play.Start();
		Assert.Contains("btn_play, btn_clear, btn_story", session.Run("frames 1"));
		Assert.Equal("MenuScreen", Engine.LoadedScene);
		Assert.True(DrawnStyle("btn_fullscreen"));

		Game.Inst.Paused = true;
		// With Game paused, btn_play shows the Loading label in the same run and loads the level
		// select. btn_back one frame later leaves it loaded while the loading ball has moved, so a
		// second load does not start during the first, and time still runs at scale 1.
		Assert.Contains("Label \"Loading\"", session.Run("click btn_play"));
		Assert.Equal("LevelSelectScreen", Engine.LoadedScene);
		Vector2 ball = SceneLoader.Inst.BallPos;
		session.Run("frames 1", "click btn_back");
		Assert.NotEqual(ball, SceneLoader.Inst.BallPos);
		Assert.Equal("LevelSelectScreen", Engine.LoadedScene);
		Assert.Equal(1, Time.timeScale);

		session.Run("frames 5");
		Assert.False(Drawn("Loading"));
		session.Run("click btn_back", "frames 1");
		Assert.Equal("MenuScreen", Engine.LoadedScene);
	}

	[Fact]
	public void ClearDeletesTheSaveOnYesAndKeepsItOnNo()
	{
		Session session = Play.Start();
		GameSave.Inst.SetStars("Park", 0, 3);
		GameSave.Inst.SetHighScore("Park", 0, 500);
		GameSave.Inst.SetLastUnlockedLevel("Park", 1);
		// After a round trip through the level select, the scene's first level shows the saved 3
		// stars; cancel then keeps the save, and ok clears stars, high score, unlock and current
		// level.
		session.Run("frames 1", "click btn_play", "frames 5", "click btn_back", "frames 5");
		Assert.Equal(3, SceneManager.Inst.CurrentScene.GetLevel(0).Stars);
		session.Run("click btn_clear", "frames 10", "click btn_cancel");
		Assert.Null(GameObject.Find("ClearConfirmation"));
		// Either answer closes the dialog and leaves the MenuScreen animation playing.
		Assert.True(GameObject.Find("MenuScreen").animation.isPlaying);
		Assert.Equal(3, GameSave.Inst.GetStars("Park", 0));

		session.Run("frames 60", "click btn_clear", "frames 10", "click btn_ok");
		Assert.Null(GameObject.Find("ClearConfirmation"));
		Assert.True(GameObject.Find("MenuScreen").animation.isPlaying);
		Assert.Equal(0, GameSave.Inst.GetStars("Park", 0));
		Assert.Equal(0, GameSave.Inst.GetHighScore("Park", 0));
		Assert.Equal(0, GameSave.Inst.GetLastUnlockedLevel("Park"));
		Assert.Equal(0, SceneManager.Inst.CurrentScene.CurrentLevel.Num);

		session.Run("click btn_play", "frames 5");
		Assert.Equal("levelselection_stars0", Stars("level1").material.mainTexture.name);
		Assert.Equal("levelselection_locked", GameObject.Find("level2").renderer.material.mainTexture.name);
	}

	[Fact]
	public void MusicAndEffectsButtonsToggleAndPersist()
	{
		Session session = Play.Start();
		// Taps at (944, 20) and (984, 20) switch music and effects off; both stored prefs become 0
		// and hold through Save, Reload and a new session.
		session.Run("frames 1", "tap 944 20", "tap 984 20", "frames 1");
		Assert.True(DrawnStyle("btn_music_off") && DrawnStyle("btn_fx_off"));
		Assert.Equal(0, PlayerPrefs.GetInt("AudioManager_MUSIC_ENABLED", 1));
		Assert.Equal(0, PlayerPrefs.GetFloat("AudioManager_VOLUME", 1));

		PlayerPrefs.Save();
		PlayerPrefs.Reload();
		Session.Start().Run("frames 1");
		Assert.False(AudioManager.Inst.MusicEnabled);
		Assert.True(DrawnStyle("btn_music_off") && DrawnStyle("btn_fx_off"));
	}

	[Fact]
	public void FullscreenSwitchesScreenSizeAndTextureFolder()
	{
		Session session = Play.Start();
		session.Run("frames 1", "tap 904 20");
		Assert.Equal(1920, Screen.width);
		Assert.True(Screen.fullScreen);

		session.Run("click btn_play", "frames 5");
		// Assert.Same needs the very object Resources.Load gives from the folder named by the
		// resolution: 1920x1080 after fullscreen, and 1024x768 one frame after toggling back.
		Assert.Same(Resources.Load("GUI/1920x1080/levelselection_stars0"), Stars("level1").material.mainTexture);
		Assert.Same(Resources.Load("GUI/1920x1080/levelselection_locked"), GameObject.Find("level2").renderer.material.mainTexture);

		Game.Inst.ToggleFullscreen();
		session.Run("frames 1");
		Assert.Equal(1024, Screen.width);
		Assert.Same(Resources.Load("GUI/1024x768/levelselection_stars0"), Stars("level1").material.mainTexture);
	}

	[Fact]
	public void LevelSelectShowsStarsLockedLevelsAndHiScore()
	{
		Session session = Play.Start();
		GameSave.Inst.SetLastUnlockedLevel("Park", 2);
		GameSave.Inst.SetStars("Park", 0, 3);
		GameSave.Inst.SetStars("Park", 1, 1);
		GameSave.Inst.SetHighScore("Park", 1, 1234);
		session.Run("frames 1", "click btn_play", "frames 5");

		Assert.Equal(new[] { "levelselection_stars3", "levelselection_stars1", "levelselection_stars0" },
			new[] { "level1", "level2", "level3" }.Select(l => Stars(l).material.mainTexture.name));
		// Levels 4 and 18 stand for the locked ones, with the locked texture and hidden stars;
		// labels 1 to 3 are drawn, but not 4.
		foreach (int i in new[] { 4, 18 }) {
			Assert.Equal("levelselection_locked", GameObject.Find("level" + i).renderer.material.mainTexture.name);
			Assert.False(Stars("level" + i).enabled);
		}
		Assert.True(Drawn("1") && Drawn("2") && Drawn("3") && !Drawn("4"));

		// Hovering level2 prints its high score, and moving out removes it.
		Assert.Contains("HI-SCORE: 1234", session.Run("over level2"));
		session.Run("out level2");
		Assert.False(Drawn("HI-SCORE: 1234"));
	}

	[Fact]
	public void ChoosingALevelGoesToItsTutorialOrThroughTheTransition()
	{
		Session session = Play.Start();
		// Level 1 has a tutorial, so clicking it loads Tutorial1.
		session.Run("frames 1", "click btn_play", "frames 5", "click level1");
		Assert.Equal("Tutorial1", Engine.LoadedScene);

		session = Play.Start();
		GameSave.Inst.SetLastUnlockedLevel("Park", 1);
		session.Run("frames 1", "click btn_play", "frames 5", "click level2", "frames 5");
		Assert.StartsWith("Transition", Engine.LoadedScene);
		Assert.True(Drawn("LEVEL 2"));

		// The transition still shows after 5 + 150 = 155 frames, and Level2 is loaded by 195, so
		// the transition ends between those counts.
		session.Run("frames 150");
		Assert.StartsWith("Transition", Engine.LoadedScene);
		session.Run("frames 40");
		Assert.Equal("Level2", Engine.LoadedScene);
	}

	[Fact]
	public void ComicsStepThroughPanelsAndSkip()
	{
		Session session = Play.Start();
		session.Run("frames 1", "click btn_story", "frames 1");
		Assert.Equal("Comic", Engine.LoadedScene);
		Assert.Equal("music_comic", AudioManager.Inst.GetComponentsInChildren<Music>().Single().GetComponent<AudioSource>().clip.name);

		Animation panels = GameObject.Find("Comic").animation;
		// Ten rounds, i = 4 to 13: after 70 frames the continue button shows, and a tap at (768,
		// 736) starts pause4 through pause13 in turn.
		for (int i = 4; i <= 13; i++) {
			session.Run("frames 70");
			Assert.True(DrawnStyle("btn_continue"));
			session.Run("tap 768 736");
			Assert.True(panels.IsPlaying("pause" + i));
		}
		session.Run("frames 40", "tap 768 736", "frames 2");
		Assert.Equal("MenuScreen", Engine.LoadedScene);

		// A tap at (980, 30) skips a comic: the story comic returns to MenuScreen, and the ending
		// comic goes on to WinScreen.
		session.Run("click btn_story", "frames 10", "tap 980 30", "frames 2");
		Assert.Equal("MenuScreen", Engine.LoadedScene);

		SceneManager.Inst.GoToEndingComic();
		session.Run("frames 10", "tap 980 30", "frames 2");
		Assert.Equal("WinScreen", Engine.LoadedScene);
	}

	[Fact]
	public void TitleSlidesInAndBackOutOnAClick()
	{
		Session session = Play.Start();
		var title = GameObject.Find("title").GetComponent<GUIPlaneImage>();
		session.Run("frames 2");
		// From these numbers, screenPos y 0.8 puts the title at height 103 and 1.8 puts it at 113,
		// 10 units for each unit of screenPos; after 30 frames it must sit between 103.1 and 0.1
		// below its start.
		float start = title.transform.position.y;
		session.Run("frames 30");
		Assert.InRange(title.transform.position.y, 103.1f, start - 0.1f);
		session.Run("frames 40");
		Assert.Equal(new Vector2(0.5f, 0.8f), title.screenPos);
		Assert.Equal(103, title.transform.position.y, 3);

		session.Run("tap 500 400", "frames 70");
		Assert.Equal(new Vector2(0.5f, 1.8f), title.screenPos);
		Assert.Equal(113, title.transform.position.y, 3);
	}

	[Fact]
	public void AudioPoolsEffectsAndKeepsTheFirstMusic()
	{
		Session session = Play.Start();
		session.Run("frames 1");
		Music music = AudioManager.Inst.GetComponentInChildren<Music>();
		// The AudioManager holds 21 sources after the first frame, counting the music's.
		Assert.Equal(21, AudioManager.Inst.GetComponentsInChildren<AudioSource>().Length);
		session.Run("click btn_play", "frames 5", "click btn_back", "frames 40");
		Assert.Same(music, AudioManager.Inst.GetComponentsInChildren<Music>().Single());
		Assert.True(music.GetComponent<AudioSource>().isPlaying);

		// Effects are the playing sources that do not loop.
		System.Func<AudioSource[]> effects = () => AudioManager.Inst.GetComponentsInChildren<AudioSource>().Where(a => a.isPlaying && !a.loop).ToArray();
		session.Run("click btn_clear");
		AudioSource button = effects().Single();
		Assert.Equal("button", button.clip.name);
		// A click's effect plays at the main camera's position, and 40 frames later it has stopped
		// and its clip has been cleared.
		Assert.Equal(Camera.main.transform.position, button.transform.position);
		session.Run("frames 40");
		Assert.Empty(effects());
		Assert.Null(button.clip);

		session.Run("click btn_cancel");
		button = effects().Single();
		// Turning effects off stops one already playing but not the music; turning music off later
		// leaves effects playing, and turning it back on restarts the music.
		session.Run("tap 984 20");
		Assert.False(button.isPlaying);
		Assert.Empty(effects());
		Assert.True(music.GetComponent<AudioSource>().isPlaying);

		session.Run("tap 984 20", "tap 944 20", "frames 60", "click btn_clear");
		Assert.False(music.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("button", effects().Single().clip.name);
		session.Run("tap 944 20");
		Assert.True(music.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void PlaneButtonsShowTheirStatesAndShareTheClickEffect()
	{
		Session session = Play.Start();
		session.Run("frames 2", "over btn_story");
		Transform story = GameObject.Find("btn_story").transform;
		// Base scale (2, 0.25, 0.25) times 1.1 on hover gives (2.2, 0.275, 0.275), and times 0.9
		// when pressed gives (1.8, 0.225, 0.225).
		Assert.Equal(new Vector3(2.2f, 0.275f, 0.275f), story.localScale);
		story.SendMessage("OnMouseDown", null);
		Assert.Equal(new Vector3(1.8f, 0.225f, 0.225f), story.localScale);
		session.Run("out btn_story");
		Assert.Equal(new Vector3(2, 0.25f, 0.25f), story.localScale);

		session.Run("frames 60");
		Animation menu = GameObject.Find("MenuScreen").animation;
		Assert.False(menu.isPlaying);
		// SetClickFxData is called on the type, so once it is set, a click on btn_clear plays the
		// menu's FadeIn; the finally clears it even when an assert fails, so no click effect
		// carries into later tests.
		GUIPlaneButton.SetClickFxData(menu.GetComponent<MenuScreen>(), "FadeIn");
		try {
			session.Run("click btn_clear", "frames 1");
			Assert.True(menu.isPlaying);
		} finally {
			GUIPlaneButton.SetClickFxData(null, null);
		}
	}
}
