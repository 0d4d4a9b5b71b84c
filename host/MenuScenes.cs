/*
 * Scene builders: level select, the transitions and the comics.
 */
using UnityEngine;

public static partial class Scenes
{
	static void LevelSelectScreen() { Cameras(); }
	static void Transition() { Cameras(); }
	static void Comic() { Cameras(); }
	static void EndingComic() { Cameras(); }
}
