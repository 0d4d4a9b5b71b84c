/*
 * Pause, the tutorial, the mobile arrows and the small components, from the host.
 */
using UnityEngine;
using Xunit;

public class TutorialAndPauseTests
{
	static Session Level2()
	{
		Session session = Play.Start();
		GameSave.Inst.SetLastUnlockedLevel("Park", 1);
		session.Run("frames 1", "click btn_play", "frames 10", "click level2", "frames 10", "key", "frames 60");
		Assert.Equal("Level2", Engine.LoadedScene);
		return session;
	}

	[Fact]
	public void PauseStopsTimeAndItsMenusRunOnRealTime()
	{
		Session session = Level2();
		float time = Time.time;
		session.Run("tap 987 37", "frames 30");
		Assert.Equal(0, Time.timeScale);
		// Thirty frames pass after the pause tap, but game time advances only one 1/60 s step,
		// about 0.0167 s, checked to three decimals.
		Assert.Equal(time + 1 / 60f, Time.time, 3);
		Assert.False(GameObject.Find("HUD").GetComponent<HUD>().enabled);
		// At 60 frames a second, 30 frames are 0.5 s of real time, so an animation clock near 0.5
		// while timeScale is 0 shows the menu plays on real time.
		Assert.InRange(GameObject.Find("PauseMenu").animation["Take 001"].time, 0.45f, 0.55f);

		session.Run("click btn_music", "click btn_fx");
		Assert.Equal("btn_music_off", GameObject.Find("btn_music").renderer.material.mainTexture.name);
		Assert.Equal("btn_fx_off", GameObject.Find("btn_fx").renderer.material.mainTexture.name);

		session.Run("click btn_menu", "frames 30");
		Assert.Null(GameObject.Find("PauseMenu"));
		Assert.InRange(GameObject.Find("QuitConfirmation").animation["Take 001"].time, 0.45f, 0.55f);
		session.Run("click btn_no");
		Assert.Null(GameObject.Find("QuitConfirmation"));
		Assert.NotNull(GameObject.Find("PauseMenu"));

		// Confirming quit from the pause menu must leave the game unpaused in the menu scene.
		session.Run("click btn_menu", "click btn_yes", "frames 10");
		Assert.Equal("MenuScreen", Engine.LoadedScene);
		Assert.False(Game.Inst.Paused);
	}

	[Fact]
	public void TutorialMovesThrowsFiresTheSpecialBallAndStartsAgain()
	{
		Session session = Play.Start();
		session.Run("frames 1", "click btn_play", "frames 10", "click level1", "frames 10");
		Assert.Equal("Tutorial1", Engine.LoadedScene);
		Transform player = GameObject.Find("Player").transform;
		Vector3 start = player.position;
		session.Run("frames 60");
		// The player moves more than one unit on its own within a second of the tutorial starting.
		Assert.True((player.position - start).magnitude > 1);
		Assert.Equal(8, new Vector2(player.position.x, player.position.z).magnitude, 1);

		session.Run("frames 300");
		Assert.Null(GameObject.Find("Crate"));
		Assert.Equal(1000, PlayerState.Inst.Score);
		// Polls one frame at a time, for at most 600 frames, and stops as soon as the special ball
		// effect appears.
		for (int i = 0; i < 600 && GameObject.Find("fx_ball(Clone)") == null; i++)
			session.Run("frames 1");
		Assert.NotNull(GameObject.Find("fx_ball(Clone)"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Ball"));

		// After the special ball is fired, the tutorial reloads: the crate comes back and the
		// score returns to 0.
		session.Run("frames 10");
		Assert.Equal("Tutorial1", Engine.LoadedScene);
		Assert.NotNull(GameObject.Find("Crate"));
		Assert.Equal(0, PlayerState.Inst.Score);

		session.Run("click tutorialFrame/btn_play", "frames 10");
		Assert.StartsWith("Transition", Engine.LoadedScene);
		session.Run("key", "frames 10");
		Assert.Equal("Level1", Engine.LoadedScene);
	}

	[Fact]
	public void ArrowsMoveThePlayerOnMobileOnly()
	{
		Session session = Level2();
		// On the default platform the mobile arrows are not shown.
		Assert.Null(GameObject.Find("arrow_right"));
		try {
			session.Run("platform Android");
			session.Run("tap 918 37", "frames 60");
			Transform player = GameObject.Find("Player").transform;
			Vector3 start = player.position;
			session.Run("over arrow_right", "frames 60");
			Assert.True((player.position - start).magnitude > 2);
			session.Run("out arrow_right");
			start = player.position;
			session.Run("frames 30");
			// Once the pointer leaves the arrow, the player stays still for the next 30 frames.
			Assert.Equal(start, player.position);
		} finally {
			// Restores the platform even if an assertion fails, so later tests, which run one at a
			// time, do not start as Android.
			Application.platform = RuntimePlatform.WindowsPlayer;
		}
	}

	[Fact]
	public void SmallComponentsSetQualityFollowAndReload()
	{
		Session session = Play.Start();
		session.Run("frames 1", "click btn_play", "frames 10", "click level1", "frames 60");
		Assert.Equal("Unstoppable", QualitySettings.names[QualitySettings.GetQualityLevel()]);
		Assert.Null(GameObject.Find("LightMobile"));
		GameObject player = GameObject.Find("Player");
		Assert.Equal(player.transform.position, player.GetComponent<WorldPosInspector>().pos);
		session.Run("tap 50 25", "frames 1");
		// Unity's overloaded == reports a destroyed object as null even though the reference is
		// still set, which Assert.Null would not detect.
		Assert.True(player == null);
		Assert.Equal("Tutorial1", Engine.LoadedScene);
	}
}
