using System;
using UnityEngine;

/// <summary>
/// The start: does the host's part and no more. It registers the scenes the game loads and runs
/// the engine stand-in's frame loop on the commands typed on standard input.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Player.Scenes[0] = Scenes.Boot;
		Player.Scenes[1] = Scenes.Town;
		Player.Scenes[2] = Scenes.Menu;
		Player.Scenes[5] = Scenes.Empty;
		Player.Run(Console.In, Console.Out);
		// The player's process ends at quit, and the game's threads with it.
		Environment.Exit(0);
	}
}
