// Does the engine host's part: runs one typed command (input for the game, frames) and reports what changed, as a player
// would see and hear it: app and game state, panels, labels and HUD, sounds, web views and URLs, native calls, saves.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Commands
{
	/// <summary>
	/// Lines the engine reported since the last command. Drained on every Execute.
	/// </summary>
	static readonly List<string> s_Events = new List<string>();
	/// <summary>
	/// The previous snapshot. When it is empty, the next command reports every key as new.
	/// </summary>
	static Dictionary<string, string> s_Last = new Dictionary<string, string>();
	/// <summary>
	/// Whether the button or touch is held, so that "move" drags only after "down".
	/// </summary>
	static bool s_MouseHeld, s_TouchHeld;

	public const string Help = "frames N | wait S | click PATH | stick I X Y | release I | touch down|move|up X Y | mouse down|move|up X Y | " +
		"key NAME | pause | resume | type PATH TEXT | webview MESSAGE | gui CAPTION | state | quit";

	/// <summary>
	/// Subscribed when Commands is first used; reports made before that are not collected.
	/// </summary>
	static Commands() { EngineLoop.Report += line => s_Events.Add(line); }

	// Forgets what was reported; the next command reports everything it sees.
	public static void Reset()
	{
		s_Events.Clear();
		s_Last = new Dictionary<string, string>();
		s_MouseHeld = s_TouchHeld = false;
	}

	public static string Execute(string line)
	{
		line = line.Trim();
		int space = line.IndexOf(' ');
		// "frames 10" gives verb "frames" and rest "10". A line without a space is all verb.
		string verb = space < 0 ? line : line.Substring(0, space), rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		string error;
		try { error = Run(verb, rest, rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { error = "bad arguments: " + line + " (" + Help + ")"; }
		var output = new List<string>();
		if (error != null) output.Add(error);
		// Identical lines merge in order of first appearance. Three "x" become "x (x3)".
		foreach (var group in s_Events.GroupBy(e => e)) output.Add(group.Key + (group.Count() > 1 ? " (x" + group.Count() + ")" : ""));
		s_Events.Clear();
		// No snapshot is taken after quit, and s_Last is left as it was.
		if (verb == "quit") return string.Join(Environment.NewLine, output);	// the game has let go of its objects
		Dictionary<string, string> now = Snapshot();
		if (verb == "state") output.AddRange(now.Select(pair => Show(pair.Key, null, pair.Value)));
		else
		{
			// Keys that are gone are reported as removed, except labels outside the HUD, whose
			// disappearance is not shown.
			foreach (var pair in s_Last) if (!now.ContainsKey(pair.Key) && (!pair.Key.StartsWith("label ") || pair.Key.StartsWith("label HUD/"))) output.Add(Show(pair.Key, pair.Value, null));
			foreach (var pair in now)
			{
				string before;
				// A new key shows only its value; a changed key shows "before -> after".
				if (!s_Last.TryGetValue(pair.Key, out before) || before != pair.Value) output.Add(Show(pair.Key, before, pair.Value));
			}
		}
		s_Last = now;
		if (EngineLoop.QuitRequested) output.Add("application quit");
		return output.Count == 0 ? "(no change)" : string.Join(Environment.NewLine, output);
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same in every locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static string Run(string verb, string rest, string[] a)
	{
		switch (verb)
		{
			case "frames": EngineLoop.Run(int.Parse(a[0])); return null;
			case "wait": EngineLoop.RunSeconds(F(a[0])); return null;
			case "state": return null;
			case "quit": EngineLoop.ApplicationQuit(); return "bye";
			// These break to the single frame run at the end.
			case "pause": case "resume": EngineLoop.ApplicationPause(verb == "pause"); break;
			case "key":
				var key = (KeyCode)Enum.Parse(typeof(KeyCode), a[0], true);
				// The key is down for one frame. The frame after the switch then runs with it
				// released.
				Input.HostKey(key, true); EngineLoop.Frame();
				Input.HostKey(key, false); break;
			case "mouse": case "touch":
				var point = new Vector3(F(a[1]), F(a[2]), 0);
				// "move" keeps the current held state: after "down" it drags, and on its own it
				// hovers.
				bool down = a[0] == "down" || (a[0] == "move" && (verb == "mouse" ? s_MouseHeld : s_TouchHeld));
				// Rejected before any input is sent or frame is run.
				if (a[0] != "down" && a[0] != "up" && a[0] != "move") return "mouse/touch take down, move or up";
				if (verb == "mouse") { s_MouseHeld = down; Input.HostMouse(point, down); }
				else { s_TouchHeld = down; Input.HostTouch(new Vector2(point.x, point.y), down); }
				break;
			case "stick": case "release":
				if (PlayerController.I == null || PlayerController.I.ctrl == null) return "no touch sticks here";
				TouchStick stick = PlayerController.I.ctrl.GetStick(int.Parse(a[0]));
				if (verb == "stick") stick.HostPress(new Vector2(F(a[1]), F(a[2]))); else stick.HostRelease();
				break;
			case "click":
				GameObject target = Find(rest);
				if (target == null) return "no object " + rest;
				// Hidden or disabled targets are refused. DontRequireReceiver makes an object
				// without OnClick do nothing.
				if (!target.activeInHierarchy) return rest + " is not shown";
				UIButton button = target.GetComponent<UIButton>();
				if (button != null && !button.isEnabled) return rest + " is disabled";
				target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
				break;
			case "type":
				// The path has spaces too: the longest leading words that name an input are the path, the rest is the text.
				for (int n = a.Length; n > 0; n--)
				{
					GameObject go = Find(string.Join(" ", a.Take(n)));
					UIInput input = go == null ? null : go.GetComponent<UIInput>();
					if (input == null) continue;
					if (!go.activeInHierarchy) return "the input is not shown";
					// The label text is set directly, then one frame lets the input react.
					input.label.text = string.Join(" ", a.Skip(n));
					EngineLoop.Frame();
					return null;
				}
				return "no input at " + rest;
			case "webview":
				// The last one found among active roots.
				WebViewObject view = All<WebViewObject>().LastOrDefault();
				if (view == null) return "no web view open";
				view.HostMessage(rest);
				break;
			case "gui": GUI.HostPress(rest); break;
			default: return "unknown command: " + verb + " (" + Help + ")";
		}
		// Every input command runs one frame, so its effect appears in the snapshot.
		EngineLoop.Frame();
		return null;
	}

	// "Root/child/child": the root by name (an active one first), then the children by name, hidden ones too.
	public static GameObject Find(string path)
	{
		int slash = path.IndexOf('/');
		string rootName = slash < 0 ? path : path.Substring(0, slash);
		GameObject root = EngineLoop.Roots.Where(r => r.name == rootName).OrderBy(r => r.activeInHierarchy ? 0 : 1).FirstOrDefault();
		if (root == null || slash < 0) return root;
		Transform found = root.transform.Find(path.Substring(slash + 1));
		return found == null ? null : found.gameObject;
	}

	static IEnumerable<T> All<T>() where T : Component
	{
		// Only active roots. GetComponentsInChildren without includeInactive skips inactive
		// children.
		return EngineLoop.Roots.Where(r => r.activeInHierarchy).SelectMany(r => r.GetComponentsInChildren<T>());
	}

	static string PathOf(Transform t)
	{
		string path = t.name;
		for (t = t.parent; t != null; t = t.parent) path = t.name + "/" + path;
		// The UI root prefix is dropped, and "Game/GameUI/Score" becomes "HUD/Score".
		return path.StartsWith(Scenes.UIRootName + "/") ? path.Substring(Scenes.UIRootName.Length + 1) : path.Replace("Game/GameUI/", "HUD/");
	}

	static string Show(string key, string before, string after)
	{
		// Panels report only opening and closing.
		if (key.StartsWith("panel ")) return (after == null ? "- closed " : "+ opened ") + key.Substring(6);
		// The value is a write time, so any flush prints "saved to disk".
		if (key == "prefs") return "saved to disk";
		if (after == null) return "- " + key;
		return (key.StartsWith("label ") ? "  " + key.Substring(6) : key) + ": " + (before == null ? after : before + " -> " + after);
	}

	/// <summary>
	/// 3.14 gives "3.1" and 5.0 gives "5".
	/// </summary>
	static string N(float v) { return v.ToString("0.#", CultureInfo.InvariantCulture); }
	/// <summary>
	/// y is dropped; only x and z are shown.
	/// </summary>
	static string At(Transform t) { return "(" + Mathf.RoundToInt(t.position.x).ToString() + ", " + Mathf.RoundToInt(t.position.z).ToString() + ")"; }	// on the ground, in whole units

	// What a player can see and hear now, as key/value pairs.
	static Dictionary<string, string> Snapshot()
	{
		var s = new Dictionary<string, string>();
		// Clones and the web view are left out; repeated names are merged and then sorted.
		s["scene"] = string.Join(", ", EngineLoop.Roots.Where(r => !r.name.EndsWith("(Clone)") && r.name != "WebView").Select(r => r.name).Distinct().OrderBy(n => n));
		if (App.UI != null) s["app"] = App.State.CurrentStateNo.ToString();
		if (GameController.I != null) s["game"] = GameController.I.GetCurrentStateNo() + (GameController.IsPause ? " (paused)" : "");
		// Shown only when not at normal speed.
		if (Time.timeScale != 1) s["time scale"] = N(Time.timeScale);
		// Every UIController under an active root counts as an open panel.
		foreach (UIController panel in All<UIController>()) s["panel " + PathOf(panel.transform)] = "open";
		UIMenu menu = All<UIMenu>().FirstOrDefault();
		if (menu != null)
		{
			var group = Scenes.Get<GameObject>(menu, "m_PanelGroup");
			// 1280 units per page, wrapped into 0..3. x = -2560 gives 2; x = 1280 gives -1, which
			// wraps to 3.
			s["menu page"] = ((Mathf.RoundToInt(-group.transform.localPosition.x / 1280f) % 4 + 4) % 4).ToString();
		}
		foreach (UITankSelectButton card in All<UITankSelectButton>())
		{
			Func<string, string> text = name => card.transform.Find(name).GetComponent<UILabel>().text;
			// Lists only buttons whose first child is active; disabled ones are marked.
			var buttons = new[] { "Start", "Upgrade", "Unlock" }.Select(k => card.transform.Find(k).GetChild(0)).Where(b => b.gameObject.activeSelf)
				.Select(b => b.parent.name.ToLower() + (b.GetComponent<UIButton>().isEnabled ? "" : " (disabled)"));
			s["lobby " + card.name] = text("Name") + (card.transform.Find("Lock").GetComponent<UISprite>().enabled ? " LOCKED" : "") + " | armor " + text("Armor") +
				" | " + text("Speed") + " | cost " + text("Cost") + " | " + string.Join(", ", buttons);
		}
		foreach (UILabel label in All<UILabel>())	// the tank cards' labels are in their lobby lines
			if (!string.IsNullOrEmpty(label.text) && !PathOf(label.transform).StartsWith("Robby/Grid/"))
				s["label " + PathOf(label.transform)] = label.text.Replace("\n", " / ");
		foreach (TextMesh mesh in All<TextMesh>()) if (!string.IsNullOrEmpty(mesh.text)) s["label " + PathOf(mesh.transform)] = mesh.text;
		foreach (UITexture texture in All<UITexture>()) if (texture.mainTexture != null || texture.material != null) s["image " + PathOf(texture.transform)] = "shown";
		float fade = App.UI == null ? 0 : Scenes.Get<UISprite>(App.UI, "m_FadeSprite").color.a;
		// An alpha of 0.5 shows "fading (50%)". At 0 the key is left out.
		if (fade > 0) s["screen"] = fade >= 1 ? "black" : "fading (" + Mathf.RoundToInt(fade * 100) + "%)";
		GameUI hud = All<GameUI>().FirstOrDefault();
		if (hud != null)
		{
			s["panel HUD"] = "open";
			foreach (string name in new[] { "Warning", "ArrowBlue", "ArrowYellow" })
				if (hud.transform.Find(name).gameObject.activeSelf) s["hud " + name] = "shown";
			Tank tank = PlayerController.I.CurrentTank;
			if (tank != null)
				s["tank"] = "at " + At(tank.transform) + " health " +
					N(tank.CurrentHealth) + "/" + N(tank.CurrentHealth / Math.Max(tank.GetHealthRatio(), 1e-6f)) + (tank.IsDead ? " DEAD" : "");
			Enemy[] enemies = EnemyController.I.gameObject.GetComponentsInChildren<Enemy>();
			s["enemies"] = enemies.Length + (enemies.Any(e => e.IsBoss) ? " (boss)" : "") + string.Concat(enemies.Select(e => " " + At(e.transform)));
			MissionController mission = MissionController.I;
			s["mission"] = "level " + mission.CurrentLevel + " " + (MissionTypeDef)mission.CurrentMission.MissionType + " " + mission.CurrentAmount + "/" +
				mission.CurrentMission.Amount + ", survivors " + All<Hostage>().Count() + ", heli " + mission.m_Helicopter.GetComponent<ResuceHeli>().Mode;
			s["energy"] = string.Join(" ", EnergyController.I.Energies.Where(e => e != null && e.gameObject.activeSelf)
				.Select(e => "(" + N(e.transform.position.x) + ", " + N(e.transform.position.z) + ")"));
			s["minimap"] = hud.gameObject.GetComponentsInChildren<exSprite>().Count(d => d.name.StartsWith("dot_") && d.enabled) + " dots" +
				(hud.transform.Find("MiniMap/Heliport").GetComponent<exSprite>().enabled ? ", heliport" : "");
		}
		// Only looping clips count as music; one-shot sounds are ignored.
		string music = string.Join(", ", All<AudioSource>().Where(a => a.isPlaying && a.loop && a.clip != null).Select(a => a.clip.name));
		if (music.Length > 0) s["music"] = music;
		foreach (WebViewObject view in All<WebViewObject>())
			s["webview " + view.Url] = (view.Visible ? "shown" : "hidden") + " margins " + string.Join(",", view.Margins);
		if (GUI.Drawn.Count > 0) s["gui"] = string.Join(" | ", GUI.Drawn);
		foreach (TankControls tank in All<TankControls>())
			s["demo " + tank.name] = "z " + N(tank.transform.position.z) + ", tracks " + N(tank.transform.Find("tracks").GetComponent<Animation>()["track_animation"].speed);
		// Every public field becomes a key. The unlock map shows as "0:0 1:-1 ...".
		if (GameController.I != null)
			foreach (object data in new object[] { CustomSaveData.save_field, SaveData.SystemSaveData })
				foreach (FieldInfo f in data.GetType().GetFields())
				{
					object v = f.GetValue(data);
					var map = v as Dictionary<int, int>;
					s["save " + f.Name] = map != null ? string.Join(" ", map.Select(p => p.Key + ":" + p.Value)) : Convert.ToString(v, CultureInfo.InvariantCulture);
				}
		// Read under the list's lock; only the last entry is shown.
		lock (ApiServer.RankingReceived) if (ApiServer.RankingReceived.Count > 0) s["server got ranking"] = ApiServer.RankingReceived.Last();
		string prefs = Path.Combine(PlayerPrefs.Folder, "prefs.json");
		// The write time changes on every flush, even when the content stays the same.
		if (GameController.I != null && File.Exists(prefs)) s["prefs"] = File.GetLastWriteTimeUtc(prefs).Ticks.ToString();
		return s;
	}
}
