using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start as the README does, the built example on typed commands, and returns what it
/// printed. Each game starts its own planner on the planner's port, so games run one at a time, in
/// a process group of their own that is ended afterwards with whatever the game left running.
/// </summary>
static class Start
{
	/// <summary>Boot, Play, and the loading screen cleared: the goblin stands at the camp.</summary>
	public static readonly string[] Town = { "wait 1", "click 300 410", "wait 3" };
	/// <summary>OK on the overlord's bubble and on the scroll; the game stood still while they showed,
	/// so a moment passes before the next click, as it would for a player.</summary>
	public static readonly string[] BubbleOk = { "click 310 350", "wait 0.1" };
	public static readonly string[] ScrollOk = { "click 650 485", "wait 0.1" };
	static readonly string[] places = { "camp", "market", "tavern", "cave", "bridge", "tower" };

	/// <summary>Where the scene puts things on the screen of their location's camera.</summary>
	static readonly Dictionary<string, int[]> shown = new Dictionary<string, int[]>
	{
		{ "light_spell", new[] { 340, 534 } }, { "love_spell", new[] { 460, 534 } }, { "kill_spell", new[] { 580, 534 } },
		{ "alchemy_spell", new[] { 700, 534 } }, { "teleport_spell", new[] { 820, 534 } }, { "money", new[] { 1060, 534 } },
		{ "money_2", new[] { 1180, 534 } }, { "torch", new[] { 390, 534 } }, { "sword", new[] { 390, 534 } },
		{ "poison", new[] { 390, 534 } }, { "tonic", new[] { 890, 484 } }, { "ale", new[] { 890, 484 } },
		{ "witch", new[] { 890, 384 } }, { "wolf", new[] { 1090, 384 } }, { "merchant", new[] { 890, 384 } },
		{ "barkeep", new[] { 890, 384 } }, { "bandit", new[] { 1090, 384 } }, { "guard", new[] { 890, 384 } },
	};

	public static string Play(params string[] commands) { return Play(null, commands); }

	/// <summary>Plays the commands; during() runs while the game still runs, after they are sent.</summary>
	public static string Play(Action<StringBuilder> during, params string[] commands)
	{
		ProcessStartInfo info = new ProcessStartInfo("setsid", "dotnet \"" + Path.Combine(AppContext.BaseDirectory, "example.dll") + "\"");
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		info.UseShellExecute = false;
		StringBuilder output = new StringBuilder();
		using (Process game = Process.Start(info))
		{
			game.OutputDataReceived += (sender, line) => { if (line.Data != null) lock (output) output.AppendLine(line.Data); };
			game.ErrorDataReceived += (sender, line) => { };
			game.BeginOutputReadLine();
			game.BeginErrorReadLine();
			game.StandardInput.Write(string.Join("\n", commands) + "\n");
			game.StandardInput.Flush();
			if (during != null) during(output);
			game.StandardInput.Close();
			bool ended = game.WaitForExit(120000);
			Process.Start("kill", "-KILL -- -" + game.Id).WaitForExit();
			game.WaitForExit();
			Assert.True(ended, "the game did not end: " + output);
		}
		return output.ToString();
	}

	public static string[] Steps(params object[] parts)
	{
		List<string> all = new List<string>();
		foreach (object part in parts)
		{
			if (part is string) all.Add((string)part);
			else all.AddRange((string[])part);
		}
		return all.ToArray();
	}

	/// <summary>Clicks a thing and then option k of the n its radial menu offers; the menu is
	/// centred on the click, kept 300 px from the top and bottom and 200 px from the sides.</summary>
	public static string[] Choose(string name, int k, int n)
	{
		int[] p = shown[name];
		return Steps("click " + name, Slice(Math.Min(Math.Max(p[0], 200), 1080), Math.Min(Math.Max(p[1], 300), 468), k, n));
	}

	/// <summary>The same for the item in the inventory bar's slot (null slots take no place).</summary>
	public static string[] ChooseHeld(int slot, int k, int n)
	{
		int x = 343 + 93 * slot;
		return Steps("click " + x + " 723", Slice(x, 723, k, n));
	}

	static string Slice(int x, int y, int k, int n)
	{
		double angle = (k + 0.5) * Math.PI / n;
		return "click " + Math.Round(x + 100 * Math.Cos(angle)) + " " + Math.Round(y - 100 * Math.Sin(angle));
	}

	/// <summary>Clicks the signpost to a place and its one option, Walk, then waits for the walk
	/// (places stand 2000 units apart, walked at 1000 a second).</summary>
	public static string[] Walk(string from, string to)
	{
		List<string> others = new List<string>(places);
		others.Remove(from);
		int distance = Math.Abs(Array.IndexOf(places, to) - Array.IndexOf(places, from));
		return Steps("click " + to, "click " + (390 + 150 * others.IndexOf(to)) + " 200", "wait " + (2 * distance + 1));
	}

	/// <summary>What each "screen" printed while the sidebar showed, in order.</summary>
	public static string[] Sidebars(string output)
	{
		string[] parts = output.Split("DrawTexture 0,0,1280,768 steps_background");
		return parts[1..];
	}

	public static string[] Take(string item) { return Steps(Choose(item, 0, 2), "wait 2"); }
}
