/*
 * Gives every test a started game: Start points it at a saves file, captures console output and
 * runs the host for a while. The other helpers send commands, read labels, count logged lines and
 * hit scenery objects through the shared controllers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh world for each test, started as the example starts the game, on a temporary saves file.
static class World
{
	/// <summary>
	/// Kept across Start calls so that keepSaves can reopen the same file.
	/// </summary>
	static string saves;
	static StringWriter output;

	public static void Start(RuntimePlatform platform = RuntimePlatform.LinuxPlayer, bool pro = false, bool keepSaves = false, float run = 0.5f)
	{
		if(!keepSaves) saves = Path.GetTempFileName();
		output = new StringWriter();
		Console.SetOut(output);
		Program.Start(platform, pro, saves);
		Host.Run(run);
	}

	public static void Do(params string[] commands) { foreach(string c in commands) Program.Command(c); }

	// A free round of that level, past the camera's opening turn.
	public static void Play(int level = 1) { Do("click MainMenu Play " + level, "wait 3.1"); }

	public static Controller C { get { return Controller.SharedController(); } }
	public static GameController Game { get { return GameController.SharedController(); } }
	public static GoatController Goat { get { return GoatController.SharedController(); } }

	public static string Label(string name)
	{
		GameObject go = GameObject.Find(name);
		// Returns null when no object has that name, which tests use to check that a label is
		// gone.
		return go ? go.GetComponent<UILabel>().text : null;
	}

	public static int Count(string text)
	{
		string s = output.ToString();
		int n = 0;
		// Searching again from i + 1 counts overlapping matches too.
		for(int i = s.IndexOf(text); i >= 0; i = s.IndexOf(text, i + 1)) n++;
		return n;
	}

	public static List<GameObject> Things(string name)
	{
		List<GameObject> found = new List<GameObject>();
		foreach(ObjectScript o in UnityEngine.Object.FindObjectsOfType(typeof(ObjectScript)))
			if(o.gameObject.name == name) found.Add(o.gameObject);
		return found;
	}

	public static void Smash(string name, int count)
	{
		// Hits the first count objects with that name, and GetRange throws when fewer exist.
		foreach(GameObject thing in Things(name).GetRange(0, count)) Goat.Hit(thing, true);
	}
}
