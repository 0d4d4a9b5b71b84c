/*
 * Playing a level from the host: throws, targets, the dog, the level end, win and lose screens, the
 * HUD; then the rules those rest on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Each test starts from a new Play.Start session, loads the scene through Engine and runs 60
	/// frames before acting; "Level3" is passed to reach the last level.
	/// </summary>
	static Session Level(string scene = "Level1")
	{
		Session session = Play.Start();
		Engine.LoadScene(scene);
		session.Run("frames 60");
		return session;
	}

	/// <summary>
	/// Charges at the named object for 10 frames, releases, then runs the given frames (150 by
	/// default); the win test scans the text Run returns for scene lines.
	/// </summary>
	static string Throw(Session session, string target, int frames = 150)
	{
		return session.Run("aim " + target, "hold Fire1", "frames 10", "release Fire1", "frames " + frames);
	}

	static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	static GameObject[] Balls() { return GameObject.FindGameObjectsWithTag("Ball"); }
	/// <summary>
	/// Gives the clip names on any AudioSource, playing or not, so a sound counts as heard for as
	/// long as its clip stays assigned.
	/// </summary>
	static string[] Sounding() { return Object.FindObjectsOfType(typeof(AudioSource)).Select(a => ((AudioSource)a).clip).Where(c => c != null).Select(c => c.name).ToArray(); }
	static bool Drawn(string texture) { return GUI.Drawn.Any(d => d.texture != null && d.texture.name == texture); }

	// Job 5: playing

	[Fact]
	public void AxisRunsThePlayerRoundThePivotAndTheDogFollows()
	{
		Session session = Level();
		Transform player = GameObject.Find("Player").transform, dog = GameObject.Find("Sneaker").transform;
		Vector3 start = player.position, dogStart = dog.position;
		session.Run("axis Horizontal 1", "frames 60", "axis Horizontal 0", "frames 60");
		Assert.True((player.position - start).magnitude > 2);
		// Only x and z count, so the run must keep the player 8 units from the world origin, to
		// one decimal.
		Assert.Equal(8, new Vector2(player.position.x, player.position.z).magnitude, 1);
		Assert.True((dog.position - dogStart).magnitude > 1);
		Assert.True(GameObject.Find("Player").GetComponent<CharacterControl>().IsIdle());
	}

	[Fact]
	public void PlayerFallsInTheDitchLandsAndGetsBoredUntilAKey()
	{
		Session session = Level();
		var control = GameObject.Find("Player").GetComponent<CharacterControl>();
		Transform player = control.transform;
		float lowest = 0;
		bool rebound = false;
		session.Run("axis Horizontal 1");
		// Steps one frame at a time until x passes 7.5 or 400 frames have run, keeping the lowest
		// height and whether the rebound clip ever showed up.
		for (int i = 0; i < 400 && player.position.x < 7.5f; i++) {
			session.Run("frames 1");
			lowest = Mathf.Min(lowest, player.position.y);
			rebound |= Sounding().Contains("rebound");
		}
		Assert.True(lowest < -0.9f);
		Assert.True(rebound);
		Assert.Equal(0, player.position.y, 2);
		Assert.True(control.IsRunning());

		// 600 frames with no input leave the player not idle; one key press brings idle back.
		session.Run("axis Horizontal 0", "frames 600");
		Assert.False(control.IsIdle());
		session.Run("key");
		Assert.True(control.IsIdle());
	}

	[Fact]
	public void AimedThrowFliesToTheTargetWithOneBallLess()
	{
		Session session = Level();
		Vector3 bone = GameObject.Find("Bone").transform.position;
		// Charging only: the In marker shows, already scaled past 1.02, and exactly one ball
		// exists before release.
		session.Run("aim Bone", "hold Fire1", "frames 10");
		Assert.True(Get<Renderer>("In").enabled);
		Assert.True(Get<Transform>("In").localScale.x > 1.02f);
		Assert.Single(Balls());
		session.Run("release Fire1", "frames 120");
		Assert.True((Balls()[0].transform.position - bone).magnitude < 1);
		Assert.True(Get<TargetBehaviorBone>("Bone").IsGoingToSneaker);
		Assert.Equal(3, PlayerState.Inst.RemainingShots);
		Assert.Equal(2, GUI.Drawn.Count(d => d.texture != null && d.texture.name.StartsWith("hud_ball")));
	}

	[Fact]
	public void AimBelowTheLineCancelsAndTheNextThrowWaitsForTheLastBall()
	{
		Session session = Level();
		var control = Get<CharacterControl>("Player");
		// A press at screen point (500, 100) starts no throw: no ball appears, and the player
		// stays idle.
		session.Run("mouse 500 100", "hold Fire1", "frames 10");
		Assert.Empty(Balls());
		Assert.True(control.IsIdle());
		session.Run("release Fire1");

		Throw(session, "Bone", 60);
		session.Run("aim Robot", "hold Fire1", "frames 10");
		Assert.Single(Balls());
		// The charge 60 frames after the throw still saw a single ball; RemainingShots stays 3
		// here because the charge after 300 frames is never released.
		session.Run("release Fire1", "frames 300", "aim Robot", "hold Fire1", "frames 10");
		Assert.Single(Balls());
		Assert.Equal(3, PlayerState.Inst.RemainingShots);
	}

	// Job 6: targets and items

	[Fact]
	public void HitCrateIsConsumedForItsScoreAndBlasts()
	{
		Session session = Level();
		session.Run("aim Crate", "hold Fire1", "frames 10");
		Assert.Equal(2, Get<Renderer>("Crate").materials.Length);
		session.Run("release Fire1");
		for (int i = 0; i < 200 && GameObject.Find("Crate") != null; i++)
			session.Run("frames 1");
		Assert.Null(GameObject.Find("Crate"));
		Assert.True(Balls().Single().rigidbody.velocity.magnitude > 1);
		Assert.Equal(1, PlayerState.Inst.TargetsDestroyed);
		Assert.Equal(PlayerState.Inst.targetScore, PlayerState.Inst.Score);
	}

	[Fact]
	public void HitRobotDropsItsBoneThatTheDogJumpsToCatch()
	{
		Session session = Level();
		// The path "Sneaker/mouth" goes through Transform.Find, one child for each part between
		// the slashes.
		Assert.Equal(0.6f, GameObject.Find("Sneaker/mouth").transform.localPosition.z, 3);
		Throw(session, "Robot", 90);
		Assert.Null(GameObject.Find("Robot"));
		Sneaker dog = Get<Sneaker>("Sneaker");
		bool jumped = false, pip = false;
		// Runs up to 200 frames until a bone is caught, noting whether the dog ever jumped and
		// whether pip_frame was ever drawn.
		for (int i = 0; i < 200 && PlayerState.Inst.CatchedBones == 0; i++) {
			session.Run("frames 1");
			jumped |= dog.IsJumping;
			pip |= Drawn("pip_frame");
		}
		Assert.True(jumped && pip);
		Assert.Null(GameObject.Find("RobotBone"));
		Assert.Equal(1, PlayerState.Inst.CatchedBones);
		Assert.Equal(PlayerState.Inst.targetScore + PlayerState.Inst.boneScore, PlayerState.Inst.Score);
		Assert.True(Drawn("hud_bone"));
	}

	[Fact]
	public void SpecialBallsExplodeSteerAndSplitOnFire1()
	{
		Session session = Level();
		Throw(session, "HorizontalRobot", 400);
		Rigidbody crate = GameObject.Find("Crate").rigidbody;
		Throw(session, "Bonus", 120);
		Assert.NotNull(GameObject.Find("Bonus"));
		// Holding Fire1 after the throw at the Bonus must set the crate moving faster than 3;
		// releasing it leaves the Bonus gone and counted once.
		session.Run("hold Fire1");
		Assert.True(crate.velocity.magnitude > 3);
		session.Run("release Fire1");
		Assert.Null(GameObject.Find("Bonus"));
		Assert.Equal(1, PlayerState.Inst.BonusGrabbed);

		session.Run("frames 200");
		Throw(session, "Bone", 40);
		// Aim, press and release run together, so the launch itself is checked: speed 20 to the
		// nearest whole number, and a dot product above 0.98 with the line to the robot, which is
		// within about 11.5 degrees.
		session.Run("aim CircularRobot", "hold Fire1", "release Fire1");
		GameObject missile = Balls().Single();
		Vector3 toAim = GameObject.Find("CircularRobot").transform.position - missile.transform.position;
		Assert.Equal(20, missile.rigidbody.velocity.magnitude, 0);
		Assert.True(Vector3.Dot(missile.rigidbody.velocity.normalized, toAim.normalized) > 0.98f);

		session.Run("frames 400");
		Throw(session, "Robot", 40);
		Assert.Single(Balls());
		session.Run("hold Fire1", "release Fire1");
		Assert.Equal(3, Balls().Length);
	}

	[Fact]
	public void RobotsCircleSlideAndCallAtRandomWaits()
	{
		Session session = Level();
		Transform circling = GameObject.Find("CircularRobot").transform, pivot = GameObject.Find("RobotPivot").transform;
		Transform sliding = GameObject.Find("HorizontalRobot").transform;
		Vector3 start = circling.position;
		float radius = (start - pivot.position).magnitude, left = sliding.position.x, right = left;
		bool called = false;
		// For 660 frames the circling robot must keep its starting distance to the pivot, to two
		// places, while the sliding robot's x extremes are tracked and the robot clip is watched
		// for.
		for (int i = 0; i < 660; i++) {
			session.Run("frames 1");
			Assert.Equal(radius, (circling.position - pivot.position).magnitude, 2);
			left = Mathf.Min(left, sliding.position.x);
			right = Mathf.Max(right, sliding.position.x);
			called |= Sounding().Contains("robot");
		}
		Assert.True((circling.position - start).magnitude > 1);
		Assert.Equal(3, right - left, 1);
		Assert.True(called);
	}

	[Fact]
	public void ClearSightMakesWhatIsInsideSeeThrough()
	{
		Level();
		Assert.True(Get<Renderer>("Tree").material.color.a < 1);
	}

	// Jobs 7, 10, 11: level end, win and lose screens

	[Fact]
	public void WinSavesAndShowsScoreCountsAndStars()
	{
		Session session = Level();
		Throw(session, "Bone", 400);
		// Passing 0 frames returns right after release; the 800 frames that follow are added one
		// by one, so a scene line printed on any of them is kept.
		string shown = Throw(session, "Robot", 0);
		var heard = new System.Collections.Generic.HashSet<string>();
		for (int i = 0; i < 800; i++) {
			shown += session.Run("frames 1");
			heard.UnionWith(Sounding());
		}
		Assert.Contains("scene: WinScreen", shown);
		Assert.Contains("buttons: btn_menu, btn_again, btn_next", shown);
		// 2 × 2000 + 1000 + 2 × 3000 = 11000, the value the first two labels show.
		float score = 2 * 2000 + 1000 + 2 * 3000;
		Assert.Equal(score, GameSave.Inst.GetHighScore("Park", 0));
		Assert.Equal(2, GameSave.Inst.GetStars("Park", 0));
		Assert.Equal(1, GameSave.Inst.GetLastUnlockedLevel("Park"));
		string[] labels = GUI.Drawn.Where(d => d.kind == "Label").Select(d => d.text).ToArray();
		Assert.Equal(new[] { "11000", "11000", "2X", "2X", "1X", "0X", "2000", "3000", "1000", "2500" }, labels);
		// Two of the three star renderers are on, and only star1 and star2 were heard, matching
		// the 2 saved stars.
		Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(i => Get<Renderer>("stars" + i).enabled));
		Assert.Equal(new[] { true, true, false }, new[] { "star1", "star2", "star3" }.Select(heard.Contains));
		Assert.Contains("scene: Transition", session.Run("click btn_next", "frames 5"));
		Assert.Equal(1, SceneManager.Inst.CurrentScene.CurrentLevel.Num);
	}

	[Fact]
	public void MissingEveryBallShowsTheLoseScreen()
	{
		Session session = Level();
		string shown = "";
		for (int i = 0; i < 4; i++)
			shown += session.Run("mouse 200 300", "hold Fire1", "frames 10", "release Fire1", "frames 400");
		shown += session.Run("frames 200");
		Assert.Contains("scene: LoseScreen", shown);
		Assert.Contains("buttons: btn_menu, btn_restart", shown);
		Assert.Equal(0, GameSave.Inst.GetStars("Park", 0));
		Assert.Contains("scene: Level1", session.Run("click btn_restart", "frames 5"));
	}

	[Fact]
	public void LastLevelsWinFadesToTheEndingComic()
	{
		Session session = Level("Level3");
		Throw(session, "Bone", 400);
		Throw(session, "Robot");
		// Polls up to 600 frames for a Fade object; once it exists, the HUD component must be
		// disabled.
		for (int i = 0; i < 600 && Object.FindObjectOfType(typeof(Fade)) == null; i++)
			session.Run("frames 1");
		Assert.NotNull(Object.FindObjectOfType(typeof(Fade)));
		Assert.False(Get<HUD>("HUD").enabled);
		Assert.Contains("scene: EndingComic", session.Run("frames 200"));
		// The trailing newline makes the list end at btn_again, so no btn_next follows.
		Assert.Contains("buttons: btn_menu, btn_again\n", session.Run("tap 980 30", "frames 5"));
	}

	// Job 8: HUD

	[Fact]
	public void HudButtonsPauseReloadAndGoFullscreen()
	{
		Session session = Level();
		// The HUD taps lie on y 37 at x 987, 918 and 849, 69 pixels apart: pause, reload, then
		// fullscreen, by the asserts that follow.
		session.Run("tap 987 37");
		Assert.True(Game.Inst.Paused);
		Assert.NotNull(GameObject.Find("PauseMenu"));
		session.Run("click btn_play", "frames 2");
		Assert.False(Game.Inst.Paused);
		GameObject crate = GameObject.Find("Crate");
		session.Run("tap 918 37", "frames 30");
		// The Crate held from before the reload compares equal to null, while Find returns the
		// reloaded one.
		Assert.True(crate == null && GameObject.Find("Crate") != null);
		session.Run("tap 849 37");
		Assert.True(Screen.fullScreen);
	}

	// The rules the jobs rest on

	[Fact]
	public void StarsCountTheWinTheBonusesAndTheBallsLeft()
	{
		Level();
		PlayerState state = PlayerState.Inst;
		int[] stars = new int[4];
		// Traced: i = 0 gives 0 balls and no win, 0 stars; i = 1 gives 1 ball and no win, 1; i = 2
		// gives 0 balls and a win, 1; i = 3 gives 1 ball and a win, 2.
		for (int i = 0; i < 4; i++) {
			state.RemainingShots = i % 2;
			state.AddEndScore(i >= 2);
			stars[i] = state.Stars;
		}
		// After the grab and with 1 ball, Stars reads 3 with no new AddEndScore call, the last
		// call having been a win; AddEndScore(false) then drops it to 2.
		Get<Bonus>("Bonus").Grab();
		state.RemainingShots = 1;
		Assert.Equal(new[] { 0, 1, 1, 2 }, stars);
		Assert.Equal(3, state.Stars);
		state.AddEndScore(false);
		Assert.Equal(2, state.Stars);
	}

	[Fact]
	public void LevelEndsWhenNoBoneIsLeftOrNoBallAndNothingFlies()
	{
		Session session = Level();
		// A ball made from the first prefab, with no shots left, keeps the level running for 30
		// frames; destroying it ends the level as a loss within 2 frames.
		GameObject ball = (GameObject)Object.Instantiate(GameObject.Find("Player").GetComponent<CharacterControl>().ballPrefabs[0]);
		PlayerState.Inst.RemainingShots = 0;
		session.Run("frames 30");
		Assert.False(LevelState.Inst.Ended);
		Object.Destroy(ball);
		session.Run("frames 2");
		Assert.True(LevelState.Inst.Ended && !LevelState.Inst.Win);

		session = Level();
		Object.Destroy(GameObject.Find("Bone"));
		Object.Destroy(GameObject.Find("RobotBone"));
		session.Run("frames 2");
		Assert.True(LevelState.Inst.Ended && LevelState.Inst.Win);
	}

	[Fact]
	public void TargetRegistersHitsByItsTagFilter()
	{
		Level();
		var crate = Get<TargetBehaviorDestroy>("Crate");
		// The same hand-built hit, at speed 10 from the Bone's collider, is sent twice: with the
		// filter set to Target the crate stays, and with mIgnoreTags cleared it is destroyed.
		var hit = new Collision { relativeVelocity = Vector3.forward * 10, collider = GameObject.Find("Bone").collider };
		crate.mTags = new[] { "Target" };
		crate.SendMessage("OnCollisionEnter", hit);
		Engine.Frame();
		Assert.NotNull(GameObject.Find("Crate"));
		crate.mIgnoreTags = false;
		crate.SendMessage("OnCollisionEnter", hit);
		Engine.Frame();
		Assert.Null(GameObject.Find("Crate"));
	}
}
