/*
 * The start: registers the scenes, loads MenuScreen and reads the commands of README, one a line,
 * from standard input; the end of input quits (the engine writes PlayerPrefs on quit, as Unity
 * does).
 */
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Session session = Session.Start();
		Console.Write(session.Run("frames 1"));
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			Console.Write(session.Run(line));
		}
		PlayerPrefs.Save();
	}
}
