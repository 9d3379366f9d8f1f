// Shared set-up for the tests: the host boots the scene with its saves in a fresh temp folder, input goes in as the
// host's typed commands, and every line the host would print (sounds, URLs, native calls) is collected.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public abstract class TestBase : IDisposable
{
	protected const string UI = Scenes.UIRootName + "/";
	protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	protected readonly List<string> Lines = new List<string>();

	protected TestBase()
	{
		EngineLoop.Report += Lines.Add;
		GooglePlayGameService.Unlocked.Clear();	// a new player
	}

	public void Dispose()
	{
		EngineLoop.Report -= Lines.Add;
		EngineLoop.Reset();
		Native.InstalledPackages.Clear();
		Native.GooglePlusSignedIn = false;
		try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
	}

	// Progress an earlier run left (its tutorial round played), written the game's own way.
	protected void Saved(int points = 0, int kills = 0, int tank0Level = 0)
	{
		PlayerPrefs.Folder = SaveFolder;
		CustomSaveData.save_field = new CustomSaveData.SaveField { totalPoint = points, totalKill = kills, HasFinishedTutorial = true };
		CustomSaveData.save_field.unlockStatus[0] = tank0Level;
		CustomSaveData.Save();
	}

	protected void Boot(string mode = "game")
	{
		Scenes.Boot(mode, SaveFolder);
		Run("frames 1");
	}

	protected static string Run(string command) { return Commands.Execute(command); }
	protected static void Wait(float seconds) { Run(FormattableString.Invariant($"wait {seconds}")); }

	// Clicks a button under the UI root, as the host does; fails when the player could not have clicked it.
	protected static string Click(string path)
	{
		string output = Run("click " + UI + path);
		Assert.False(output.StartsWith("no object ") || output.StartsWith(UI + path + " is "), output);
		return output;
	}

	protected static GameObject Find(string path) { return Commands.Find(UI + path); }
	protected static bool Shown(string path) { GameObject go = Find(path); return go != null && go.activeInHierarchy; }
	protected static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
	protected static string Hud(string name) { GameObject go = Commands.Find("Game/GameUI/" + name); return go.activeInHierarchy ? go.GetComponent<UILabel>().text : null; }
	protected static ApplicationManager.STATE AppState { get { return App.State.CurrentStateNo; } }
	protected static GameController.STATE GameState { get { return GameController.I.GetCurrentStateNo(); } }
	protected static Tank Tank { get { return PlayerController.I.CurrentTank; } }

	// What the saves on disk hold now, read back through the game's Load.
	protected CustomSaveData.SaveField Reloaded()
	{
		PlayerPrefs.Folder = SaveFolder;
		CustomSaveData.Load();
		SaveData.Load();
		return CustomSaveData.save_field;
	}

	// The looping music the player hears.
	protected static IEnumerable<AudioSource> Music
	{
		get { return EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<AudioSource>()).Where(a => a.isPlaying && a.loop && a.clip != null); }
	}
	protected static string[] MusicNames { get { return Music.Select(a => a.clip.name).ToArray(); } }

	protected void ToTitle() { Boot(); Click("HowTo/Button Close"); }
	protected void ToLobby() { ToTitle(); Click("Menu/Button Start"); Wait(1.5f); }
	protected void StartRound() { ToLobby(); Click("Robby/Grid/Tank0/Start/TankSelect_0"); Wait(4); }

	protected static void Drive(float x, float z, float seconds) { Run(FormattableString.Invariant($"stick 0 {x} {z}")); Wait(seconds); Run("release 0"); }
	// Presses the fire stick towards a point on the ground.
	protected static void FireAt(Vector3 target) { Vector3 aim = (target - Tank.transform.position).normalized; Run(FormattableString.Invariant($"stick 1 {aim.x} {aim.z}")); }
	// Presses it towards the nearest enemy out (they come out at random spots around their generator).
	protected static void FireAtTheNearestEnemy()
	{
		Vector3 tank = Tank.transform.position;
		FireAt(EnemyController.I.gameObject.GetComponentsInChildren<Enemy>().Select(e => e.transform.position).OrderBy(p => (p - tank).magnitude).First());
	}
}
