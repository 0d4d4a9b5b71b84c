/*
 * Starts the game from the host for a test, with a save of its own that starts empty.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	static Play()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
	}

	public static Session Start()
	{
		PlayerPrefs.DeleteAll();
		return Session.Start();
	}

	/// <summary>Runs the commands in order and returns all they printed.</summary>
	public static string Run(this Session session, params string[] commands)
	{
		return string.Concat(commands.Select(session.Run));
	}
}
