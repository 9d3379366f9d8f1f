// Stand-in for the Google Play games sign-in service: keeps and prints the achievements unlocked.
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayGameService
{
	public static List<string> Unlocked = new List<string>();
	private static readonly GooglePlayGameService s_Instance = new GooglePlayGameService();

	public static GooglePlayGameService GetInstance()
	{
		return s_Instance;
	}

	public void UnlockAchievement(string id, float percent)
	{
		if (Unlocked.Contains(id)) return;
		Unlocked.Add(id);
		EngineLoop.Print("[achievement] " + id);
	}

	public void ShowAchievements()
	{
		EngineLoop.Print("[achievement] list: " + string.Join(", ", Unlocked));
	}
}
