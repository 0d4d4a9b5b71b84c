/*
 * Scene builder: the tutorial, the level layout with its LevelState disabled (so the player takes
 * TutorialPlayerInput) and the Tutorial's actions in order: a text shown while the player moves,
 * a wait, a throw at the crate, then a throw of the explosion ball fired again over the robot.
 * It also holds the small components: SetQualitySettings with LightMobile, the debug ReloadScene
 * button and a WorldPosInspector.
 */
using UnityEngine;

public static partial class Scenes
{
	static void Tutorial()
	{
		LevelLayout().enabled = false;
		Music("music_level");

		GameObject go = Obj("Tutorial");
		Tutorial tutorial = go.AddComponent<Tutorial>();
		tutorial.text = "Hit the targets: the bones go to your dog";
		tutorial.textPos = new Vector2(400, 60);
		tutorial.textSize = new Vector2(400, 60);
		tutorial.textStyle = Style("tutorial_text");
		tutorial.soundButton = Clip("button");

		ActionShowText show = go.AddComponent<ActionShowText>();
		show.text = "Run round with the arrows";
		show.time = 2;
		show.overlap = true;
		ActionMove move = go.AddComponent<ActionMove>();
		move.direction = 1;
		move.time = 1;
		go.AddComponent<ActionWait>().time = 1;
		ActionShoot shoot = go.AddComponent<ActionShoot>();
		shoot.target = GameObject.Find("Crate");
		shoot.aimTime = 0.5f;
		ActionShoot special = go.AddComponent<ActionShoot>();
		special.target = GameObject.Find("Robot");
		special.aimTime = 0.5f;
		special.activate = true;
		special.activateTarget = GameObject.Find("Robot");
		special.activateTime = 1.3f;

		GameObject frame = Obj("tutorialFrame", null, 0, 100, 1);
		Plane("btn_play", frame, Tex("btn_skip")).transform.localScale = new Vector3(2, 0.5f, 0.5f);

		Obj("LightMobile");
		Obj("QualitySettings").AddComponent<SetQualitySettings>();
		Obj("DebugReload").AddComponent<ReloadScene>();
		GameObject.Find("Player").AddComponent<WorldPosInspector>();
	}
}
