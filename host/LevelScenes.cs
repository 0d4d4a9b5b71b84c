/*
 * Scene builders: the levels (one layout serves all), the win and lose screens. The layout round
 * the pivot at the origin: the player 8 m in front of it (-z), the dog at his left facing the pivot, the targets
 * near the pivot, the camera behind the player, a ditch across the ground at x 6-7 (he falls). LevelLayout returns the LevelState, so that a
 * tutorial scene can reuse the layout with it disabled.
 */
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Level1, Level2 and Level3 are all registered to this builder, so the three levels get the
	/// same objects. The LevelState that LevelLayout returns is left enabled here.
	/// </summary>
	static void Level()
	{
		LevelLayout();
		Music("music_level");
	}

	/// <summary>Everything of a level but its music; returns its LevelState.</summary>
	internal static LevelState LevelLayout()
	{
		// The main camera sits at (0, 3, -16), 8 m behind the player at z -8, and is turned toward
		// a point 1 m above the pivot at the origin.
		Cameras(0, 3, -16).transform.LookAt(new Vector3(0, 1, 0));
		// Ground spans x -20 to 6 and Ground2 spans x 7 to 20. Both have their top face at y 0
		// (centre -0.5, height 1), and the 1 m gap between them is the ditch.
		Box("Ground", null, -7, -0.5f, 0, 26, 1, 40);
		Box("Ground2", null, 13.5f, -0.5f, 0, 13, 1, 40);
		// The ditch box fills x 6 to 7 one metre lower, from y -2 to -1, so something that goes
		// past the edge at x 6 drops 1 m onto it.
		Box("Ditch", null, 6.5f, -1.5f, 0, 1, 1, 40);
		// The pivot is made first because Dog and Player both keep its transform. Balls comes
		// before Player and Hud, which are given the same array.
		GameObject pivot = Obj("PlayerPivot");
		Sneaker sneaker = Dog(pivot);
		GameObject[] balls = Balls();
		Player(pivot, balls);
		Obj("PlayerState").AddComponent<PlayerState>();
		LevelState state = Obj("LevelState").AddComponent<LevelState>();
		Aim();
		Hud(balls);
		GameObject pip = Obj("CameraPiP");
		GameObject cam = Obj("SneakerCamera", null, -4, 2, -6);
		// The picture-in-picture camera starts inactive. Its viewport rect is in screen fractions
		// from the bottom left, so it covers x 0.02 to 0.30 and y 0.60 to 0.88, the upper left.
		// CameraPiPManager is given both this camera object and the dog's transform.
		cam.AddComponent<Camera>().rect = new Rect(0.02f, 0.6f, 0.28f, 0.28f);
		cam.SetActive(false);
		CameraPiPManager manager = pip.AddComponent<CameraPiPManager>();
		manager.sneaker = sneaker.transform;
		manager.cameraSneaker = cam;
		Targets();
		Arrows();
		return state;
	}

	/// <summary>The on-screen arrows: they stay only where the player takes mobile input.</summary>
	static void Arrows()
	{
		foreach (ArrowDirection direction in new[] { ArrowDirection.left, ArrowDirection.right }) {
			// Each arrow is a plane named arrow_left or arrow_right from the enum name, textured
			// with a texture of that same name, at x -4 or 4 and y 96.
			GameObject arrow = Plane("arrow_" + direction, null, Tex("arrow_" + direction), direction == ArrowDirection.left ? -4 : 4, 96);
			arrow.AddComponent<BoxCollider>();
			GUIArrowMobile mobile = arrow.AddComponent<GUIArrowMobile>();
			mobile.arrow = direction;
			// GUIArrowMobile gets the very texture object that the plane's material shows, not a
			// second Tex call.
			mobile.mainTexture = arrow.renderer.material.mainTexture;
		}
	}

	/// <summary>An object with a box collider of the given size (and a renderer, as seen things have).</summary>
	internal static GameObject Box(string name, GameObject parent, float x, float y, float z, float w = 1, float h = 1, float d = 1)
	{
		GameObject go = Plane(name, parent, Tex(name), x, y);
		// Plane places only x and y, so this line sets the full local position. Without it, every
		// box would sit at z 0.
		go.transform.localPosition = new Vector3(x, y, z);
		go.AddComponent<BoxCollider>().size = new Vector3(w, h, d);
		return go;
	}

	/// <summary>
	/// In this file only the balls and the crate get a non-kinematic body. The fixed targets and
	/// the tree pass true.
	/// </summary>
	static Rigidbody Body(GameObject go, bool kinematic)
	{
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = kinematic;
		return body;
	}

	/// <summary>
	/// Each call makes a new object, so no two callers share an effect object.
	/// </summary>
	static GameObject Effect(string name) { return Engine.MakePrefab(Obj(name)); }

	static Sneaker Dog(GameObject pivot)
	{
		// The dog stands at (-2.5, -0.4, -4.5), ahead of the player at (0, 0, -8). The 29 degree
		// turn about the vertical axis comes after the mouth is placed, so it turns the mesh and
		// mouth children too.
		GameObject dog = Obj("Sneaker", null, -2.5f, -0.4f, -4.5f);
		Sneaker sneaker = dog.AddComponent<Sneaker>();
		Anim(Obj("sneaker_mesh", dog), "idle", 1, "walk", 1, "run", 0.6f, "jump", 1);
		sneaker.mMouth = Obj("mouth", dog, 0, 0.9f, 0.6f).transform;
		sneaker.mPivot = pivot.transform;
		dog.transform.Rotate(Vector3.up, 29);
		return sneaker;
	}

	/// <summary>
	/// The array order is plain, explosion, missile, multi. The HUD's ballPrefabsTexture lists its
	/// textures in this same order, so the two arrays line up by index.
	/// </summary>
	static GameObject[] Balls()
	{
		// One effect object serves as the effect of all three special balls.
		GameObject fx = Effect("fx_ball");
		var balls = new GameObject[4];
		balls[0] = Ball("ball", null);
		// The assignment inside the parentheses stores the new ball in balls[1]. The cast works
		// because GetComponent<Shot> finds the ExplosionShot that Ball added.
		ExplosionShot explosion = (ExplosionShot)(balls[1] = Ball("ball_explosion", typeof(ExplosionShot))).GetComponent<Shot>();
		explosion.force = 30;
		explosion.radius = 2.5f;
		explosion.upwardsModifier = 1;
		explosion.effect = fx;
		explosion.explosionSound = Clip("explosion");
		// Only the explosion ball gets a ballEffect child.
		Obj("ballEffect", balls[1]);
		((MissileShot)(balls[2] = Ball("ball_missile", typeof(MissileShot))).GetComponent<Shot>()).effect = fx;
		((MultiBall)(balls[3] = Ball("ball_multi", typeof(MultiBall))).GetComponent<Shot>()).effect = fx;
		// MakePrefab runs only after every field is set. Its return value is dropped, so the array
		// keeps the objects built above.
		foreach (GameObject ball in balls)
			Engine.MakePrefab(ball);
		return balls;
	}

	static GameObject Ball(string name, Type shot)
	{
		// Each ball is a 0.3 m cube, tagged Ball, on the layer named Ball, with a dynamic body.
		// The plain ball passes null for shot and so gets no Shot component.
		GameObject ball = Box(name, null, 0, 0, 0, 0.3f, 0.3f, 0.3f);
		ball.tag = "Ball";
		ball.layer = LayerMask.NameToLayer("Ball");
		Body(ball, false);
		if (shot != null)
			ball.AddComponent(shot);
		return ball;
	}

	static void Player(GameObject pivot, GameObject[] balls)
	{
		// At z -8 the player is exactly distanceToPivot (8) from the pivot at the origin. Layer 2
		// is Unity's built-in Ignore Raycast layer.
		GameObject player = Obj("Player", null, 0, 0, -8);
		player.tag = "Player";
		player.layer = 2;
		CharacterController controller = player.AddComponent<CharacterController>();
		// A center of (0, 1, 0) and a height of 2 make the controller span y 0 to 2, standing on
		// the ground top at y 0.
		controller.center = new Vector3(0, 1, 0);
		controller.size = new Vector3(0.6f, 2, 0.6f);
		CharacterControl control = player.AddComponent<CharacterControl>();
		GameObject mesh = Obj("boy", player);
		Anim(mesh, "idle", 1.5f, "run", 0.8f, "shot_B", 0.4f, "shot_B_aim", 0.5f, "shot_B2", 1, "turn", 1, "turn_idle", 2, "turn_idle_so", 2, "turn_idle_hey", 2);
		control.playerPivot = pivot.transform;
		control.distanceToPivot = 8;
		control.playerMesh = mesh.transform;
		// The hip, hand and head objects are children of the mesh at local heights 1, 1.5 and 1.8.
		// The ball held in the hand is a plane parented under the hand.
		control.huesoCadera = Obj("hip", mesh, 0, 1, 0).transform;
		control.huesoManoDerecha = Obj("hand", mesh, 0.5f, 1.5f, 0.5f).transform;
		control.huesoCabeza = Obj("head", mesh, 0, 1.8f, 0).transform;
		control.gameObjectPelota = Plane("ball_in_hand", control.huesoManoDerecha.gameObject, Tex("ball"));
		control.ballPrefabs = balls;
		control.forwardSpeed = 0.5f;
		control.rotationSpeed = 10;
		control.gravity = 20;
		control.distanceCheckGround = 1;
		control.timeBeforeBored = 8;
		control.shootSounds = new[] { Clip("shoot1"), Clip("shoot2") };
		control.ballReboundSounds = new[] { Clip("rebound") };
		// The cinematic camera at (0, 3, -12) turns toward the player through SmoothLookAt but
		// starts inactive. CharacterControl only receives the object.
		GameObject look = Obj("CinematicCamera", null, 0, 3, -12);
		look.AddComponent<Camera>();
		look.AddComponent<SmoothLookAt>().target = player.transform;
		look.SetActive(false);
		control.camaraCinematografica = look;
	}

	static void Aim()
	{
		// The aim GUI lives apart at y 200, with its own orthographic camera at the root's origin.
		// TargetGUI sits one unit in front of that camera and turns at 90 degrees per second.
		GameObject root = Obj("TargetGUIRoot", null, 0, 200, 0);
		Obj("TargetGUICamera", root).AddComponent<Camera>().orthographic = true;
		GameObject target = Obj("TargetGUI", root, 0, 0, 1);
		target.AddComponent<TargetGUI>().anglePerSeconds = 90;
		Plane("In", target, Tex("target_in"));
		Plane("Out", target, Tex("target_out"));
	}

	static void Hud(GameObject[] balls)
	{
		// The HUD root sits one unit in front of the GUIPlaneCamera that Cameras puts at (0, 100,
		// 0).
		GameObject go = Obj("HUD", null, 0, 100, 1);
		HUD hud = go.AddComponent<HUD>();
		hud.mBallTexture = Tex("hud_ball", 48, 48);
		hud.mBoneTexture = Tex("hud_bone", 48, 48);
		hud.mBoneBackTexture = Tex("hud_bone_back", 48, 48);
		hud.cameraPipFrameTexture = Tex("pip_frame", 170, 116);
		hud.buttonPauseStyle = Style("btn_pause", 64, 64);
		hud.buttonReloadStyle = Style("btn_reload", 64, 64);
		hud.buttonFullscreenStyle = Style("btn_fullscreen", 64, 64);
		hud.scoreStyle = Style("score");
		hud.scoreTitleStyle = Style("score_title");
		hud.ballPrefabs = balls;
		// These four textures match balls by index. The first is a new hud_ball texture, not the
		// same object as mBallTexture.
		hud.ballPrefabsTexture = new Texture[] { Tex("hud_ball", 48, 48), Tex("hud_ball_explosion", 48, 48), Tex("hud_ball_missile", 48, 48), Tex("hud_ball_multi", 48, 48) };
		hud.buttonSound = Clip("button");

		GameObject pause = Obj("PauseMenu", go);
		pause.AddComponent<ResolutionTextureLoader>().folder = "GUI";
		Anim(pause, "Take 001", 0.5f);
		pause.AddComponent<PauseMenu>().buttonSound = Clip("button");
		Plane("pause_frame", pause, Res("GUI/1024x768/pause_frame"));
		string[] names = { "btn_play", "btn_menu", "btn_music_on", "btn_fx_on" };
		// Object names drop _on but texture paths keep it. This gives btn_play at y 1, btn_menu at
		// 0, btn_music (from btn_music_on) at -1 and btn_fx at -2.
		for (int i = 0; i < names.Length; i++)
			Plane(names[i].Replace("_on", ""), pause, Res("GUI/1024x768/" + names[i]), 0, 1 - i);

		GameObject quit = Obj("QuitConfirmation", go);
		Anim(quit, "Take 001", 0.5f);
		quit.AddComponent<QuitConfirmation>().buttonSound = Clip("button");
		Plane("btn_yes", quit, Tex("btn_yes"), -1, 0);
		Plane("btn_no", quit, Tex("btn_no"), 1, 0);
	}

	/// <summary>
	/// Each target built here is tagged Target and given 5 energy. Kinematic defaults to true, and
	/// the effect is a new object named fx_ plus the object's name, such as fx_Bone.
	/// </summary>
	static T Target<T>(GameObject go, bool kinematic = true) where T : TargetBehavior
	{
		go.tag = "Target";
		Body(go, kinematic);
		T target = go.AddComponent<T>();
		target.mEnergy = 5;
		target.collisionAudio = Clip("hit");
		target.minImpactAudio = 2;
		target.effect = Effect("fx_" + go.name);
		target.destroyAudio = Clip("destroy");
		return target;
	}

	static void Bone(GameObject go)
	{
		TargetBehaviorBone bone = Target<TargetBehaviorBone>(go);
		bone.mSpeed = 3;
		bone.destroySounds = new[] { Clip("bone") };
	}

	static T Robot<T>(GameObject go) where T : Robot
	{
		T robot = Target<T>(go);
		robot.clip = Clip("robot");
		return robot;
	}

	static void Targets()
	{
		// The Bone rests on the ground (centre 0.2, height 0.4). The robot's box spans y 0 to 1.2,
		// and RobotBone, its child at local y 0.8, sits at world y 1.4 on top of it.
		Bone(Box("Bone", null, -3, 0.2f, 0, 1, 0.4f, 0.4f));
		GameObject robot = Box("Robot", null, 3, 0.6f, 0, 1, 1.2f, 1);
		Robot<Robot>(robot);
		Bone(Box("RobotBone", robot, 0, 0.8f, 0, 0.8f, 0.3f, 0.3f));

		GameObject circlePivot = Obj("RobotPivot", null, -4, 0, 7);
		// CircularRobot starts 2 m from its pivot at (-4, 0, 7); the two differ only in x.
		Robot<CircularRobot>(Box("CircularRobot", null, -2, 0.6f, 7, 1, 1.2f, 1)).pivot = circlePivot.transform;
		HorizontalRobot slider = Robot<HorizontalRobot>(Box("HorizontalRobot", null, 4, 0.6f, 7, 1, 1.2f, 1));
		slider.robotMovementOffset = new Vector3(3, 0, 0);

		// The crate is a 1 m cube resting from y 0 to 1. It is the only target here built with a
		// non-kinematic body.
		GameObject crate = Box("Crate", null, -1, 0.5f, 3);
		Target<TargetBehaviorDestroy>(crate, false);
		ExplosionOnDestroy blast = crate.AddComponent<ExplosionOnDestroy>();
		blast.radius = 1.2f;
		blast.upwardsModifier = 1;
		crate.AddComponent<Highlight>();

		// The bonus is not a target. It is only tagged BonusItem and sits near the crate at the
		// same z 3, 1.2 m up.
		GameObject bonus = Box("Bonus", null, 0.6f, 1.2f, 3, 0.6f, 0.6f, 0.6f);
		bonus.tag = "BonusItem";
		bonus.AddComponent<Bonus>().effect = Effect("fx_bonus");

		// The ClearSight trigger (2 x 3 x 2, on layer 2) encloses the tree at the same point. That
		// point lies between the main camera's z -16 and the player's z -8.
		GameObject sight = Obj("ClearSight", null, 3, 1, -12);
		sight.layer = 2;
		BoxCollider area = sight.AddComponent<BoxCollider>();
		area.isTrigger = true;
		area.size = new Vector3(2, 3, 2);
		sight.AddComponent<ClearSight>();
		Body(Box("Tree", null, 3, 1, -12, 0.5f, 2, 0.5f), true);
	}

	static void WinScreen()
	{
		Cameras();
		GameObject go = Obj("WinScreen");
		Anim(go, "Take 001", 2);
		WinScreen win = go.AddComponent<WinScreen>();
		win.scoreStyle = Style("win_score");
		win.highscoreStyle = Style("win_highscore");
		win.multiplierStyle = Style("win_multiplier");
		win.itemsStyle = Style("win_items");
		win.scorePos = new Vector2(520, 250);
		win.highScorePos = new Vector2(520, 320);
		win.multiplierStartPos = new Vector2(300, 450);
		win.multiplierXOffset = 160;
		win.itemsStartPos = new Vector2(300, 520);
		win.itemsXOffset = 160;
		// The win clip is 2 s long, against 0.5 s for the other clips.
		win.clip = Clip("win", 2);
		win.clipStar1 = Clip("star1");
		win.clipStar2 = Clip("star2");
		win.clipStar3 = Clip("star3");
		win.buttonSound = Clip("button");
		Plane("btn_menu", go, Tex("btn_menu"), -2, -3);
		Plane("btn_again", go, Tex("btn_again"), 0, -3);
		Plane("btn_next", go, Tex("btn_next"), 2, -3);
		GameObject stars = Obj("stars", go, 0, 2);
		// Three star planes, stars1 to stars3, are placed at x -1, 0 and 1 under the stars object
		// at y 2.
		for (int i = 1; i <= 3; i++)
			Plane("stars" + i, stars, Tex("star"), i - 2, 0);
	}

	static void LoseScreen()
	{
		Cameras();
		GameObject go = Obj("LoseScreen");
		LoseScreen lose = go.AddComponent<LoseScreen>();
		lose.clip = Clip("lose", 2);
		lose.buttonSound = Clip("button");
		Plane("btn_menu", go, Tex("btn_menu"), -1, -3);
		Plane("btn_restart", go, Tex("btn_restart"), 1, -3);
	}
}
