// Rules of the menus: the title's panel ring (UIMenu), the how-to's last page (UITutorial), the ranking name checks
// (UIRegisterRanking), the lobby's lock, upgrade and MAX rules (UIRobby, UITankSelectButton), the share buttons (UISNS),
// the pause ads' paging (UIPauseAds) and the ex2D click rule (EX2D_GUIController).
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleUITests : RuleBase
{
	const string Register = UI + "Ranking/RegisterRanking/";
	const string Tank0 = UI + "Robby/Grid/Tank0/", Tank1 = UI + "Robby/Grid/Tank1/";

	[Fact]
	public void TheTitlePanelsWrapAroundBothWays()
	{
		ToTitle();
		var menu = Find(UI + "Menu").GetComponent<UIMenu>();
		Transform group = Field<GameObject>(menu, "m_PanelGroup").transform;
		var panels = Field<Transform[]>(menu, "m_Panels");
		int world = 0;
		foreach (int step in Enumerable.Repeat(1, 5).Concat(Enumerable.Repeat(-1, 9)))
		{
			Run("click " + UI + "Menu/Button " + (step > 0 ? "Right" : "Left"));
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
		Run("click " + UI + "Menu/Button Ranking");
		Run("wait 2");
	}

	static int RankingsSent() { lock (ApiServer.RankingReceived) return ApiServer.RankingReceived.Count; }

	[Theory]
	[InlineData("")]
	[InlineData("Ace\U0001F600")]
	[InlineData("Ace_42")]
	public void ARankingNameOfOtherThanLettersAndDigitsIsRefused(string name)
	{
		ToRanking();
		int sent = RankingsSent();
		Run("type " + Register + "Input " + name);
		Run("click " + Register + "Button OK Center");
		Run("wait 1");
		Assert.True(Find(UI + "NameAlert").activeSelf);
		Assert.Equal("", SaveData.SystemSaveData.UserName);
		Assert.Equal(sent, RankingsSent());
	}

	[Fact]
	public void AValidNameAfterARefusalIsSavedAndSent()
	{
		ToRanking();
		Run("type " + Register + "Input Tank Ace");
		Run("click " + Register + "Button OK Center");
		Run("click " + UI + "NameAlert/Button OK");
		Run("type " + Register + "Input Ace42");
		Run("click " + Register + "Button OK Center");
		Run("wait 1");
		Assert.False(Find(UI + "NameAlert").activeSelf);
		lock (ApiServer.RankingReceived) Assert.StartsWith("name=Ace42&", ApiServer.RankingReceived.Last());
		PlayerPrefs.Folder = SaveFolder;
		Assert.Equal("Ace42", SerializeHelper.Deserialize<SaveData.SystemData>(Property.SaveVersion() + "SystemSaveData").UserName);
	}

	static bool Shown(string path) { return Find(path).activeSelf; }
	static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
	static bool Enabled(string path) { return Find(path).GetComponent<UIButton>().isEnabled; }

	[Fact]
	public void ALockedFirstTankIsForcedOpen()
	{
		Saved(0, -1);
		ToLobby();
		Assert.Equal(0, CustomSaveData.save_field.unlockStatus[0]);
		Assert.False(Find(Tank0 + "Lock").GetComponent<UISprite>().enabled);
		Assert.True(Shown(Tank0 + "Start/TankSelect_0") && Shown(Tank0 + "Upgrade/TankSelect_0"));
		Assert.False(Shown(Tank0 + "Unlock/TankSelect_0"));
		Assert.True(Find(Tank1 + "Lock").GetComponent<UISprite>().enabled);
		Assert.False(Shown(Tank1 + "Start/TankSelect_1"));
	}

	[Fact]
	public void AnUnlockOrUpgradeNeedsItsCostInPoints()
	{
		Saved(2299, 0);
		ToLobby();
		Assert.True(Enabled(Tank0 + "Upgrade/TankSelect_0") && Enabled(Tank1 + "Unlock/TankSelect_1"));
		string output = Run("click " + Tank1 + "Unlock/TankSelect_1");
		Assert.Contains("[sound] play UNLOCK", output);
		Assert.Equal(299, CustomSaveData.save_field.totalPoint);
		Assert.Equal(0, CustomSaveData.save_field.unlockStatus[1]);
		Assert.Equal(1, CustomSaveData.save_field.selectedIndex);
		Assert.Equal("299", Text(UI + "Robby/Label Point"));
		Assert.True(Shown(Tank1 + "Start/TankSelect_1"));
		// 299 points do not cover tank 1's next level (300)
		Assert.False(Enabled(Tank0 + "Upgrade/TankSelect_0"));
		Find(UI + "Robby").GetComponent<UIRobby>().OnTankUpgrade(Find(Tank0 + "Upgrade/TankSelect_0"));
		Assert.DoesNotContain("UPGRADE", Run("frames 1"));
		Assert.Equal(299, CustomSaveData.save_field.totalPoint);
		Assert.Equal(0, CustomSaveData.save_field.unlockStatus[0]);
		// what was bought is on disk
		PlayerPrefs.Folder = SaveFolder;
		CustomSaveData.Load();
		Assert.Equal(299, CustomSaveData.save_field.totalPoint);
		Assert.Equal(0, CustomSaveData.save_field.unlockStatus[1]);
	}

	[Fact]
	public void TheLastLevelShowsMaxAndItsUpgradeHidesTheButton()
	{
		Saved(2700, 8);
		ToLobby();
		Assert.Equal("MAX", Text(Tank0 + "Cost"));
		Assert.True(Shown(Tank0 + "Upgrade/TankSelect_0") && Enabled(Tank0 + "Upgrade/TankSelect_0"));
		Assert.Contains("[sound] play UPGRADE", Run("click " + Tank0 + "Upgrade/TankSelect_0"));
		Assert.Equal(0, CustomSaveData.save_field.totalPoint);
		Assert.Equal(9, CustomSaveData.save_field.unlockStatus[0]);
		Assert.False(Shown(Tank0 + "Upgrade/TankSelect_0"));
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
		Saved(0, 0, true);	// the tutorial holds pausing back
		StartRound();
		Transform button = Find("Game/GameUI/Button Pause").transform;
		Run(device + " down " + downX + " " + downY);
		Assert.Equal(downX == 440 ? 1.05f : 1f, button.localScale.x, 3);
		Run(device + " up " + upX + " " + upY);
		Run("frames 1");
		Assert.Equal(clicked, GameController.IsPause);
		Assert.Equal(Vector3.one, button.localScale);
	}

	[Fact]
	public void ThePauseAdsPageAroundBothWays()
	{
		Saved(0, 0, true);
		StartRound();
		Run("pause");
		Run("wait 0.5");
		TextMesh title = Find(UI + "PauseMenu/Panel Ads/Text").GetComponent<TextMesh>();
		Assert.Equal("Puzzle Garden", title.text);
		Run("click " + UI + "PauseMenu/Panel Ads/Button Prev");
		Assert.Equal("Rail Runner", title.text);
		Assert.Contains("[url] " + Property.ApiUrl + "apps/rail-runner", Run("click " + UI + "PauseMenu/Panel Ads/AdSprite"));
		Run("click " + UI + "PauseMenu/Panel Ads/Button Next");
		Assert.Equal("Puzzle Garden", title.text);
	}

	[Fact]
	public void TheHowToClosesAtOnceAfterItsLastPage()
	{
		ToTitle();
		for (int page = 2; page <= 3; page++)
		{
			Run("click " + UI + "Menu/Button HowTo");
			Assert.True(Shown(UI + "HowTo/Page " + page));
			Run("click " + UI + "HowTo/Button Close");
		}
		Run("click " + UI + "Menu/Button HowTo");
		Assert.False(Shown(UI + "HowTo"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void LineAndWhatsAppAreOfferedOnlyWhenInstalled()
	{
		ToTitle();
		const string Grid = UI + "SNS/Grid/Button ";
		Run("click " + UI + "Menu/Button SNS");
		Assert.False(Shown(Grid + "Line") || Shown(Grid + "WhatsApp"));
		Assert.Equal(180f, Find(Grid + "GooglePlus").transform.localPosition.x);
		Run("click " + UI + "SNS/Button Close");
		Native.InstalledPackages.Add("jp.naver.line.android");
		try { Run("click " + UI + "Menu/Button SNS"); }
		finally { Native.InstalledPackages.Clear(); }
		Assert.True(Shown(Grid + "Line"));
		Assert.False(Shown(Grid + "WhatsApp"));
		Assert.Equal(180f, Find(Grid + "Line").transform.localPosition.x);
		Assert.Equal(270f, Find(Grid + "GooglePlus").transform.localPosition.x);
	}
}
