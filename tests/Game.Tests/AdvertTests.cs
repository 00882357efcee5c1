using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using State = GameController.GameState;
using static FinishedLevelTests;

/// <summary>Job 9, the rewarded advert on the finished-level screen, and job 19, the banner advert in the menus.</summary>
public class AdvertTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this pref is set again before each test's
	/// game runs.
	/// </summary>
	public AdvertTests() { PlayerPrefs.SetInt("MMScollSelection", 1); }
	/// <summary>
	/// This counts every matching log line of the run, so it is a running total, and each assert
	/// below compares it with all adverts shown so far.
	/// </summary>
	int SkippableAdvertsShown() { return StandIn.Log.Count(l => l.Contains("showing video,")); }

	[Fact]
	public void MainMenuShowsASkippableAdvertOnceThreeMoreGamesArePlayedWhenOneIsReadyButNeverToAnOwner()
	{
		SaveGamesPlayed(5);	// a player who has played before: no advert greets them on opening
		ToMainMenu();
		ScoreManager s = gc.scoreManager;
		// Frames run first so the menu is up before the saved count is checked and raised.
		Frames(2);
		Assert.Equal(5, (int)s.totalGamesPlayed);
		s.totalGamesPlayed += 2;
		Frames(2);
		Assert.Equal(0, SkippableAdvertsShown());
		// This is the eighth game, three more than the five the menu opened with, so the advert is
		// now due.
		s.totalGamesPlayed += 1;
		Frames(5);
		Assert.Equal(1, SkippableAdvertsShown());

		s.totalGamesPlayed += 3;
		Advertisement.isInitialized = false;	// none ready
		try { Frames(5); Assert.Equal(1, SkippableAdvertsShown()); }
		finally { Advertisement.isInitialized = true; }
		// The advert due at game eleven was held back while none was ready, and it shows once one
		// is ready again, so the count reaches two.
		Frames(5);
		Assert.Equal(2, SkippableAdvertsShown());

		// The purchase mark is static, so the finally below clears it for later tests; the app is
		// started again so the store's answer is read at startup.
		AndroidInAppPurchaseManager.MarkPurchasedForTest(BillingManager.SLOW_DOWN);
		try
		{
			StandIn.Reset(); StandIn.Quiet = true; StandIn.PrefsPath = prefsFile; Start();	// the app run again; the store tells it what is owned
			ToMainMenu();
			Assert.True(gc.scoreManager.unlockedNoAds);
			Frames(2);
			gc.scoreManager.totalGamesPlayed += 3;
			Frames(5);
			// An owner of the purchase gets no skippable advert even after three more games.
			Assert.Equal(0, SkippableAdvertsShown());
		}
		finally { AndroidInAppPurchaseManager.MarkPurchasedForTest(BillingManager.SLOW_DOWN, false); }
	}


	/// <summary>
	/// This is looked up afresh on each use, since Continue loads a new scene and gc changes.
	/// </summary>
	GameObject AdvertButton { get { return gc.finishedLevelGUI.transform.Find("Watch-Video-Ad").gameObject; } }
	/// <summary>
	/// The order is slow-down, short-tail, dot-pulling, speed booster, and the asserts compare
	/// whole arrays in this order.
	/// </summary>
	int[] Won { get { ScoreManager s = gc.scoreManager; return new int[] { s.extraWonSlowPower, s.extraWonShortTailPower, s.extraWonDotPullingPower, s.extraWonSpeedBooster }; } }
	/// <summary>
	/// Only shown icons are taken, sorted left to right, so the check does not depend on child
	/// order.
	/// </summary>
	float[] ShownIconsX { get { return AdvertButton.transform.Cast<Transform>().Where(t => t.name.StartsWith("ImagePower") && t.gameObject.activeSelf).Select(t => t.localPosition.x).OrderBy(x => x).ToArray(); } }

	[Fact]
	public void WatchingTheAdvertGrantsThePowersItsButtonShows()
	{
		PlaySquare(gc);
		QuitToFinishedLevel(gc, seed: 1);	// draws slow-down and short-tail with the speed booster
		Assert.True(AdvertButton.activeSelf);
		Assert.Equal(new[] { "ImagePower4a", "ImagePower4b", "ImagePower4d" }, AdvertButton.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name.StartsWith("ImagePower")).Select(t => t.name));
		// The three shown icons are 0.22 apart and centred on the button, and FloatNear absorbs
		// float error.
		Assert.Equal(new[] { -0.22f, 0f, 0.22f }, ShownIconsX, new FloatNear());

		Frames(30);
		Press(KeyCode.JoystickButton0);		// the joypad's fire on the highlighted advert button
		// Each shown power goes up by one, while dot-pulling, which was not shown, stays at zero.
		Assert.Equal(new[] { 1, 1, 0, 1 }, Won);
		Assert.False(AdvertButton.activeSelf);
		Frames(30);
		Press(KeyCode.JoystickButton0);		// the highlight is on Continue now: no second advert
		Assert.Equal(new[] { 1, 1, 0, 1 }, Won);
		// gc equals null because the old controller was destroyed with its scene, and the engine's
		// == treats destroyed objects as null.
		Assert.True(gc == null);	// Continue: a new game, the scene loaded again
		Assert.Empty(Errors());
	}

	[Fact]
	public void TheWatchMeSignOnTheAdvertButtonComesInAndLeavesAsQuicklyAsItCameIn()
	{
		PlaySquare(gc);
		QuitToFinishedLevel(gc);
		Transform sign = AdvertButton.transform.Find("WatchMeSign");
		// First showing: in after 4 s, 1 s to come in, held until 8.5 s of its timer (7.5 s), 1 s to leave.
		Assert.True(RunUntil(() => sign.localPosition.y == 0f, 5.1f));
		// Leaving shows as the scale moving off one; each limit is a little over the times above,
		// so a slow sign fails the test.
		Assert.True(RunUntil(() => sign.localScale != Vector3.one, 8.6f));
		Assert.True(RunUntil(() => !sign.gameObject.activeSelf, 1.1f));
	}

	[Fact]
	public void RewardLeavesOutPowersAtTheirLimitAndNoneIsOfferedWhenAllAreAtIt()
	{
		// Slow-down is set to 6 through PlaySquare's callback, before the rewards are drawn.
		PlaySquare(gc, () => gc.scoreManager.extraWonSlowPower = 6);
		QuitToFinishedLevel(gc, seed: 1);	// draws three rewards with slow-down, then short-tail and dot-pulling
		Assert.True(AdvertButton.activeSelf);
		// Slow-down is at 6, so it is left out even though it was drawn three times; icon 4a stays
		// hidden and the later draws fill the three places.
		Assert.Equal(new[] { "ImagePower4b", "ImagePower4c", "ImagePower4d" }, AdvertButton.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name.StartsWith("ImagePower")).Select(t => t.name));
		Tap(gc, AdvertButton);
		// Slow-down stays at 6 while each of the three shown rewards adds one.
		Assert.Equal(new[] { 6, 1, 1, 1 }, Won);

		gc = Continue(gc);
		// With slow-down, short-tail and dot-pulling all at 6, no button is offered, although the
		// speed booster is only at 1.
		PlaySquare(gc, () => { gc.scoreManager.extraWonShortTailPower = 6; gc.scoreManager.extraWonDotPullingPower = 6; });
		QuitToFinishedLevel(gc);
		Assert.False(AdvertButton.activeSelf);
	}

	[Fact]
	public void WatchWithNoAdvertReadySaysWhyAndGrantsNothing()
	{
		PlaySquare(gc);
		QuitToFinishedLevel(gc);
		Advertisement.isInitialized = false;	// the advert service loses its advert
		try
		{
			Tap(gc, AdvertButton);
			Assert.Equal("No Advert Ready, please try again soon", Label(gc.messageAnnouncerGUI.transform, "MessageAnnouncerButton/string"));

			// With no advert ready and no internet, the internet message is the one shown.
			GameObject.FindWithTag("Persistant").GetComponent<Persist>().isConnectedToInternet = false;
			Tap(gc, AdvertButton);
			Assert.Equal("No internet, can't get an advert", Label(gc.messageAnnouncerGUI.transform, "MessageAnnouncerButton/string"));
			// Neither failed tap grants anything.
			Assert.Equal(new[] { 0, 0, 0, 0 }, Won);
		}
		finally { Advertisement.isInitialized = true; }
	}

	[Fact]
	public void AdvertOfferComesBackWhenTheScreenIsSetUpAgainWithAnAdvertReady()
	{
		PlayForMoreThanEightMinutes();
		PlaySquare(gc);
		Advertisement.isInitialized = false;
		try { QuitToFinishedLevel(gc); }
		finally { Advertisement.isInitialized = true; }
		// No advert was ready when the screen was set up, so the offer is hidden.
		Assert.False(AdvertButton.activeSelf);

		// Facebook and then NO return to the finished-level screen, which sets itself up again; an
		// advert is ready now, so the button comes back.
		Tap(gc, gc.finishedLevelGUI.transform.Find("Facebook").gameObject);
		Tap(gc, gc.confirmActionGUI.transform.Find("NO").gameObject);
		Assert.Equal(State.finishedLevel, gc.GetState());
		Assert.True(AdvertButton.activeSelf);
	}

	[Fact]
	public void BannerShowsInTheMenusOnceMoreThanOneGameIsPlayedUnlessBannedRemotely()
	{
		// The banner is taken once from the Persistant object and is the same banner throughout
		// the test, across the Continue below.
		GTAdMobBanner banner = GameObject.FindWithTag("Persistant").GetComponent<GTAdMobBanner>();
		ToMainMenu();
		// A player with no games played sees no banner.
		Assert.False(banner.showing);

		// Two saved games is more than one, so the banner shows once the main menu is set up
		// again.
		SaveGamesPlayed(2);
		ReenterMainMenu();
		Assert.True(banner.showing);
		PlaySquare(gc);
		// The banner is hidden while a game is played and shown again on the finished-level
		// screen.
		Assert.False(banner.showing);
		QuitToFinishedLevel(gc);
		Assert.True(banner.showing);
		gc = Continue(gc);
		Assert.True(banner.showing);

		SettingsOnline.disableBannerAds = 1;	// as the remote settings file's BanBanners 1
		try
		{
			ReenterMainMenu();
			Assert.False(banner.showing);
			PlaySquare(gc);
			QuitToFinishedLevel(gc);
			Assert.False(banner.showing);
		}
		finally { SettingsOnline.disableBannerAds = 0; }
	}

	/// <summary>
	/// Going to Settings and back sets the main menu up again without starting a game; which menu
	/// is tapped depends on gc.bPortrait.
	/// </summary>
	void ReenterMainMenu()
	{
		Tap(gc, (gc.bPortrait ? gc.mainMenuGUIP : gc.mainMenuGUI).transform.Find("Settings").gameObject);
		Tap(gc, gc.settingsGUI.transform.Find("BackButton").gameObject);
		Assert.Equal(State.mainMenu, gc.GetState());
	}

	/// <summary>
	/// Floats within 0.001 count as equal; GetHashCode is constant so that near values, which can
	/// hash differently, are still matched by Equals.
	/// </summary>
	class FloatNear : System.Collections.Generic.IEqualityComparer<float>
	{
		public bool Equals(float a, float b) { return Mathf.Abs(a - b) < 0.001f; }
		public int GetHashCode(float f) { return 0; }
	}
}
