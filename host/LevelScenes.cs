/*
 * Scene builders: the levels (one layout serves all), the win and lose screens.
 */
using UnityEngine;

public static partial class Scenes
{
	static void Level() { Cameras(); }
	static void WinScreen() { Cameras(); }
	static void LoseScreen() { Cameras(); }
}
