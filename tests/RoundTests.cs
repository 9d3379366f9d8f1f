// Played through the host: the round, enemies, missions, energy, mini map, pause, result, the sound engine, the ad
// panels and the ex2D touch button. The tutorial round is done (as after a first play), so pausing works.
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : TestBase
{
	/// <summary>
	/// TimerShown parses the HUD "Timer" text as a whole number, so comparisons on it only see
	/// whole-second changes.
	/// </summary>
	static int TimerShown { get { return int.Parse(Hud("Timer")); } }
	/// <summary>
	/// Enemies is read fresh from the enemy controller's children on every access, so a count taken
	/// earlier can be compared with it after kills.
	/// </summary>
	static Enemy[] Enemies { get { return EnemyController.I.gameObject.GetComponentsInChildren<Enemy>(); } }

	[Fact]
	public void RoundSpawnsTheChosenTankThatDrivesAndFiresUntilTimeUp()
	{
		// Tank level 2 is saved before the round starts, so the armor check below sees the
		// levelled value of 14.
		Saved(tank0Level: 2);
		StartRound();
		Assert.Equal(ApplicationManager.STATE.GAME, AppState);
		Assert.Equal(GameController.STATE.GAME, GameState);
		Assert.Equal(14f, Tank.CurrentHealth);		// the armor of tank 1 at level 2
		int timer = TimerShown;

		Drive(0, 1, 1);
		Assert.True(Tank.transform.position.z > 3, "the tank drove forward");
		// The second stick is held for half a second and then released, and a "Bullet(Clone)" root
		// shows that a shot was spawned.
		Run("stick 1 0 1");
		Wait(0.5f);
		Run("release 1");
		Assert.Contains(EngineLoop.Roots, r => r.name == "Bullet(Clone)");
		// About one and a half seconds have passed since the timer was read, which is enough for
		// the whole-second display to drop.
		Assert.True(TimerShown < timer);

		Drive(0, 1, 12);	// at the wall (z 99 to 101) and pressing on it
		// Pressing on the wall stops the tank about two units short of its near face at 99, so its
		// position settles near 97 however long it pushes.
		Assert.InRange(Tank.transform.position.z, 96.9f, 97.1f);
		Assert.InRange(Tank.CurrentHealth, 11f, 13.5f);		// the wall's scratches

		// Drive and wait times add up to 1 + 0.5 + 12 + 46 = 59.5 s, which is past the round's
		// time, so the app must have moved to the result screen.
		Wait(46);
		Assert.Equal(ApplicationManager.STATE.RESULT, AppState);
	}

	[Fact]
	public void EnemiesComeOutAtAGeneratorAndDieToBulletsForScore()
	{
		Saved();
		StartRound();
		Drive(0, 1, 3.5f);
		int enemies = Enemies.Length;
		Assert.True(enemies > 0, "a wave came out");
		// Every spawned enemy must also be in the controller's Enemies list, because pause walks
		// that list to disable them.
		Assert.All(Enemies, e => Assert.Contains(e, EnemyController.I.Enemies));

		// The loop fires until the first enemy dies or 20 tries (about 4 s) are used up.
		for (int i = 0; i < 20 && Enemies.Length == enemies; i++)
		{
			FireAtTheNearestEnemy();
			Wait(0.2f);
		}
		Run("release 1");
		Assert.True(Enemies.Length < enemies);
		Assert.True(int.Parse(Hud("Score")) > 0);
		// totalKill is read from save data, so a kill has to reach the saved record as well as the
		// HUD.
		Assert.True(CustomSaveData.save_field.totalKill > 0);	// saved with the result
	}

	[Fact]
	public void RescueMissionClearsAtTheHeliportWithBonusTime()
	{
		Saved();
		StartRound();
		Assert.Equal("Rescue 3 survivors!", Hud("MissionStatus"));
		// Driving 2.2 s and waiting 1.5 s lets the tank reach a survivor and finish the pickup.
		Drive(0, 1, 2.2f);
		Wait(1.5f);
		Assert.Equal("1 rescued", Hud("RescueCount"));

		float timeLeft = PlayerController.I.CurrentTime;
		Drive(0, -1, 6);
		Wait(1);
		Assert.Contains("TIME +5sec", Hud("MissionComplete"));
		float expected = timeLeft - 7.1f + 5;		// 7.1 s driven, 5 s bonus
		// The half-second margin absorbs frame timing around the driven time.
		Assert.InRange(PlayerController.I.CurrentTime, expected - 0.5f, expected + 0.5f);
		// Once the mission clears, the rescue helicopter switches to ESCAPE.
		Assert.Equal(ResuceHeli.MODE.ESCAPE, MissionController.I.m_Helicopter.GetComponent<ResuceHeli>().Mode);
	}

	[Fact]
	public void EnergyHealsTheTankAndTheNextOneShows()
	{
		Saved();
		StartRound();
		Tank.Damage(6);
		// Only active energies are kept, so the visible set before the pickup can be compared with
		// the one after.
		Energy[] before = EnergyController.I.Energies.Where(e => e.gameObject.activeSelf).ToArray();

		UnityEngine.Random.seed = 2;	// a draw where Shuffle lands on a hidden spot (it skips, not re-rolls, a taken or shown one)
		Drive(1, 0.4f, 3);
		Wait(1);
		Assert.Equal(6f, Tank.CurrentHealth, 3);	// 4 of 10, healed by a fifth
		Energy[] after = EnergyController.I.Energies.Where(e => e.gameObject.activeSelf).ToArray();
		// The count stays the same while the set differs, because the picked energy is hidden and
		// another one is shown in its place.
		Assert.Equal(before.Length, after.Length);
		Assert.NotEqual(before, after);
	}

	[Fact]
	public void MiniMapShowsSurvivorsAndEnergiesAroundTheTank()
	{
		Saved();
		StartRound();
		Transform map = Commands.Find("Game/GameUI/MiniMap").transform;
		// A dot counts only if its name starts with "dot_", it is enabled and its color matches
		// exactly; the cyan count falls by one after a pickup, so cyan dots track survivors.
		System.Func<Color, int> dots = color => map.gameObject.GetComponentsInChildren<exSprite>().Count(d => d.name.StartsWith("dot_") && d.enabled && d.color.Equals(color));
		Assert.Equal(6, dots(Color.cyan));
		Assert.Equal(2, dots(new Color(0, 0.75f, 0)));
		Assert.True(map.Find("Heliport").GetComponent<exSprite>().enabled);

		Drive(0, 1, 2.2f);
		Wait(1.5f);		// a survivor picked up
		Assert.Equal(5, dots(Color.cyan));
		// The map background moves down as the tank drives forward.
		Assert.True(map.Find("Background").localPosition.y < -4, "the map scrolled with the tank");
	}

	[Fact]
	public void PauseMenuStopsTheRoundClosesRetriesAndLeaves()
	{
		Saved();
		StartRound();
		// Calling the generator's trigger with the tank's collider spawns enemies without driving
		// there, and one frame lets them appear before the pause.
		EnemyController.I.EnemyGenerators.First().OnTriggerEnter(Tank.collider);
		Run("frames 1");
		Run("pause");
		Assert.Equal(GameController.STATE.PAUSE, GameState);
		Assert.All(EnemyController.I.Enemies, e => Assert.False(e.enabled));
		Assert.True(Shown("PauseMenu"));
		int timer = TimerShown;
		Wait(1);
		// The timer shows the same value after a second, so time is stopped during the pause.
		Assert.Equal(timer, TimerShown);

		Click("PauseMenu/Panel Button/Pricy");
		// The privacy policy is checked through the webview line written to the log.
		Assert.Contains(Lines, l => l.StartsWith("[webview] shown ") && l.Contains("privacypolicy"));
		Click("PrivacyPolicy/Button Close");
		Click("PauseMenu/Panel Front/Button Close");
		Assert.False(Shown("PauseMenu"));
		// Closing the menu returns the round to GAME and re-enables every listed enemy.
		Assert.Equal(GameController.STATE.GAME, GameState);
		Assert.NotEmpty(EnemyController.I.Enemies);
		Assert.All(EnemyController.I.Enemies, e => Assert.True(e.enabled));
		Wait(1);
		Assert.True(TimerShown < timer);

		Run("pause");
		Click("PauseMenu/Panel Button/Button Retry");
		Wait(1.1f);	// the fade out, then the round's first frame
		Assert.Equal(GameController.STATE.GAME, GameState);
		// Retry restarts the round at full time, so the timer reads 58 or more.
		Assert.True(TimerShown >= 58, "a new round started");

		Wait(3);
		Run("pause");
		Click("PauseMenu/Panel Button/Button Robby");
		Wait(1);
		Assert.Equal(ApplicationManager.STATE.ROBBY, AppState);
	}

	[Fact]
	public void ResultCountsTheRoundUpAndSavesThePoints()
	{
		Saved();
		StartRound();
		Drive(0, 1, 2.2f);
		Wait(1.5f);		// one survivor rescued
		// Fifty-eight more seconds run the round out after the rescue.
		Wait(58);
		Assert.Equal(ApplicationManager.STATE.RESULT, AppState);
		// Six more seconds let the result screen finish counting up and reach the RESULT game
		// state.
		Wait(6);
		Assert.Equal(GameController.STATE.RESULT, GameState);
		Assert.Equal("1", Text("Result(Clone)/Panel Score/Label Rescued"));
		Assert.Equal("1200", Text("Result(Clone)/Panel Score/Label Bonus"));
		Assert.Equal("1200", Text("Result(Clone)/Panel Score/Label Total"));
		// Total equals the 1200 bonus, and Reloaded must read back the same value as totalPoint.
		Assert.Equal(1200, Reloaded().totalPoint);
		// PlayCount and the achievement line both come from this first finished round.
		Assert.Equal(1, SaveData.SystemSaveData.PlayCount);
		Assert.Contains("[achievement] ACHIEVEMENT_ID_01", Lines);
		Assert.Equal("Stage Clear", Text("Result(Clone)/Panel Middle/Label StageClear"));
		Assert.Equal(new[] { "22:30", "1" }, new[] { Text("Result(Clone)/Panel Middle/Label Score"), Text("Result(Clone)/Panel Rank/Label Rank") });
		Assert.False(Find("Result(Clone)/Sprite HighScore").activeSelf);

		Click("Result(Clone)/Panel Rank/Button Title");
		Wait(1);
		Assert.Equal(ApplicationManager.STATE.MENU, AppState);
	}

	[Fact]
	public void MusicFadesBetweenScreensAndEffectsPlay()
	{
		Saved();
		ToLobby();
		AudioSource title = Music.Single();
		Assert.Equal("TITLE", title.clip.name);

		Click("Robby/Grid/Tank0/Start/TankSelect_0");
		Wait(0.5f);
		// Half a second after a tank is chosen, the title music is part way through its fade out.
		Assert.InRange(title.volume, 0.2f, 0.8f);	// fading out
		Wait(3.5f);
		Assert.Equal(new[] { "CAR_00" }, MusicNames);

		Run("pause");
		// Pausing plays the OK effect as a one-shot.
		Assert.Contains("[sound] play OK (one shot)", Lines);
	}

	[Fact]
	public void AdPanelsListTheServersAdsAndOpenThem()
	{
		Saved();
		StartRound();
		Run("pause");
		// The wait lets the ad panel fill before its text is read.
		Wait(0.5f);
		TextMesh title = Find("PauseMenu/Panel Ads/Text").GetComponent<TextMesh>();
		Assert.True(Shown("PauseMenu/Panel Ads/AdSprite"));
		Assert.Equal("Puzzle Garden", title.text);
		Click("PauseMenu/Panel Ads/Button Next");
		Assert.Equal("Space Courier", title.text);
		Click("PauseMenu/Panel Ads/AdSprite");
		// Each ad's URL is Property.ApiUrl followed by that app's path.
		Assert.Contains("[url] " + Property.ApiUrl + "apps/space-courier", Lines);

		Click("PauseMenu/Panel Front/Button Close");
		Tank.Damage(100);	// destroyed: the round ends
		// Five seconds carry the destroyed round through to the result screen and its ad icons.
		Wait(5);
		Assert.Equal("Tiny Farm", Find("Result(Clone)/Panel Ads/AdsIcon_2/Label").GetComponent<TextMesh>().text);
		Click("Result(Clone)/Panel Ads/AdsIcon_2");
		Assert.Contains("[url] " + Property.ApiUrl + "apps/tiny-farm", Lines);
	}

	[Fact]
	public void TappingTheHudPauseButtonPauses()
	{
		Saved();
		StartRound();
		// A down and an up at the same point tap the HUD pause button, and the state must change
		// with no frame waited.
		Run("touch down 440 760");
		Run("touch up 440 760");
		Assert.Equal(GameController.STATE.PAUSE, GameState);
		Assert.True(Shown("PauseMenu"));
	}
}
