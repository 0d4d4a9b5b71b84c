/*
 * Scene builder: the tutorial (the level layout with its LevelState disabled, and the Tutorial's actions).
 */
using UnityEngine;

public static partial class Scenes
{
	static void Tutorial() { Cameras(); }
}
