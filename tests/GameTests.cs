/*
 * Tests the result pages, store, sound button, splash and loading screens, ad timer and
 * achievements, driving them with fixed 1/60 s frames. Score and Page set the shared statics and
 * PlayerPrefs before a page is built. A click is simulated by placing the mouse at a GUITexture's
 * centre and pressing button 0 for one frame. Calls to billing, Play Games, sharing and video ads
 * are checked through the log lines the plugin classes write, read back with Lines. Every test
 * starts with Engine.Reset.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>
	/// One 60 fps frame; all timing in these tests counts in these frames.
	/// </summary>
	const float Dt = 1 / 60f;
	const string Buy = "GoogleIAB.purchaseProduct ", Unlock = "PlayGameServices.unlockAchievement ";
	/// <summary>
	/// The three product ids in buy-button order, each made of the shared prefix plus a suffix.
	/// </summary>
	static readonly string[] Skus = "noads unlockallplanes unlockallplanesandlevels".Split(' ').Select(s => "com.valnofen.airplanesim." + s).ToArray();

	static void Frames(int n) { while (n-- > 0) Engine.Frame(Dt); }

	static void Click(GUITexture t)
	{
		// Puts the mouse at the centre of the texture's screen rectangle, adds button 0 to the
		// pressed buttons and runs one frame.
		Rect r = t.GetScreenRect();
		Input.mousePosition = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
		Input.buttonsDown.Add(0);
		Engine.Frame(Dt);
	}

	static void Click(string name) => Click(GameObject.Find(name).guiTexture);

	// the log lines that start so, without that start
	static string[] Lines(object log, string start) =>
		log.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(start)).Select(l => l.Substring(start.Length)).ToArray();

	static GameObject Place(string name, float x, float y, GameObject parent = null)
	{
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		g.transform.parent = parent?.transform;
		return g;
	}

	static GUITexture Button(string name, float x, float y, GameObject parent = null)
	{
		var t = Place(name, x, y, parent).AddComponent<GUITexture>();
		// A 256 × 128 inset from the bottom-left corner, which AssertScoredFittedAndSlid expects
		// the page to recentre to (-128, -64).
		t.pixelInset = new Rect(0, 0, 256, 128);
		return t;
	}

	/// <summary>
	/// Sets what a page reads: this level's score, the level, the saved total and the unlocked
	/// count. The ad timer starts at 0, well under a minute. Loading.levelName starts at "", so a
	/// click that loads nothing can be told apart.
	/// </summary>
	static void Score(int lvlscore, int total, int level, int unlocked)
	{
		(MenuPage.lvlscore, MenuPage.currentLevel, TestTimer.time1, Loading.levelName) = (lvlscore, level, 0, "");
		PlayerPrefs.SetInt(GameEnums.Totalscore, total);
		PlayerPrefs.SetInt(GameEnums.TotalUnlockedLevs, unlocked);
	}

	// a result page's scene; the page has a background and two menus off screen that take turns holding the buttons
	static T Page<T>(params string[] buttons) where T : MonoBehaviour, new()
	{
		(Screen.width, Screen.height, WebViewTest.ismoreGamesShowing) = (1280, 720, false);
		// Marker objects at fixed heights. The menus start at 1.5 and -0.5, and the two main
		// markers at 0.7 and 0.3 are where AssertScoredFittedAndSlid expects the menus to end.
		var places = new[] { ("pageupupposs", 1.5f), ("pageupmainposs", 0.7f), ("pagedowndownposs", -0.5f), ("pagedownmainposs", 0.3f), ("ScoreObjects", -0.5f), ("LeftFan", 0), ("RightFan", 0) };
		foreach (var (name, y) in places)
			Place(name, 0.5f, y);
		// A renderer named Plane, whose texture scroll LevelFailed checks.
		new GameObject("Plane").AddComponent<Renderer>();
		new GameObject("TestTimer").AddComponent<TestTimer>();
		var root = Place("Page", 0, 0);
		var up = Place("MenuUp", 0.5f, 1.5f, root);
		var down = Place("MenuDown", 0.5f, -0.5f, root);
		Button("Bg", 0.5f, 0.5f, root).gameObject.tag = "bg";
		for (int i = 0; i < buttons.Length; i++)
			Button(buttons[i], 0.15f + 0.25f * i, i % 2 == 0 ? 1.5f : -0.5f, i % 2 == 0 ? up : down);
		var page = root.AddComponent<T>();
		var fields = new (string, object)[] { ("menuup", up), ("menudown", down), ("cam", new GameObject("Camera").AddComponent<Camera>()),
			("lvlScoreTxt", new GameObject("LvlScore").AddComponent<GUIText>()), ("totalScoreTxt", new GameObject("TotalScore").AddComponent<GUIText>()) };
		foreach (var (name, value) in fields)
			typeof(T).GetField(name)?.SetValue(page, value);
		return page;
	}

	// 40 added to the saved 100, the GUITextures fitted, the menus slid in
	static void AssertScoredFittedAndSlid(string button, GameObject up, GameObject down)
	{
		// The 100 saved plus 40 for the level.
		Assert.Equal((140, 140), (PlayerPrefs.GetInt(GameEnums.Totalscore), MenuPage.totalscore));
		// The button is 256 × 128 centred on its position, and Bg is stretched to the 1280 × 720
		// screen.
		Assert.Equal(new Rect(-128, -64, 256, 128), GameObject.Find(button).guiTexture.pixelInset);
		Assert.Equal(new Rect(-640, -360, 1280, 720), GameObject.Find("Bg").guiTexture.pixelInset);
		// 72 frames, 1.2 s, for the slide to finish.
		Frames(72);
		Assert.Equal(0.7f, up.transform.position.y, 3);
		Assert.Equal(0.3f, down.transform.position.y, 3);
	}

	// a click does nothing while the more-games view shows
	static void ClickOnceMoreGamesIsGone(string button)
	{
		WebViewTest.ismoreGamesShowing = true;
		Click(button);
		// Both are still "", as Score left them.
		Assert.Equal(("", ""), (Application.loadedLevelName, Loading.levelName));
		WebViewTest.ismoreGamesShowing = false;
		Click(button);
	}

	[Theory]
	[InlineData("RetryBtn", "level4")]
	[InlineData("HomeBtn", "MenuPage")]
	public void LevelFailedAddsTheScoreAndLoadsTheButtonsLevel(string button, string level)
	{
		Engine.Reset();
		// Level 4 with 5 unlocked earns the achievements for 3 and 5 levels.
		Score(40, 100, 4, 5);
		var log = Log.Capture();
		var p = Page<LevelFailedPage>("RetryBtn", "HomeBtn");
		Engine.Frame(Dt);
		Assert.Equal(("40", "140", 28, 28), (p.lvlScoreTxt.text, p.totalScoreTxt.text, p.lvlScoreTxt.fontSize, p.totalScoreTxt.fontSize));
		Assert.Equal(new[] { "achievement_3_levels", "achievement_5_levels" }, Lines(log, Unlock));
		// LeftFan and the Plane texture animate from the first frame, and the offset runs at 10
		// per unit of Time.time.
		Assert.Equal(280, GameObject.Find("LeftFan").transform.localEulerAngles.z, 1);
		Assert.Equal(10 * Time.time, GameObject.Find("Plane").renderer.material.mainTextureOffset.x, 4);
		AssertScoredFittedAndSlid(button, p.menuup, p.menudown);
		// The score group also slides, from -0.5 to 0.3.
		Assert.Equal(0.3f, GameObject.Find("ScoreObjects").transform.position.y, 3);
		ClickOnceMoreGamesIsGone(button);
		// Both buttons go through the Loading scene, which loads Loading.levelName: level4 for
		// retry, MenuPage for home.
		Assert.Equal(("Loading", level), (Application.loadedLevelName, Loading.levelName));
	}

	[Theory]
	[InlineData("NextBtn", "Loading", "level5", 5)]
	[InlineData("RetryBtn", "Loading", "level4", 4)]
	[InlineData("HomeBtn", "Loading", "MenuPage", 5)]
	[InlineData("FbBtn", "", "", 5)]
	public void LevelCompleteUnlocksTheNextLevelAndFollowsTheButton(string button, string loaded, string level, int levelAfter)
	{
		Engine.Reset();
		Score(40, 100, 4, 4);
		var log = Log.Capture();
		var p = Page<LevelCompletPage>("NextBtn", "RetryBtn", "HomeBtn", "FbBtn");
		Engine.Frame(Dt);
		// Finishing level 4 with 4 unlocked moves both the current level and the unlocked count to
		// 5.
		Assert.Equal((5, 5), (MenuPage.currentLevel, PlayerPrefs.GetInt(GameEnums.TotalUnlockedLevs)));
		Assert.Equal(("40", "140", 28, 28), (p.lvlScoreTxt.text, p.totalScoreTxt.text, p.lvlScoreTxt.fontSize, p.totalScoreTxt.fontSize));
		// The new total, 140, is submitted to the leaderboard.
		Assert.Equal(new[] { "leaderboard_total_score 140" }, Lines(log, "PlayGameServices.submitScore "));
		Assert.Equal(new[] { "achievement_3_levels", "achievement_5_levels" }, Lines(log, Unlock));
		AssertScoredFittedAndSlid(button, p.menuup, p.menudown);
		ClickOnceMoreGamesIsGone(button);
		// Next keeps level 5 and loads level5, and Retry goes back to 4. Home keeps 5, and Fb
		// loads nothing and shares once.
		Assert.Equal((loaded, level, levelAfter), (Application.loadedLevelName, Loading.levelName, MenuPage.currentLevel));
		Assert.Equal(button == "FbBtn" ? 1 : 0, Lines(log, "GameConfigs2015.Share").Length);
	}

	[Fact]
	public void ReplayingALowerLevelKeepsTheUnlockedCount()
	{
		Engine.Reset();
		Score(0, 0, 2, 5);
		Page<LevelCompletPage>();
		Engine.Frame(Dt);
		// Level 2 with 5 unlocked: the current level moves to 3, but the unlocked count stays at 5
		// rather than dropping.
		Assert.Equal((3, 5), (MenuPage.currentLevel, PlayerPrefs.GetInt(GameEnums.TotalUnlockedLevs)));
	}

	[Theory]
	[InlineData("HomeBtn", "MenuPage", 0)]
	[InlineData("Fb", "", 1)]
	public void GameWinAddsTheScoreAndGoesHomeOrShares(string button, string loaded, int shares)
	{
		Engine.Reset();
		Score(40, 100, 10, 10);
		var log = Log.Capture();
		var p = Page<GameWinPage>("HomeBtn", "Fb");
		Engine.Frame(Dt);
		Assert.Contains("achievement_10_levels", Lines(log, Unlock));
		AssertScoredFittedAndSlid(button, p.menuup, p.menudown);
		// This click is made without the more-games check.
		Click(button);
		Assert.Equal((loaded, shares), (Application.loadedLevelName, Lines(log, "GameConfigs2015.Share").Length));
	}

	/// <summary>
	/// Expects no ad in the first 0.5 s, and one by 1 s only when NoAdsDone is not "true" and the
	/// timer holds at least 60 s. Both "" and "false" allow the ad, and 59 s does not. A shown ad
	/// resets the timer, so it ends under 0.5 s; otherwise the timer has only counted up.
	/// </summary>
	[Theory]
	[InlineData(true, "", 60f, true)]
	[InlineData(false, "false", 75f, true)]
	[InlineData(true, "true", 100f, false)]
	[InlineData(false, "true", 100f, false)]
	[InlineData(true, "", 59f, false)]
	[InlineData(false, "", 59f, false)]
	public void AVideoAdShowsOnlyWithoutNoAdsAfterAMinute(bool failed, string noAds, float timer, bool shown)
	{
		Engine.Reset();
		Score(0, 0, 1, 1);
		PlayerPrefs.SetString(gameConfigs.NoAdsDone, noAds);
		if (failed) Page<LevelFailedPage>(); else Page<LevelCompletPage>();
		TestTimer.time1 = timer;
		var log = Log.Capture();
		Frames(30);
		Assert.Empty(Lines(log, "GameConfigs2015.ShowVideoAd"));
		Frames(30);
		Assert.Equal(shown ? 1 : 0, Lines(log, "GameConfigs2015.ShowVideoAd").Length);
		Assert.True(shown ? TestTimer.time1 < 0.5f : TestTimer.time1 >= timer);
	}

	// the store and its three buy buttons after its first frame
	static GUITexture[] Store()
	{
		(GoogleIABManager.purchaseSucceededEvent, GoogleIABManager.purchaseFailedEvent) = (null, null);
		(GoogleIABManager.queryInventorySucceededEvent, GoogleIABManager.queryInventoryFailedEvent) = (null, null);
		WebViewTest.ismoreGamesShowing = false;
		var store = new GameObject("Store").AddComponent<JStore>();
		var b = Enumerable.Range(0, 3).Select(i => Button("Buy" + i, 0.1f + 0.3f * i, 0.2f)).ToArray();
		(store.btn1, store.btn2, store.btn3) = (b[0], b[1], b[2]);
		// One frame, in which the store hides owned buttons and queries the products.
		Engine.Frame(Dt);
		return b;
	}

	/// <summary>
	/// The indices of the buy buttons still found, as one string such as "012".
	/// </summary>
	static string Shown() => string.Concat(Enumerable.Range(0, 3).Where(i => GameObject.Find("Buy" + i) != null));
	/// <summary>
	/// What has been granted: the no-ads flag, flights and unlocked levels.
	/// </summary>
	static (string, int, int) Owned() => (PlayerPrefs.GetString(gameConfigs.NoAdsDone), PlayerPrefs.GetInt(GameEnums.Totalflights), PlayerPrefs.GetInt(GameEnums.TotalUnlockedLevs));

	/// <summary>
	/// Owning no ads hides button 0, 5 flights hide button 1, and 10 unlocked levels hide button 2.
	/// The query still names all three products in one call.
	/// </summary>
	[Theory]
	[InlineData(0, "12")]
	[InlineData(1, "02")]
	[InlineData(2, "01")]
	public void StoreHidesWhatIsOwnedAndQueriesTheProducts(int owned, string shown)
	{
		Engine.Reset();
		if (owned == 0) PlayerPrefs.SetString(gameConfigs.NoAdsDone, "true");
		if (owned == 1) PlayerPrefs.SetInt(GameEnums.Totalflights, 5);
		if (owned == 2) PlayerPrefs.SetInt(GameEnums.TotalUnlockedLevs, 10);
		var log = Log.Capture();
		Store();
		Assert.Equal(shown, Shown());
		Assert.Equal(new[] { string.Join(", ", Skus) }, Lines(log, "GoogleIAB.queryInventory "));
	}

	[Theory]
	[InlineData(0, "true", 0, 0, "12")]
	[InlineData(1, "", 5, 0, "02")]
	[InlineData(2, "", 5, 10, "0")]
	public void ABuyButtonAsksBillingAndAPurchaseUnlocksAndHidesIt(int i, string noAds, int flights, int levels, string shown)
	{
		Engine.Reset();
		var b = Store();
		var log = Log.Capture();
		// A click asks billing for that button's product.
		Click(b[i]);
		Assert.Equal(new[] { Skus[i] }, Lines(log, Buy));
		// After a further frame nothing is granted, since billing's only answer to a purchase here
		// is unpaid.
		Engine.Frame(Dt);
		Assert.Equal((("", 0, 0), "012"), (Owned(), Shown()));
		// After the unpaid answer, a second click asks again.
		Click(b[i]);
		Assert.Equal(2, Lines(log, Buy).Length);
		GoogleIABManager.purchaseSucceededEvent(new GooglePurchase { productId = Skus[i] });
		// Success grants by button: the first sets the no-ads flag and the second gives 5 flights.
		// The third gives 5 flights and 10 levels, which hides both buttons 1 and 2.
		Assert.Equal(((noAds, flights, levels), shown), (Owned(), Shown()));
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	public void OnlyOnePurchaseIsAskedUntilBillingAnswers(int first)
	{
		Engine.Reset();
		var b = Store();
		var log = Log.Capture();
		Click(b[first]);
		var unpaid = GoogleIABManager.purchaseFailedEvent;
		GoogleIABManager.purchaseFailedEvent = null; // billing's answer is held back
		// While billing's answer is held back, none of the three buttons asks again.
		foreach (var button in b)
			Click(button);
		Assert.Single(Lines(log, Buy));
		// Passing on the held unpaid answer frees the store, and the next button's product is then
		// asked.
		unpaid("unpaid", 1);
		Click(b[(first + 1) % 3]);
		Assert.Equal(new[] { Skus[first], Skus[(first + 1) % 3] }, Lines(log, Buy));
	}

	static SoundOnOff Sound()
	{
		var g = Place("Sound", 0.5f, 0.5f);
		// 128 × 128 centred on the middle of the screen, where Click aims.
		g.AddComponent<GUITexture>().pixelInset = new Rect(-64, -64, 128, 128);
		return g.AddComponent<SoundOnOff>();
	}

	[Fact]
	public void SoundButtonTogglesSoundVolumeAndTexture()
	{
		Engine.Reset();
		var s = Sound();
		(s.onTexture, s.OffTexture) = (new Texture(), new Texture());
		// Each click flips the saved Sound setting, the listener volume and the texture: first to
		// Off with 0, then back to On with 1.
		Click(s.guiTexture);
		Assert.Equal(("Off", 0f, s.OffTexture), (PlayerPrefs.GetString("Sound"), AudioListener.volume, s.guiTexture.texture));
		Click(s.guiTexture);
		Assert.Equal(("On", 1f, s.onTexture), (PlayerPrefs.GetString("Sound"), AudioListener.volume, s.guiTexture.texture));
	}

	[Theory]
	[InlineData(0, "On", 1f)]
	[InlineData(1, "Off", 0f)]
	public void FirstRunTurnsSoundOnLaterRunsKeepOff(int checkedBefore, string sound, float volume)
	{
		Engine.Reset();
		PlayerPrefs.SetInt("OneTimeSoundCheck", checkedBefore);
		PlayerPrefs.SetString("Sound", "Off");
		// The volume starts opposite to the expected one, so the check shows the script set it. No
		// frame runs, so the values are set as the component is added.
		AudioListener.volume = 1 - volume;
		Sound();
		Assert.Equal((sound, volume, 1), (PlayerPrefs.GetString("Sound"), AudioListener.volume, PlayerPrefs.GetInt("OneTimeSoundCheck")));
	}

	[Fact]
	public void TheSplashFillsTheScreenUntilTheMenuIsLoaded()
	{
		Engine.Reset();
		var g = new GameObject("Splash");
		var s = g.AddComponent<SplasLoading>();
		s.SplasScreen = g.AddComponent<GUITexture>();
		Frames(3);
		// The splash covers the whole screen and stays while another level is loaded.
		Assert.Equal(new Rect(0, 0, Screen.width, Screen.height), s.SplasScreen.pixelInset);
		Assert.NotNull(GameObject.Find("Splash"));
		Application.loadedLevelName = "Menu";
		// Once the loaded level is Menu, one frame removes it.
		Engine.Frame(Dt);
		Assert.Null(GameObject.Find("Splash"));
	}

	[Fact]
	public void TheLoadingScreenLoadsTheLevelAskedFor()
	{
		Engine.Reset();
		Loading.levelName = "level7";
		new GameObject("Loading").AddComponent<Loading>();
		Engine.Frame(Dt);
		Assert.Equal("level7", Application.loadedLevelName);
	}

	[Fact]
	public void TheAdTimerCountsSecondsAndStartsAgainOnReset()
	{
		Engine.Reset();
		TestTimer.time1 = 0;
		new GameObject("Timer").AddComponent<TestTimer>();
		Frames(90);
		// 90 frames of 1/60 s make 1.5 s, and after the reset 30 frames count 0.5 s from zero.
		Assert.Equal(1.5f, TestTimer.time1, 3);
		TestTimer.instance.ResetTimer();
		Frames(30);
		Assert.Equal(0.5f, TestTimer.time1, 3);
	}

	/// <summary>
	/// 2 levels unlock nothing, 4 unlock the 3-level achievement, 9 add the 5-level one and 10 add
	/// the 10-level one. The middle part of each id, as in achievement_3_levels, is what is
	/// compared.
	/// </summary>
	[Theory]
	[InlineData(2, "")]
	[InlineData(4, "3")]
	[InlineData(9, "3 5")]
	[InlineData(10, "3 5 10")]
	public void AchievementsUnlockAtThreeFiveAndTenLevels(int levels, string unlocked)
	{
		Engine.Reset();
		PlayerPrefs.SetInt(GameEnums.TotalUnlockedLevs, levels);
		var log = Log.Capture();
		GSConfig.checkAchievments();
		Assert.Equal(unlocked, string.Join(" ", Lines(log, Unlock).Select(l => l.Split('_')[1])));
	}
}
