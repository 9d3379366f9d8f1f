// Does the engine host's part: starts the game at its title menu (or, with "demo", the art pack's demo menu) and reads one
// command a line from standard input until EOF or "quit", printing what changed after each.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// The native bridge's answers (README, Settings): the installed packages and a Google+ sign-in already made.
		string packages = Environment.GetEnvironmentVariable("NATIVE_PACKAGES") ?? "";
		Native.InstalledPackages.UnionWith(packages.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
		Native.GooglePlusSignedIn = Environment.GetEnvironmentVariable("NATIVE_GOOGLEPLUS") == "1";
		Scenes.Boot(args.Length > 0 && args[0] == "demo" ? "demo" : "game", null);
		Console.WriteLine("commands: " + Commands.Help);
		Console.WriteLine(Commands.Execute("frames 1"));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			Console.WriteLine(Commands.Execute(line));
			if (line == "quit") break;
			if (EngineLoop.QuitRequested) { EngineLoop.ApplicationQuit(); break; }
		}
		if (line == null) EngineLoop.ApplicationQuit();
		ApiServer.Stop();
	}
}
