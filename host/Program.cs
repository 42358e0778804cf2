using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene, prints the map and the state, then reads commands, one a line,
/// until quit or the end of input. An argument names the saved game's file.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Host host = new Host(Console.Out, args.Length > 0 ? args[0] : "playerprefs.json");
		host.Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			host.Do(line);
		}
	}
}
