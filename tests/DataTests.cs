/*
 * Checks that the shipped data loads. The game lists exactly two GUI resolutions. A scene manager
 * built after saving stars reads the Park scene's three levels, their links and tutorial, and the
 * stored stars.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void GameAndSceneManagerReadTheShippedData()
	{
		Play.Start();
		Assert.Equal(new[] { "1024x768", "1920x1080" }, Game.Inst.GetGUIResolutions().Select(r => r.name).OrderBy(n => n));

		GameSave.Inst.SetStars("Park", 1, 2);
		// A new instance is built through the non-public constructor and Init after SetStars, so
		// it reads the 2 stars just saved for the second level.
		var fresh = (SceneManager)Activator.CreateInstance(typeof(SceneManager), true);
		typeof(SceneManager).GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fresh, null);
		Scene scene = fresh.CurrentScene;
		Assert.Equal("Park", scene.Name);
		Assert.Equal(new[] { "Level1", "Level2", "Level3" }, Enumerable.Range(0, scene.LevelCount).Select(i => scene.GetLevel(i).UnityScene));
		Assert.Same(scene.GetLevel(1), scene.GetLevel(0).Next);
		Assert.Equal("Tutorial1", scene.GetLevel(0).Tutorial);
		Assert.Null(scene.GetLevel(1).Tutorial);
		Assert.Equal(2, scene.GetLevel(1).Stars);
		Assert.Same(scene.GetLevel(0), scene.CurrentLevel);
	}
}
