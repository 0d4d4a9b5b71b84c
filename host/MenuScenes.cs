/*
 * Scene builders: level select, the transitions and the comics.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void LevelSelectScreen()
	{
		Cameras();
		GameObject root = Obj("LevelSelectScreen", null, 0, 100, 1);
		LevelSelectScreen screen = root.AddComponent<LevelSelectScreen>();
		// No ResolutionTextureLoader is added here, so this call finds one only if adding
		// LevelSelectScreen already put it on root.
		root.GetComponent<ResolutionTextureLoader>().folder = "GUI";
		screen.numStart = new Vector2(190, 180);
		screen.numOffset = new Vector2(165, 190);
		screen.levelNumStyle = Style("level_num");
		screen.hiscoreStyle = Style("hiscore");
		screen.buttonSound = Clip("button");
		for (int i = 0; i < 18; i++) {
			// Six levels go in a row, 2 units apart. i % 6 picks x from -5 to 5 and i / 6 picks y
			// 2, 0 or -2, so level8 (i 7) lands at (-3, 0). All start with the unlocked and stars0
			// textures.
			GameObject level = Plane("level" + (i + 1), root, Res("GUI/1024x768/levelselection_unlocked"), -5 + 2 * (i % 6), 2 - 2 * (i / 6));
			Plane("stars", level, Res("GUI/1024x768/levelselection_stars0"), 0, -0.5f);
		}
		Plane("btn_back", root, Res("GUI/1024x768/btn_back"), -5, -4);
	}

	static void Transition()
	{
		Cameras();
		GameObject go = Obj("Transition");
		Anim(go, "transition", 3);
		Transition transition = go.AddComponent<Transition>();
		transition.textStyle = Style("level_text");
		transition.textRect = new Rect(450, 350, 300, 100);
	}

	static void Comic()
	{
		Cameras();
		// stopPreviousMusic is set on the comic's own Music component.
		Music("music_comic").stopPreviousMusic = true;
		ComicScreen screen = Obj("ComicScreen").AddComponent<ComicScreen>();
		screen.buttonSkipStyle = Style("btn_skip");
		screen.buttonContinueStyle = Style("btn_continue");
		screen.clickToContinue = Tex("click_to_continue", 512, 64);
		screen.buttonSound = Clip("button");
		// This is a flat name, length list for Anim: comic for 1 s, then pause4 to pause13 at 0.5
		// s each, eleven clips in all.
		var clips = new List<object> { "comic", 1 };
		for (int i = 4; i <= 13; i++)
			clips.AddRange(new object[] { "pause" + i, 0.5f });
		GameObject panels = Obj("Comic", screen.gameObject);
		Anim(panels, clips.ToArray());
		// The screen and its PauseResumeAnimation hold references to each other.
		screen.comicAnimation = panels.AddComponent<PauseResumeAnimation>();
		screen.comicAnimation.comicScreen = screen;
	}

	static void EndingComic()
	{
		Cameras();
		Music("music_ending").stopPreviousMusic = true;
		EndingComicScreen screen = Obj("EndingComicScreen").AddComponent<EndingComicScreen>();
		screen.buttonSkipStyle = Style("btn_skip");
		screen.buttonSound = Clip("button");
		Anim(Obj("Comic", screen.gameObject), "ending", 10);
	}
}
