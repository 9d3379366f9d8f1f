// Shared set-up for the rule tests: the host boots a fresh game (or demo) with its saves in a temp folder.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public abstract class RuleBase : IDisposable
{
	protected const string UI = "UI Root (2D) Portrait/";
	protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "rule-tests-" + Guid.NewGuid().ToString("N"));

	protected RuleBase() { Directory.CreateDirectory(SaveFolder); }

	protected void Boot(string mode = "game")
	{
		Scenes.Boot(mode, SaveFolder);
		Run("frames 1");
	}

	protected static string Run(string command) { return Commands.Execute(command); }
	protected static GameObject Find(string path) { return Commands.Find(path); }

	// Title with the how-to closed (it stops time), then the lobby.
	protected void ToTitle() { Boot(); Run("click " + UI + "HowTo/Button Close"); }
	protected void ToLobby() { ToTitle(); Run("click " + UI + "Menu/Button Start"); Run("wait 1.5"); }
	protected void StartRound() { ToLobby(); Run("click " + UI + "Robby/Grid/Tank0/Start/TankSelect_0"); Run("wait 4"); }

	// A save as an earlier run left it (Boot loads it).
	protected void Saved(int points, int tank0Level, bool tutorialDone = false)
	{
		PlayerPrefs.Folder = SaveFolder;
		CustomSaveData.save_field = new CustomSaveData.SaveField { totalPoint = points, HasFinishedTutorial = tutorialDone };
		CustomSaveData.save_field.unlockStatus[0] = tank0Level;
		CustomSaveData.Save();
	}

	protected static T Field<T>(object target, string name)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return (T)f.GetValue(target);
		}
		throw new MissingFieldException(target.GetType().Name, name);
	}

	protected static GameObject ById(int id) { return EngineLoop.Roots.FirstOrDefault(r => r.GetInstanceID() == id); }

	public void Dispose()
	{
		EngineLoop.Reset();
		try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
	}
}
