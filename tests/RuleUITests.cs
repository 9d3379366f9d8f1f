// Rules of the menus: the title's panel ring (UIMenu), the how-to's last page (UITutorial), the ranking name checks
// (UIRegisterRanking), the lobby's lock, upgrade and MAX rules (UIRobby, UITankSelectButton), the share buttons (UISNS),
// the pause ads' paging (UIPauseAds) and the ex2D click rule (EX2D_GUIController).
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleUITests : TestBase
{
	const string Register = "Ranking/RegisterRanking/";
	const string Tank0 = "Robby/Grid/Tank0/", Tank1 = "Robby/Grid/Tank1/";

	[Fact]
	public void TheTitlePanelsWrapAroundBothWays()
	{
		ToTitle();
		var menu = Find("Menu").GetComponent<UIMenu>();
		Transform group = Scenes.Get<GameObject>(menu, "m_PanelGroup").transform;
		var panels = Scenes.Get<Transform[]>(menu, "m_Panels");
		int world = 0;
		// The loop clicks right five times, then left nine times, so the world index goes up to 5
		// and then down to −4.
		foreach (int step in Enumerable.Repeat(1, 5).Concat(Enumerable.Repeat(-1, 9)))
		{
			Click("Menu/Button " + (step > 0 ? "Right" : "Left"));
			Run("wait 1");
			world += step;
			Assert.Equal(-world * 1280f, group.localPosition.x, 0);
			// panel i is shown at world index i - 1, and again every 4 panels on either side
			Assert.Equal(world * 1280f, panels[((world + 1) % 4 + 4) % 4].localPosition.x, 0);
		}
	}

	void ToRanking()
	{
		ToTitle();
		Click("Menu/Button Ranking");
		Run("wait 2");
	}

	/// <summary>
	/// The count is read under a lock on the same list object.
	/// </summary>
	static int RankingsSent() { lock (ApiServer.RankingReceived) return ApiServer.RankingReceived.Count; }

	[Fact]
	public void ARankingNameOfOtherThanLettersAndDigitsIsRefused()
	{
		ToRanking();
		int sent = RankingsSent();
		// An underscore is neither a letter nor a digit.
		Run("type " + UI + Register + "Input Ace_42");
		Click(Register + "Button OK Center");
		Run("wait 1");
		Assert.True(Shown("NameAlert"));
		Assert.Equal("", SaveData.SystemSaveData.UserName);
		// The refused name is neither saved nor sent to the ranking server.
		Assert.Equal(sent, RankingsSent());
	}

	[Fact]
	public void OkWorksAgainAfterARefusal()
	{
		ToRanking();
		// A space is refused too. Once its alert is dismissed, a valid name goes through on the
		// next OK.
		Run("type " + UI + Register + "Input Tank Ace");
		Click(Register + "Button OK Center");
		Click("NameAlert/Button OK");
		Run("type " + UI + Register + "Input Ace42");
		Click(Register + "Button OK Center");
		Assert.Equal("Ace42", SaveData.SystemSaveData.UserName);
	}

	static bool Enabled(string path) { return Find(path).GetComponent<UIButton>().isEnabled; }

	[Fact]
	public void ALockedFirstTankIsForcedOpen()
	{
		// A level of −1 leaves tank 0 locked in the save.
		Saved(tank0Level: -1);
		CustomSaveData.save_field.unlockStatus.Remove(3);	// a save without tank 3's entry
		CustomSaveData.Save();
		ToLobby();
		// On entering the lobby, tank 0 is forced open at level 0.
		Assert.Equal(0, CustomSaveData.save_field.unlockStatus[0]);
		Assert.False(Find(Tank0 + "Lock").GetComponent<UISprite>().enabled);
		Assert.True(Shown(Tank0 + "Start/TankSelect_0") && Shown(Tank0 + "Upgrade/TankSelect_0"));
		Assert.False(Find(Tank0 + "Unlock/TankSelect_0").activeSelf);
		Assert.True(Find(Tank1 + "Lock").GetComponent<UISprite>().enabled);
		Assert.False(Find(Tank1 + "Start/TankSelect_1").activeSelf);
		// A save with no entry for tank 3 still shows tank 3 locked.
		Assert.True(Find("Robby/Grid/Tank3/Lock").GetComponent<UISprite>().enabled);
	}

	[Fact]
	public void AnUnlockOrUpgradeNeedsItsCostInPoints()
	{
		Saved(points: 2299);
		ToLobby();
		// With 2299 points, both tank 0's upgrade and tank 1's unlock are affordable.
		Assert.True(Enabled(Tank0 + "Upgrade/TankSelect_0") && Enabled(Tank1 + "Unlock/TankSelect_1"));
		string output = Click(Tank1 + "Unlock/TankSelect_1");
		Assert.Contains("[sound] play UNLOCK", output);
		// The unlock costs 2299 − 299 = 2000 points and selects tank 1.
		Assert.Equal(299, CustomSaveData.save_field.totalPoint);
		Assert.Equal(0, CustomSaveData.save_field.unlockStatus[1]);
		Assert.Equal(1, CustomSaveData.save_field.selectedIndex);
		Assert.Equal("299", Text("Robby/Label Point"));
		Assert.True(Shown(Tank1 + "Start/TankSelect_1"));
		// 299 points do not cover tank 1's next level (300)
		Assert.False(Enabled(Tank0 + "Upgrade/TankSelect_0"));
		// Calling the handler directly gets past the disabled button, and the handler itself still
		// refuses: no sound plays and no points are spent.
		Find("Robby").GetComponent<UIRobby>().OnTankUpgrade(Find(Tank0 + "Upgrade/TankSelect_0"));
		Assert.DoesNotContain("UPGRADE", Run("frames 1"));
		Assert.Equal(299, CustomSaveData.save_field.totalPoint);
		Assert.Equal(0, CustomSaveData.save_field.unlockStatus[0]);
		// what was bought is on disk
		CustomSaveData.SaveField saved = Reloaded();
		Assert.Equal(299, saved.totalPoint);
		Assert.Equal(0, saved.unlockStatus[1]);
	}

	[Fact]
	public void TheLastLevelShowsMaxAndItsUpgradeHidesTheButton()
	{
		// With 2700 points and tank 0 at level 8, the points exactly cover the last upgrade.
		Saved(points: 2700, tank0Level: 8);
		ToLobby();
		Assert.Equal("2700", Text(Tank0 + "Cost"));
		Assert.True(Shown(Tank0 + "Upgrade/TankSelect_0") && Enabled(Tank0 + "Upgrade/TankSelect_0"));
		Assert.Contains("[sound] play UPGRADE", Click(Tank0 + "Upgrade/TankSelect_0"));
		Assert.Equal(0, CustomSaveData.save_field.totalPoint);
		// The upgrade spends all 2700 points and reaches level 9, the last one. The button is then
		// hidden, the cost reads MAX and the armor reads 28.
		Assert.Equal(9, CustomSaveData.save_field.unlockStatus[0]);
		Assert.False(Find(Tank0 + "Upgrade/TankSelect_0").activeSelf);
		Assert.True(Shown(Tank0 + "Start/TankSelect_0"));
		Assert.Equal("MAX", Text(Tank0 + "Cost"));
		Assert.Equal("28", Text(Tank0 + "Armor"));
	}

	[Theory]
	[InlineData("mouse", 440, 760, 440, 760, true)]
	[InlineData("touch", 440, 760, 300, 500, false)]
	[InlineData("touch", 300, 500, 440, 760, false)]
	public void AnEx2DButtonIsClickedOnlyWhenPressAndReleaseLandOnIt(string device, int downX, int downY, int upX, int upY, bool clicked)
	{
		Saved();	// the tutorial holds pausing back
		StartRound();
		Transform button = Commands.Find("Game/GameUI/Button Pause").transform;
		// A press on the button scales it up by 5%, from 0.5 to 0.525, whether or not the press
		// ends in a click.
		button.localScale = new Vector3(0.5f, 0.5f, 1);
		Run(device + " down " + downX + " " + downY);
		// Only a press at 440, 760 lands on the button.
		Assert.Equal(downX == 440 ? 0.525f : 0.5f, button.localScale.x, 3);
		Run(device + " up " + upX + " " + upY);
		Run("frames 1");
		Assert.Equal(clicked, GameController.IsPause);
		// Whatever the outcome, the release puts the scale back.
		Assert.Equal(new Vector3(0.5f, 0.5f, 1), button.localScale);
	}

	[Fact]
	public void ThePauseAdsPageAroundBothWays()
	{
		Saved();
		StartRound();
		Run("pause");
		// The wait lets the pause menu open before its ads are read.
		Run("wait 0.5");
		TextMesh title = Find("PauseMenu/Panel Ads/Text").GetComponent<TextMesh>();
		Assert.Equal("Puzzle Garden", title.text);
		Click("PauseMenu/Panel Ads/Button Prev");
		// Prev from the first ad wraps around to the last, and Next comes back.
		Assert.Equal("Rail Runner", title.text);
		// Clicking the ad sprite opens that app's page under Property.ApiUrl.
		Assert.Contains("[url] " + Property.ApiUrl + "apps/rail-runner", Click("PauseMenu/Panel Ads/AdSprite"));
		Click("PauseMenu/Panel Ads/Button Next");
		Assert.Equal("Puzzle Garden", title.text);
	}

	[Fact]
	public void TheHowToClosesAtOnceAfterItsLastPage()
	{
		ToTitle();
		// Each opening of the how-to shows the next page: 2 first, then 3.
		for (int page = 2; page <= 3; page++)
		{
			Click("Menu/Button HowTo");
			Assert.True(Shown("HowTo/Page " + page));
			Click("HowTo/Button Close");
		}
		Click("Menu/Button HowTo");
		// After the last page, opening the how-to closes it at once and leaves the time scale at
		// 1.
		Assert.False(Find("HowTo").activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void LineAndWhatsAppAreOfferedOnlyWhenInstalled()
	{
		ToTitle();
		const string Grid = "SNS/Grid/Button ";
		Click("Menu/Button SNS");
		// With no such app installed, neither button is shown.
		Assert.False(Find(Grid + "Line").activeSelf || Find(Grid + "WhatsApp").activeSelf);
		Click("SNS/Button Close");
		Native.InstalledPackages.Add("jp.naver.line.android");	// cleared after the test
		Click("Menu/Button SNS");
		Assert.True(Shown(Grid + "Line"));
		Assert.False(Find(Grid + "WhatsApp").activeSelf);
	}
}
