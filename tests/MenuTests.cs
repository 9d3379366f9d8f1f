// Played through the host: start, title menu, lobby, sound settings, sharing, ranking, web views, save data, labels
// and the small components.
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : TestBase
{
	/// <summary>
	/// Gathers the WebViewObject components under every current root, so each check sees the web
	/// views that exist at that moment.
	/// </summary>
	static WebViewObject[] WebViews { get { return EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<WebViewObject>()).ToArray(); } }

	[Fact]
	public void StartEntersTheTitleMenu()
	{
		Boot();
		Assert.NotNull(App.UI);
		// Booting lands in MENU with the title music as the only track.
		Assert.Equal(ApplicationManager.STATE.MENU, AppState);
		Assert.True(Shown("Menu"));
		Assert.Equal(new[] { "TITLE" }, MusicNames);
	}

	[Fact]
	public void TitleMenuCountsItsViewShowsTheHeaderAdSwipesAndQuits()
	{
		Boot();
		// The first title view is already counted once in the reloaded save data.
		Assert.Equal(1, Reloaded().totalViewCountTitle);
		// The title has exactly one web view, the header ad taken from the API's ad-creation
		// address.
		WebViewObject header = WebViews.Single();
		Assert.StartsWith(Property.ApiUrl + "ads/create?", header.Url);
		Assert.True(header.Visible);

		// The how-to opens at boot with time stopped, so it is closed before the drag.
		Click("HowTo/Button Close");
		Transform panels = Find("Menu/Panel Drag/Panels").transform;
		// A leftward drag of 300 pixels, from x 400 to x 100.
		Run("mouse down 400 400"); Run("frames 2"); Run("mouse move 100 400"); Run("mouse up 100 400");
		Wait(1);
		// After a second the pages have settled one page to the left, checked to whole units.
		Assert.Equal(-1280f, panels.localPosition.x, 0);	// the next page slid in
		Assert.False(header.Visible);						// the ad belongs to the first page

		Click("Menu/Button Achievement");
		Wait(2.5f);
		Assert.Contains(Lines, l => l.StartsWith("[achievement] list"));

		// Escape on the title asks the engine to quit.
		Run("key Escape");
		Assert.True(EngineLoop.QuitRequested);
	}

	[Fact]
	public void LobbyUpgradesATankWithPointsAndGoesBack()
	{
		Saved(points: 1000);
		ToLobby();
		Assert.Equal(ApplicationManager.STATE.ROBBY, AppState);
		Assert.Equal("1000", Text("Robby/Label Point"));
		Assert.Equal("12", Text("Robby/Grid/Tank0/Armor"));

		// One upgrade of tank 0 costs 300 points here, 1000 down to 700, and raises its armor from
		// 12 to 14.
		Click("Robby/Grid/Tank0/Upgrade/TankSelect_0");
		Assert.Equal("700", Text("Robby/Label Point"));
		Assert.Equal("14", Text("Robby/Grid/Tank0/Armor"));
		// The upgrade is saved at once: the reloaded data holds 700 points and tank 0 at level 1,
		// up from the starting 0.
		CustomSaveData.SaveField saved = Reloaded();
		Assert.Equal(700, saved.totalPoint);
		Assert.Equal(1, saved.unlockStatus[0]);

		Click("Robby/Button Back");
		Wait(2.1f);	// a second's fade out, a second's fade in
		Assert.Equal(ApplicationManager.STATE.MENU, AppState);
		Assert.True(Shown("HowTo"));	// the how-to stops the time scale; the fade-in still ends
		// The fade sprite ends fully clear even with time scale 0, because _Fade counts real time.
		Assert.Equal(0f, Find("Fade").GetComponent<UISprite>().color.a);
	}

	[Fact]
	public void SoundSwitchesStopTheMusicAndAreSaved()
	{
		ToTitle();
		// Turning both switches off stops the music at once and saves both flags.
		Click("Sound/BGM/Switch");
		Click("Sound/SE/Switch");
		Assert.Empty(MusicNames);
		Assert.Equal("OFF", Text("Sound/BGM/Label"));
		Assert.Equal("OFF", Text("Sound/SE/Label"));
		Reloaded();
		Assert.False(SaveData.SystemSaveData.BGEnabled);
		Assert.False(SaveData.SystemSaveData.SEEnabled);

		// Turning music back on restarts the title track and saves the flag.
		Click("Sound/BGM/Switch");
		Assert.Equal(new[] { "TITLE" }, MusicNames);
		Reloaded();
		Assert.True(SaveData.SystemSaveData.BGEnabled);
	}

	[Fact]
	public void SharingPostsTheMessageToEachService()
	{
		// The LINE and WhatsApp packages are marked installed and Google+ signed in before the
		// title loads.
		Native.InstalledPackages.UnionWith(new[] { "jp.naver.line.android", "com.whatsapp" });
		Native.GooglePlusSignedIn = true;
		ToTitle();
		foreach (string service in new[] { "Twitter", "Line", "WhatsApp", "Facebook", "GooglePlus" }) Click("SNS/Grid/Button " + service);
		Click("GooglePlus/Button Share");

		// The share text as it appears percent-escaped; each service's URL must start with its
		// prefix followed by this text.
		const string message = "Drive%20a%20tank%20through%20the%20zombie%20town";
		foreach (string url in new[] { "http://twitter.com/intent/tweet?text=", "line://msg/text/", "whatsapp://send?text=", "https://plus.google.com/share?text=" })
			Assert.Contains(Lines, l => l.StartsWith("[url] " + url + message));
		// Facebook goes through a native call rather than a URL and receives the text unescaped.
		Assert.Contains(Lines, l => l.StartsWith("[native] postFacebook(") && l.Contains("Drive a tank through the zombie town"));
	}

	[Fact]
	public void RankingShowsTheHighScoreAndSendsTheEnteredName()
	{
		// Clears the server's recorded requests under its lock, so only this test's send is
		// checked.
		lock (ApiServer.RankingReceived) ApiServer.RankingReceived.Clear();
		// Seven saved kills become the ranking score, shown at the end of the high-score label and
		// later sent as point 7.
		Saved(kills: 7);
		ToTitle();
		Click("Menu/Button Ranking");
		Wait(1);
		Assert.Equal(ApplicationManager.STATE.RANKING, AppState);
		Assert.EndsWith("7", Text("Ranking/Label HighScore"));

		// Types a name into the ranking input. OK must both save it as UserName and send it with
		// the point.
		Run("type " + UI + "Ranking/RegisterRanking/Input Ace42");
		Click("Ranking/RegisterRanking/Button OK Center");
		Wait(1);
		Reloaded();
		Assert.Equal("Ace42", SaveData.SystemSaveData.UserName);
		lock (ApiServer.RankingReceived) Assert.Equal("name=Ace42&point=7", ApiServer.RankingReceived.LastOrDefault());

		Click("Ranking/Button Back");
		Wait(1);
		Assert.Equal(ApplicationManager.STATE.MENU, AppState);
	}

	[Fact]
	public void RecommendedAppsOpenInAWebViewWhosePagesOpenLinks()
	{
		ToTitle();
		Click("Menu/Button Recommend");
		Assert.True(Shown("RecommendApp"));
		WebViewObject view = WebViews.Single();
		Assert.StartsWith(Property.ApiUrl + "ads/pickuplist?", view.Url);
		Assert.True(view.Visible);

		// A link followed inside the web view is opened as a plain URL instead.
		Run("webview http://127.0.0.1/apps/x");
		Assert.Contains("[url] http://127.0.0.1/apps/x", Lines);

		Click("RecommendApp/Button Close");
		Assert.False(Shown("RecommendApp"));
		Assert.StartsWith(Property.ApiUrl + "ads/create?", WebViews.Single().Url);	// the title's header ad is back
	}

	[Fact]
	public void ProgressAndSettingsAreKeptForTheNextRun()
	{
		// Three hundred saved points pay for exactly one upgrade, so the lobby later shows 0.
		Saved(points: 300);
		ToTitle();
		Click("Sound/BGM/Switch");
		Click("Menu/Button Start");
		Wait(1.5f);
		Click("Robby/Grid/Tank0/Upgrade/TankSelect_0");

		ToTitle();	// a new run on the same saves
		// Both the sound setting and the upgrade survive the restart: music stays off and tank 0
		// keeps armor 14.
		Assert.Equal("OFF", Text("Sound/BGM/Label"));
		Assert.Empty(MusicNames);
		Click("Menu/Button Start");
		Wait(1.5f);
		Assert.Equal("0", Text("Robby/Label Point"));
		Assert.Equal("14", Text("Robby/Grid/Tank0/Armor"));
	}

	[Fact]
	public void LabelsShowTheMessageData()
	{
		Boot();
		// Each label shows the English text of its message row.
		Assert.Equal("Game Start", Text("Menu/Button Start/Label"));
		Assert.Equal("How to Play", Text("Menu/Button HowTo/Label"));
		Assert.Equal("Ranking Entry", Text("Ranking/RegisterRanking/Label Caption"));
		Assert.Equal("Close", Text("HowTo/Button Close/Label"));
	}

	[Fact]
	public void HowToPagesPoleAndMiniMapViewport()
	{
		Boot();
		// UITutorial: the how-to opens at its first page and stops time; each opening shows the next page
		Assert.True(Shown("HowTo/Page 1"));
		// Time scale is 0 while the how-to is open and back to 1 once it closes.
		Assert.Equal(0f, Time.timeScale);
		Click("HowTo/Button Close");
		Assert.False(Shown("HowTo"));
		Assert.Equal(1f, Time.timeScale);
		Click("Menu/Button HowTo");
		Assert.True(Shown("HowTo/Page 2"));
		Assert.False(Shown("HowTo/Page 1"));
		// The number label follows the page being shown.
		Assert.Equal("2", Text("HowTo/Label Number"));
		Click("HowTo/Button Close");

		// PoleAnchor: a pole stands on the heliport
		Transform heliport = Commands.Find("Game/Heliport").transform;
		// The pole clone stands exactly at the heliport's position.
		Assert.Equal(heliport.position, heliport.Find("Pole(Clone)").position);

		// UIViewport: in the round the mini map camera draws into the map's 136-pixel square
		Click("Menu/Button Start");
		Wait(1.5f);
		// Starting with tank 0 and waiting four seconds brings the round on screen.
		Click("Robby/Grid/Tank0/Start/TankSelect_0");
		Wait(4);
		Rect rect = Commands.Find("Game/GameUI/MiniMap Camera").GetComponent<Camera>().rect;
		// A camera rect is in normalized screen units, so 136 pixels divided by the screen size
		// gives its width and height, checked to three decimals. On a 1280-pixel-wide screen the
		// width is about 0.106.
		Assert.Equal(136f / Screen.width, rect.width, 3);
		Assert.Equal(136f / Screen.height, rect.height, 3);
	}
}
