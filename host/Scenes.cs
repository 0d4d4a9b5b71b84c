/*
 * Stands in for the game's Unity scenes: one builder per scene the code loads, in build order,
 * making just the objects, names, tags, layers and field values the scripts look up, as a scene's
 * inspector would set them. No game logic lives here. The helpers below keep the builders short.
 */
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// This is set on the first Register call, so starting a second Session does not add the scenes
	/// again.
	/// </summary>
	static bool registered;

	public static void Register()
	{
		if (registered)
			return;
		registered = true;
		// Scenes are registered under the names Engine.LoadScene takes. Transition2, Transition3
		// and Level1 to Level3 reuse builders, so their objects are the same.
		Engine.AddScene("MenuScreen", MenuScreen);
		Engine.AddScene("LevelSelectScreen", LevelSelectScreen);
		Engine.AddScene("Transition", Transition);
		Engine.AddScene("Transition2", Transition);
		Engine.AddScene("Transition3", Transition);
		Engine.AddScene("Tutorial1", Tutorial);
		Engine.AddScene("Level1", Level);
		Engine.AddScene("Level2", Level);
		Engine.AddScene("Level3", Level);
		Engine.AddScene("WinScreen", WinScreen);
		Engine.AddScene("LoseScreen", LoseScreen);
		Engine.AddScene("Comic", Comic);
		Engine.AddScene("EndingComic", EndingComic);
	}

	// Helpers

	internal static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		// The parent is set before the position, so x, y and z are local to the parent. With no
		// parent they are world coordinates.
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>A textured plane: an object with a renderer showing texture.</summary>
	internal static GameObject Plane(string name, GameObject parent, Texture texture, float x = 0, float y = 0)
	{
		GameObject go = Obj(name, parent, x, y);
		// The texture may be null, as the menu title's is.
		go.AddComponent<Renderer>().material.mainTexture = texture;
		return go;
	}

	/// <summary>
	/// Each call makes a new texture, even for a name used before. The size is 64x64 unless given.
	/// </summary>
	internal static Texture2D Tex(string name, int w = 64, int h = 64) { return new Texture2D(w, h) { name = name }; }
	internal static Texture Res(string path) { return (Texture)Resources.Load(path); }
	internal static AudioClip Clip(string name, float length = 0.5f) { return new AudioClip(name, length); }

	/// <summary>
	/// A background texture of the same name is made only when w is above 0. Style("score") has
	/// none, while Style("btn_pause", 64, 64) gets a 64x64 one.
	/// </summary>
	internal static GUIStyle Style(string name, int w = 0, int h = 0)
	{
		var style = new GUIStyle { name = name };
		if (w > 0)
			style.normal.background = Tex(name, w, h);
		return style;
	}

	internal static Animation Anim(GameObject go, params object[] clipsAndLengths)
	{
		var anim = go.AddComponent<Animation>();
		// Arguments come in name, length pairs: Anim(go, "idle", 1, "run", 0.6f) adds two clips.
		// Convert.ToSingle accepts both the int and the float lengths.
		for (int i = 0; i < clipsAndLengths.Length; i += 2)
			anim.AddClip((string)clipsAndLengths[i], Convert.ToSingle(clipsAndLengths[i + 1]));
		return anim;
	}

	/// <summary>The main camera (tagged MainCamera) and the orthographic GUIPlaneCamera of the plane GUI.</summary>
	internal static Camera Cameras(float x = 0, float y = 1, float z = -10)
	{
		// The main camera defaults to (0, 1, -10). The GUIPlaneCamera is always at (0, 100, 0),
		// and only the main camera is returned.
		GameObject main = Obj("Main Camera", null, x, y, z);
		main.tag = "MainCamera";
		Camera camera = main.AddComponent<Camera>();
		GameObject gui = Obj("GUIPlaneCamera", null, 0, 100, 0);
		gui.AddComponent<Camera>().orthographic = true;
		return camera;
	}

	internal static Music Music(string clip)
	{
		// The music is a looping 60 s clip on its own object. The Music component is returned so
		// that callers can set its fields.
		GameObject music = Obj("Music");
		Music component = music.AddComponent<Music>();
		AudioSource source = music.AddComponent<AudioSource>();
		source.clip = Clip(clip, 60);
		source.loop = true;
		return component;
	}

	// Scenes

	static void MenuScreen()
	{
		Cameras();
		Obj("SceneLoader").AddComponent<SceneLoader>().loadingTextStyle.name = "loading";
		Music("music_menu");

		// The title plane has no material texture; its image is the 512x128 texture given to
		// GUIPlaneImage.
		GameObject title = Plane("title", null, null);
		title.AddComponent<SetRelativePositionInEditor>().screenPos = new Vector2(0.5f, 0.8f);
		title.AddComponent<GUIElementEntrance>().startingOffset = GUIElementEntrance.Positions.UP;
		title.AddComponent<GUIPlaneImage>().mTexture = Tex("title", 512, 128);

		GameObject menu = Obj("MenuScreen");
		Anim(menu, "Take 001", 1);
		MenuScreen screen = menu.AddComponent<MenuScreen>();
		screen.buttonFullscreenStyle = Style("btn_fullscreen");
		screen.buttonMusicStyle = Style("btn_music_on");
		screen.buttonMusicOffStyle = Style("btn_music_off");
		screen.buttonFXStyle = Style("btn_fx_on");
		screen.buttonFXOffStyle = Style("btn_fx_off");
		screen.buttonsOffset = new Vector2(40, 0);
		screen.margin = 10;
		screen.buttonSound = Clip("button");
		// The menu buttons stack one unit apart at y 0, -1 and -2.
		Plane("btn_play", menu, Tex("btn_play"), 0, 0);
		Plane("btn_clear", menu, Tex("btn_clear"), 0, -1);
		Plane("btn_story", menu, Tex("btn_story"), 0, -2);

		GameObject clear = Obj("ClearConfirmation");
		Anim(clear, "Take 001", 0.5f);
		clear.AddComponent<ClearConfirmation>().buttonSound = Clip("button");
		Plane("btn_ok", clear, Tex("btn_ok"), -1, 0);
		Plane("btn_cancel", clear, Tex("btn_cancel"), 1, 0);
	}
}
