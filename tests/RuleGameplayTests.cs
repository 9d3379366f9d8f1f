// Rules of a round: the mission lottery, bonus time, level cap and helicopter (MissionController, ResuceHeli), the tank's
// damage stages, flash, heal and single death (Tank), generators' waves and bosses (EnemyGenerator, EnemyController),
// enemies' distance rules, combos and bullet kills (Enemy, Bullet, PlayerController), a tank's burst sound (EnemyTank),
// pickups (Energy), pausing, time up, the result's bonus and stars, and the class.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleGameplayTests : TestBase
{
	static MissionController Mission { get { return MissionController.I; } }

	[Fact]
	public void TheEnemyLotteryFollowsTheMissionWeights()
	{
		StartRound();
		// At the first mission, every draw gives kind 0.
		Assert.All(Enumerable.Range(0, 100), _ => Assert.Equal(0, Mission.EnemyLottery()));
		Mission.LevelUp();
		Mission.LevelUp();
		Assert.Equal(new[] { 5, 2, 2, 1 }, Mission.CurrentMission.Tendency);
		var counts = new int[5];
		// The result is shifted by one so that the -1 of an empty lottery lands in counts[0]. The
		// weights 5, 2, 2, 1 sum to 10, so 10000 draws should give about 5000, 2000, 2000 and
		// 1000.
		for (int i = 0; i < 10000; i++) counts[Mission.EnemyLottery() + 1]++;
		Assert.Equal(0, counts[0]);
		Assert.InRange(counts[1], 4700, 5300);
		Assert.InRange(counts[2], 1800, 2200);
		Assert.InRange(counts[3], 1800, 2200);
		Assert.InRange(counts[4], 850, 1150);
		Mission.CurrentMission.Tendency = new List<int> { 0, 0, 0, 0 };
		// With every weight at zero, no kind can be drawn and the lottery answers -1.
		Assert.Equal(-1, Mission.EnemyLottery());
	}

	[Fact]
	public void ClearingAtTheHeliAddsTwoNMinusOneTimesTheBonusTime()
	{
		StartRound();
		float time = PlayerController.I.CurrentTime;
		// With nothing rescued yet, touching the heli adds no time.
		Mission.TouchRescueHeli();
		Assert.Equal(time, PlayerController.I.CurrentTime);
		Mission.CountUpRescue();
		Mission.CountUpRescue();
		Assert.Equal(1, Mission.CurrentLevel);
		Assert.Equal(5, Mission.CurrentMission.BonusTime);
		Mission.TouchRescueHeli();
		// Two rescues at level 1, whose bonus time is 5, give (2 × 2 − 1) × 5 = 15 seconds, and
		// the count starts again at 0.
		Assert.Equal(time + 15, PlayerController.I.CurrentTime, 3);
		Assert.Equal(0, Mission.CurrentAmount);
		Assert.Contains("2 Rescued!!\nTIME +15sec", Hud("MissionComplete"));
	}

	[Fact]
	public void EachMissionCountsOnlyItsOwnKindOfProgress()
	{
		StartRound();
		Mission.CountUpZombie();
		// At the first mission, neither zombie kills nor boss kills count.
		Mission.CountUpBoss();
		Assert.Equal(0, Mission.CurrentAmount);
		Mission.LevelUp();	// rush: 5 kills
		Mission.CountUpBoss();
		Assert.Equal(0, Mission.CurrentAmount);
		Mission.CountUpZombie();
		Assert.Equal("1 done so far", Hud("MissionStatus"));
		// This leaves 29.9 seconds on the clock, which turns the status text into "Hurry up!" from
		// the next kill on.
		PlayerController.I.AddTimer(30 - PlayerController.I.CurrentTime - 0.1f);
		Mission.CountUpZombie();
		Assert.Equal("Hurry up!", Hud("MissionStatus"));
		for (int i = 0; i < 3; i++) Mission.CountUpZombie();
		Assert.Equal(0, Mission.CurrentAmount);
		// Five kills at bonus time 5 give (2 × 5 − 1) × 5 = 45 seconds.
		Assert.Contains("TIME +45sec", Hud("MissionComplete"));
		Assert.Equal(2, Mission.CurrentLevel);	// the clear leads on to the boss mission
		// The boss mission ignores zombie kills.
		Mission.CountUpZombie();
		Assert.Equal(0, Mission.CurrentAmount);
		float time = PlayerController.I.CurrentTime;
		Mission.CountUpBoss();
		Assert.Equal(time + 5, PlayerController.I.CurrentTime, 3);
		Assert.Equal(3, Mission.CurrentLevel);
	}

	[Fact]
	public void WallSparksScratchTheTankAtMostOnceATenthOfASecond()
	{
		StartRound();
		Tank tank = Tank;
		// Five sparks in the same frame scratch only once. The scratch takes just under 0.1, which
		// OnlyHitsHarderThanAScratchFlashTheTank shows is too little to flash.
		for (int i = 0; i < 5; i++) tank.EmitSparcle(Vector3.zero);
		Assert.Equal(10f - 0.099999994f, tank.CurrentHealth, 5);
		// Two frames later the tenth of a second has not passed, so a spark does nothing. After
		// two frames more it has passed, and a spark scratches again.
		Run("frames 2");
		tank.EmitSparcle(Vector3.zero);
		Assert.Equal(10f - 0.099999994f, tank.CurrentHealth, 5);
		Run("frames 2");
		tank.EmitSparcle(Vector3.zero);
		Assert.Equal(10f - 2 * 0.099999994f, tank.CurrentHealth, 5);
	}

	[Fact]
	public void TheMissionLevelStopsAtTheLastRow()
	{
		StartRound();
		for (int i = 0; i < 60; i++) Mission.LevelUp();
		// Sixty level-ups stop at index 49, whose row carries Level 50: CurrentLevel counts from 0
		// and the row's own Level from 1.
		Assert.Equal(49, Mission.CurrentLevel);
		Assert.Equal(50, Mission.CurrentMission.Level);
	}

	/// <summary>
	/// These are the names of the tank's descendants that are damage smoke, clones included, so the
	/// current stage can be read from the name.
	/// </summary>
	static string[] Smoke() { return Tank.gameObject.GetComponentsInChildren<Transform>().Select(t => t.name).Where(n => n.StartsWith("DamageSmoke")).ToArray(); }

	[Fact]
	public void TankSmokeWorsensUnderHalfAndATenthAndHealClearsIt()
	{
		StartRound();
		Tank tank = Tank;
		Assert.Equal(10f, tank.CurrentHealth);
		// 4.9 of 10 leaves 5.1, still above half, so no smoke appears.
		tank.Damage(4.9f);
		Run("frames 1");
		Assert.Empty(Smoke());
		// Health is now 4.9, under half of 10, so the first smoke stage appears.
		tank.Damage(0.2f);
		Run("frames 1");
		Assert.Equal(new[] { "DamageSmoke_1(Clone)" }, Smoke());
		// According to the next assert, health is back at the full 10 after this.
		tank.Heal(1f);
		Run("frames 1");
		Assert.Equal(10f, tank.CurrentHealth);
		Assert.Empty(Smoke());
		// a fall from full to under a tenth reaches the second stage only on the next hit
		tank.Damage(9.5f);
		Run("frames 1");
		Assert.Equal(new[] { "DamageSmoke_1(Clone)" }, Smoke());
		tank.Damage(0.01f);
		Run("frames 1");
		Assert.Equal(new[] { "DamageSmoke_2(Clone)" }, Smoke());
		Assert.False(tank.IsDead);
	}

	[Fact]
	public void ATankDiesOnceAtZeroHealth()
	{
		StartRound();
		Tank tank = Tank;
		// Damage beyond the remaining health stops at 0.
		tank.Damage(100f);
		Assert.Equal(0f, tank.CurrentHealth);
		Assert.True(tank.IsDead);
		Run("frames 1");
		// A hit after death adds no second burner, and the wreck stays on the DynamicObstacles
		// layer.
		tank.Damage(1f);
		Assert.Single(tank.gameObject.GetComponentsInChildren<ObjectBurner>());
		Assert.Equal(LayerMaskDef.DynamicObstacles, tank.gameObject.layer);
	}

	[Fact]
	public void OnlyHitsHarderThanAScratchFlashTheTank()
	{
		StartRound();
		Tank tank = Tank;
		// Scenes.Get reads a private field by its name.
		var renderers = Scenes.Get<Renderer[]>(tank, "m_TankRenderers");
		Shader normal = renderers[0].material.shader, damage = Scenes.Get<Shader>(tank, "m_DamageShader");
		// A hit just under 0.1 leaves the shader alone, while 0.1 swaps every renderer to the
		// damage shader for less than 0.2 seconds.
		tank.Damage(0.099999994f);
		Assert.Equal(normal, renderers[0].material.shader);
		tank.Damage(0.1f);
		Assert.All(renderers, r => Assert.Equal(damage, r.material.shader));
		Run("wait 0.2");
		Assert.All(renderers, r => Assert.Equal(normal, r.material.shader));
	}

	static EnemyGenerator GeneratorAt(float x, float z)
	{
		// Single throws unless exactly one generator stands at that exact point, so the
		// coordinates must match the stage layout.
		return EnemyController.I.EnemyGenerators.Single(g => g.transform.position == new Vector3(x, 0, z));
	}

	// At the boss mission (level 2) the tank enters the generator that holds the boss, and the boss comes out.
	static EnemyGenerator BossOut()
	{
		Mission.LevelUp();
		Mission.LevelUp();
		EnemyGenerator generator = EnemyController.I.EnemyGenerators.Single(g => g.IsBoss);
		// Calling OnTriggerEnter directly stands in for the tank driving in. No frame is run, yet
		// OnlyOneBossIsOutAtATime finds the boss already listed.
		generator.OnTriggerEnter(Tank.collider);
		return generator;
	}

	// The tank enters the generator there, and its wave comes out.
	static EnemyGenerator WaveAt(float x, float z)
	{
		EnemyGenerator generator = GeneratorAt(x, z);
		generator.OnTriggerEnter(Tank.collider);
		// Unlike BossOut, a normal wave needs one frame before it shows up in GeneratedEnemy.
		Run("frames 1");
		return generator;
	}

	[Fact]
	public void AGeneratorSpawnsAgainOnlyWhenItsWaveIsGoneAndFifteenSecondsHavePassed()
	{
		StartRound();
		EnemyGenerator generator = GeneratorAt(0, 35);
		Collider tank = Tank.collider;
		generator.OnTriggerEnter(tank);
		Run("frames 1");
		List<GameObject> wave = generator.GeneratedEnemy.ToList();
		Assert.Equal(3, wave.Count);
		// While the first wave lives, entering again leaves the list as it was.
		generator.OnTriggerEnter(tank);
		Assert.Equal(wave, generator.GeneratedEnemy);
		foreach (GameObject enemy in wave) enemy.GetComponent<Enemy>().Damage(Vector3.zero);
		Assert.Empty(generator.GeneratedEnemy);
		// At 14.5 seconds after the wave died the generator is still resting. The wait that
		// follows brings it to 15.1.
		Run("wait 14.5");
		generator.OnTriggerEnter(tank);
		Assert.Empty(generator.GeneratedEnemy);
		Run("wait 0.6");
		// an enemy walking in spawns nothing; the player's tank does
		generator.OnTriggerEnter(GeneratorAt(35, 0).collider);
		Assert.Empty(generator.GeneratedEnemy);
		generator.OnTriggerEnter(tank);
		Assert.Equal(3, generator.GeneratedEnemy.Count);
	}

	[Fact]
	public void TheBossGoesToAGeneratorWithinEightyOfTheTank()
	{
		StartRound();
		// From z −70, the generators within 80 are (0, −70) at distance 0 and (±35, 0) at √(35² +
		// 70²) ≈ 78.3.
		Tank.transform.position = new Vector3(0, 0, -70);
		Mission.LevelUp();
		Mission.LevelUp();
		var chosen = new HashSet<EnemyGenerator>();
		for (int i = 0; i < 30; i++)
		{
			EnemyController.I.ShuffleBoss();
			EnemyGenerator boss = EnemyController.I.EnemyGenerators.Single(g => g.IsBoss);
			Assert.True((boss.transform.position - Tank.transform.position).magnitude < 80);
			Assert.Equal(0, boss.BossIndex);
			chosen.Add(boss);
		}
		// Ordering both sides by instance ID makes the comparison a check of the set of
		// generators, not of their order.
		Assert.Equal(new[] { GeneratorAt(0, -70), GeneratorAt(35, 0), GeneratorAt(-35, 0) }.OrderBy(g => g.GetInstanceID()), chosen.OrderBy(g => g.GetInstanceID()));
		// From (90, −90), the nearest of those generators is (0, −70), at √(90² + 20²) ≈ 92.2, so
		// none is within 80 and no generator is flagged.
		Tank.transform.position = new Vector3(90, 0, -90);
		EnemyController.I.ShuffleBoss();
		Assert.DoesNotContain(EnemyController.I.EnemyGenerators, g => g.IsBoss);
		// a mission without a boss clears the flag too
		Tank.transform.position = Vector3.zero;
		EnemyController.I.ShuffleBoss();
		Mission.StartMission();
		Assert.DoesNotContain(EnemyController.I.EnemyGenerators, g => g.IsBoss);
	}

	[Fact]
	public void OnlyOneBossIsOutAtATimeAndLaterWavesComeOutAroundItsGenerator()
	{
		StartRound();
		EnemyGenerator first = BossOut();
		Assert.True(first.GeneratedEnemy.Single().GetComponent<Enemy>().IsBoss);
		Assert.Equal(first.GeneratedEnemy[0], EnemyController.I.BossObject);
		Assert.False(first.IsBoss);
		EnemyGenerator second;
		// The loop shuffles again until the flag falls on a generator other than the one that
		// already let its boss out.
		do { EnemyController.I.ShuffleBoss(); second = EnemyController.I.EnemyGenerators.Single(g => g.IsBoss); } while (second == first);
		second.OnTriggerEnter(Tank.collider);
		// While a boss is out, a second boss generator spawns nothing.
		Assert.Empty(second.GeneratedEnemy);
		// shot dead, the burning boss leaves its generator too
		Transform boss = first.GeneratedEnemy[0].transform;
		// The tank is placed 15 units behind the boss on z.
		Tank.transform.position = boss.position - new Vector3(0, 0, 15);
		// This fires up to 60 times, 0.2 seconds apart, stopping as soon as the boss is burning.
		for (int i = 0; i < 60 && boss.GetComponent<ObjectBurner>() == null; i++)
		{
			FireAt(boss.position);
			Run("wait 0.2");
		}
		Run("release 1");
		Assert.NotNull(boss.GetComponent<ObjectBurner>());
		Assert.Empty(EnemyController.I.gameObject.GetComponentsInChildren<EnemyRagDoll>());	// a tank burns, it is not thrown
		Assert.Empty(first.GeneratedEnemy);
		// This is just over the 15-second rest that AGeneratorSpawnsAgain shows.
		Run("wait 15.1");
		first.OnTriggerEnter(Tank.collider);
		Assert.NotEmpty(first.GeneratedEnemy);
		// Later waves from that generator come out within 10 units of it.
		Assert.All(first.GeneratedEnemy, e => Assert.InRange((e.transform.position - first.transform.position).magnitude, 0f, 10f));
	}

	[Fact]
	public void EnemiesFreezeBeyondFortyAndGoUncountedBeyondAHundred()
	{
		StartRound();
		EnemyGenerator generator = WaveAt(0, 35);
		Transform near = generator.GeneratedEnemy[0].transform, far = generator.GeneratedEnemy[1].transform;
		// The two enemies are moved away along z, one 50 units further than the other.
		near.position = new Vector3(0, 0, -60);
		far.position = new Vector3(0, 0, -110);
		Run("wait 0.3");
		Assert.True(near.GetComponent<Rigidbody>().isKinematic);
		Vector3 at = near.position;
		Run("wait 1");
		Assert.Equal(at, near.position);
		// The far enemy leaves the wave without counting as a kill, either in the round or in the
		// saved totals.
		Assert.Equal(2, generator.GeneratedEnemy.Count);
		Assert.DoesNotContain(far.gameObject, generator.GeneratedEnemy);
		Assert.Equal(0, PlayerController.I.BeatCount);
		Assert.Equal(0, CustomSaveData.save_field.totalKill);
	}

	[Fact]
	public void KillsWithinHalfASecondMakeACombo()
	{
		StartRound();
		EnemyGenerator generator = WaveAt(0, 35);
		Enemy[] wave = generator.GeneratedEnemy.Select(e => e.GetComponent<Enemy>()).ToArray();
		UILabel combo = Commands.Find("Game/GameUI/Combo").GetComponent<UILabel>();
		wave[0].Damage(Vector3.zero);
		// The second kill comes 0.4 seconds after the first, inside the half second, so ComboCount
		// becomes 1 and the label reads "2 COMBO".
		Run("wait 0.4");
		wave[1].Damage(Vector3.zero);
		Assert.Equal(1, PlayerController.I.ComboCount);
		Assert.Equal("2 COMBO", combo.text);
		// After 1 second with no kill, the label is hidden and the next kill starts over at
		// ComboCount 0.
		Run("wait 0.6");
		Assert.False(combo.gameObject.activeSelf);
		wave[2].Damage(Vector3.zero);
		Assert.Equal(0, PlayerController.I.ComboCount);
		Assert.Equal(3, PlayerController.I.BeatCount);
		// Three kills score 30.
		Assert.Equal(30, PlayerController.I.CurrentScore);
	}

	[Fact]
	public void WithoutARagdollOrAnEffectABulletStillKillsAndIsGone()
	{
		StartRound();
		EnemyGenerator generator = WaveAt(0, 35);
		foreach (GameObject enemy in generator.GeneratedEnemy) enemy.GetComponent<Enemy>().RagDollPrefab = null;
		// The tank stands 15 units short of the generator at z 35.
		Tank.transform.position = new Vector3(0, 0, 20);
		for (int i = 0; i < 30 && PlayerController.I.BeatCount == 0; i++)
		{
			FireAtTheNearestEnemy();
			Run("wait 0.2");
		}
		Assert.Equal(1, PlayerController.I.BeatCount);
		Assert.Equal(2, generator.GeneratedEnemy.Count);
		Assert.DoesNotContain(Lines, l => l.StartsWith("[exception]"));
		// a bullet with no explosion is still removed at the end of its range
		Run("stick 1 0 -1");
		Run("frames 1");
		Run("release 1");
		GameObject bullet = EngineLoop.Roots.Last(r => r.name == "Bullet(Clone)");
		bullet.GetComponent<Bullet>().m_Effect = null;
		Run("wait 1");
		// The == null check relies on the engine's Object equality, which counts a destroyed
		// object as null.
		Assert.True(bullet == null);
	}

	[Fact]
	public void ATankDyingInAMachineGunBurstStopsItsSound()
	{
		StartRound();
		EnemyGenerator generator = BossOut();
		EnemyTank boss = generator.GeneratedEnemy[0].GetComponent<EnemyTank>();
		// A high attack rate makes the boss start its machine gun within the 150 frames that the
		// loop below waits.
		Scenes.Set(boss, "m_RotationAttackRate", 100f);
		Tank.transform.position = boss.transform.position - new Vector3(0, 0, 15);
		for (int i = 0; i < 150 && !SoundManager.I.CheckPlay("MACHINEGUN"); i++) Run("frames 1");
		Assert.True(SoundManager.I.CheckPlay("MACHINEGUN"));
		// This sets the health field (named as it stands) straight to 0, so the boss dies in the
		// middle of the burst.
		Scenes.Set(boss, "m_CurrentHelth", 0f);
		Run("frames 1");
		Assert.False(SoundManager.I.CheckPlay("MACHINEGUN"));
	}

	[Fact]
	public void APickupHealsAFifthAfterATenthOfASecondAndIsNotItsOwnReplacement()
	{
		StartRound();
		// Health goes down to 5, so each pickup's heal of 2 (a fifth of 10) shows in full until
		// the cap.
		Tank.Damage(5f);
		List<Energy> energies = EnergyController.I.Energies;
		for (int i = 0; i < 4 && energies.Any(e => e.gameObject.activeSelf); i++)
		{
			Energy taken = energies.First(e => e.gameObject.activeSelf);
			float health = Tank.CurrentHealth;
			taken.ToGet();
			// The pickup's collider stays off while the heal is pending, so it cannot be taken
			// twice.
			Assert.False(taken.collider.enabled);
			Run("frames 2");
			Assert.Equal(health, Tank.CurrentHealth);
			Run("frames 2");
			// Two frames are not enough for the heal; after four it has landed, capped at 10, and
			// the spent pickup is hidden with its collider back on.
			Assert.Equal(System.Math.Min(10f, health + 2f), Tank.CurrentHealth, 3);
			Assert.True(taken.collider.enabled);
			Assert.False(taken.gameObject.activeSelf);
			// The number of pickups shown never exceeds the mission's Energy value.
			Assert.InRange(energies.Count(e => e.gameObject.activeSelf), 0, Mission.CurrentMission.Energy);
		}
		// a stage with a single spot: taking its pickup does not hang the game
		energies.RemoveRange(1, energies.Count - 1);
		// This runs on a task with a 10-second wait, so that a hang fails the test instead of
		// blocking it.
		Assert.True(System.Threading.Tasks.Task.Run(() => { EnergyController.I.Start(); energies[0].ToGet(); Run("frames 4"); }).Wait(10000));
		Assert.False(energies[0].gameObject.activeSelf);
	}

	[Fact]
	public void ADestroyedTankEndsTheRoundWithoutTheSurvivalBonus()
	{
		StartRound();
		for (int i = 0; i < 3; i++) Mission.LevelUp();
		PlayerController.I.RescueCount = 25;
		Tank.Damage(100f);
		// The wait gives the death time to lead to the result screen.
		string output = Run("wait 5");
		Assert.Equal(ApplicationManager.STATE.RESULT, AppState);
		Assert.Contains("[sound] play LOSE", output);
		Assert.Equal("5300", Text("Result(Clone)/Panel Score/Label Bonus"));
		Assert.Equal("label_c", Find("Result(Clone)/Panel Score/Rank").GetComponent<UISprite>().spriteName);
		Assert.Equal("GAME OVER", Text("Result(Clone)/Panel Middle/Label StageClear"));
		Assert.Equal(5300, CustomSaveData.save_field.totalPoint);
		// the star layout lights as many stars as the rank
		Find("Result(Clone)").GetComponent<UIResultClear>().SetScoreAndRank("5300", 2);
		Assert.Equal(new[] { true, true, false }, new[] { "Left", "Center", "Right" }.Select(s => Shown("Result(Clone)/Panel Star/" + s + " Sprite (icon_star)")));
	}

	[Fact]
	public void AfterTimeUpTheFireStickNoLongerFires()
	{
		Saved();
		StartRound();
		// This leaves half a second on the clock.
		PlayerController.I.AddTimer(0.5f - PlayerController.I.CurrentTime);
		Run("stick 1 0 -1");
		Wait(1);
		// With the stick still held after time is up, no shot sound plays.
		Assert.DoesNotContain("[sound] play EMIT", Run("wait 0.8"));
		Run("release 1");
		Wait(1);
		Assert.Equal(ApplicationManager.STATE.RESULT, AppState);
	}

	[Fact]
	public void TheClassIsTheHighestWhoseScoreIsReached()
	{
		Boot();
		GameController game = GameController.I;
		// A negative score has no class; 99 is still Rookie, and 100 reaches Private.
		Assert.Null(game.GetClassList(-1));
		Assert.Equal("Rookie", game.GetClassList(99));
		Assert.Equal("Private", game.GetClassList(100));
		Assert.Equal("Legend", game.GetClassList(1000000));
	}

	[Fact]
	public void TheHeliClearsOnlyWhileWaitingAndComesBackAfterEscaping()
	{
		StartRound();
		var heli = Mission.m_Helicopter.GetComponent<ResuceHeli>();
		Assert.Equal(ResuceHeli.MODE.WAIT, heli.Mode);
		Mission.CountUpRescue();
		// A touch with one rescue clears the mission and sends the heli off to escape.
		Mission.TouchRescueHeli();
		Assert.Equal(ResuceHeli.MODE.ESCAPE, heli.Mode);
		Mission.CountUpRescue();
		// A touch while the heli is away clears nothing, so the new rescue stays counted.
		Mission.TouchRescueHeli();
		Assert.Equal(1, Mission.CurrentAmount);
		var modes = new List<ResuceHeli.MODE>();
		// This runs for up to 600 frames, recording each change of mode, until the heli waits
		// again.
		for (int i = 0; i < 30 * 20 && heli.Mode != ResuceHeli.MODE.WAIT; i++)
		{
			Run("frames 1");
			if (modes.LastOrDefault() != heli.Mode) modes.Add(heli.Mode);
		}
		Assert.Equal(new[] { ResuceHeli.MODE.ESCAPE, ResuceHeli.MODE.RESCUE, ResuceHeli.MODE.WAIT }, modes);
		// The heli waits again within 20 units of the heliport, and a touch there clears the
		// mission.
		Assert.True((heli.transform.position - Mission.Heliport.position).magnitude < 20);
		Mission.TouchRescueHeli();
		Assert.Equal(0, Mission.CurrentAmount);
	}

	[Fact]
	public void PausingIsHeldBackInTheTutorialAndNotRepeated()
	{
		StartRound();
		// In the first round the tutorial holds pausing back, so the game stays in GAME.
		Run("pause");
		Assert.Equal(GameController.STATE.GAME, GameState);
		Saved();
		StartRound();
		Assert.Contains("[sound] play OK", Run("pause"));
		Assert.Equal(GameController.STATE.PAUSE, GameState);
		Run("resume");
		// A second pause after resuming plays no OK sound, though the game still reports that it
		// is paused.
		Assert.DoesNotContain("[sound] play OK", Run("pause"));
		Assert.True(GameController.IsPause);
	}
}
