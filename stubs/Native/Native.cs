// Stand-in for the game's native Android plug-in bridge: prints every call and answers from the settings below.
using System.Collections.Generic;
using UnityEngine;

public static class Native
{
	public static bool NetworkConnected = true;
	public static HashSet<string> InstalledPackages = new HashSet<string>();
	public static bool GooglePlusSignedIn = false;

	private static void Print(string name, params object[] args)
	{
		EngineLoop.Print("[native] " + name + "(" + string.Join(", ", args) + ")");
	}

	public static bool IsConnectedNetwork()
	{
		Print("IsConnectedNetwork");
		return NetworkConnected;
	}

	public static void enableAds(bool enable) { Print("enableAds", enable); }

	public static void TrackPageView(string page) { Print("TrackPageView", page); }

	public static void SNSTrackPageView(string page) { Print("SNSTrackPageView", page); }

	public static void ShowMessage(string title, string message, string button) { Print("ShowMessage", title, message, button); }

	public static void applicationQuit()
	{
		Print("applicationQuit");
		Application.Quit();
	}

	public static bool checkInstallPackage(string package)
	{
		Print("checkInstallPackage", package);
		return InstalledPackages.Contains(package);
	}

	public static bool isConnectedGooglePlus()
	{
		Print("isConnectedGooglePlus");
		return GooglePlusSignedIn;
	}

	public static void signInGooglePlus() { Print("signInGooglePlus"); }

	public static void postFacebook(string link, string name, string description, string picture) { Print("postFacebook", link, name, description, picture); }

	public static void ProcessKillCommit() { Print("ProcessKillCommit"); }
}
