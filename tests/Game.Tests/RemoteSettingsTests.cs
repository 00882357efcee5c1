/*
 * Tests for the settings file fetched from the server: the main-menu message, version messages,
 * update prompts and killed versions, banner and ad keys, and the Kickstarter panel. ServerSends
 * writes lines to a temporary file and points SettingsOnline's url at it, which must happen before
 * the first frame because the fetch runs in SettingsOnline.Start. The constructor and Dispose
 * reset SettingsOnline's statics so that each test starts as a fresh launch.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameController.GameState;

public class RemoteSettingsTests : GameTest, IDisposable
{
	/// <summary>
	/// A file name unique to each test instance, deleted in Dispose.
	/// </summary>
	readonly string settingsFile = Path.Combine(Path.GetTempPath(), "snake-settings-" + Guid.NewGuid().ToString("N") + ".txt");

	// SettingsOnline keeps the fetched lines and what they set in statics, once per run of the app: each test is a
	// run of its own, so they start and end as at a launch.
	public RemoteSettingsTests() { AsAtLaunch(); }
	/// <summary>
	/// Statics are reset before the file is deleted and the base Dispose runs.
	/// </summary>
	void IDisposable.Dispose() { AsAtLaunch(); File.Delete(settingsFile); Dispose(); }
	static void AsAtLaunch()
	{
		// The private static list of fetched lines is cleared through reflection, since nothing
		// public resets it.
		typeof(SettingsOnline).GetField("stringlist", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		SettingsOnline.menuTextSetFromSettingsURL = SettingsOnline.settingsReady = false;
		SettingsOnline.disableBannerAds = SettingsOnline.adOrder = 0;
	}

	// The server's settings file, given before the first frame (when SettingsOnline.Start fetches it).
	void ServerSends(params string[] lines)
	{
		File.WriteAllText(settingsFile, string.Join("\n", lines));
		// The url is the file's absolute URI, set on the SettingsOnline under Persistant/Settings.
		GameObject.FindWithTag("Persistant").transform.Find("Settings").GetComponent<SettingsOnline>().url = new Uri(settingsFile).AbsoluteUri;
	}

	string MenuMessage(GameObject menu) { return menu.transform.Find("InfoMessage/InfoMessageText").GetComponent<Text>().text; }

	[Fact]
	public void TheServersMainMenuMessageShowsOnTheMainMenu()
	{
		ToMainMenu();
		// Sixty frames give the fetch time to finish and settingsReady to turn true.
		Frames(60);
		Assert.True(SettingsOnline.settingsReady);
		Assert.Equal("Welcome back", MenuMessage(gc.mainMenuGUI));
		Assert.Equal("Welcome back", MenuMessage(gc.mainMenuGUIP));
		Assert.False(gc.mainMenuGUI.transform.Find("KickStarterPanel").gameObject.activeSelf);	// the file has no Kicks line
		Assert.False(Application.quitRequested);
		Assert.Empty(Errors());
	}

	[Fact]
	public void ANewerVersionsMessageStaysOnTheMainMenu()
	{
		// The version named is above the app's, so its message takes the menu's place.
		ServerSends("Version Update", "2.0", "Version 2.0 is out");
		ToMainMenu();
		Frames(60);
		Assert.Equal("Version 2.0 is out", MenuMessage(gc.mainMenuGUI));
	}

	[Fact]
	public void VersionLinesReadAlikeWhereTheDeviceWritesDecimalsWithAComma()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// German formats decimals with a comma; the version lines must still read 0.9 and 1.0 as
		// numbers.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			ServerSends("Version Update", "0.9", "Version 0.9 is out", "Version Update Prompt", "1.0", "https://store.example/snaky");
			ToMainMenu();
			Frames(2);
			// The 1.0 prompt line puts up the confirm screen, and the 0.9 message is not shown.
			Assert.Equal(State.confirmAction, gc.GetState());
			Assert.NotEqual("Version 0.9 is out", MenuMessage(gc.mainMenuGUI));
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void WithNoConnectionTheMainMenuSaysSoAndShowsTheServersMessageAgainWhenItComesBack()
	{
		Persist persist = GameObject.FindWithTag("Persistant").GetComponent<Persist>();
		string check = persist.internetCheckURL;
		persist.internetCheckURL = new Uri(settingsFile).AbsoluteUri;	// no such file: the check fails
		ToMainMenu();
		// RunUntil keeps stepping until the no-connection message appears or 5 s pass.
		Assert.True(RunUntil(() => MenuMessage(gc.mainMenuGUI) == "No leaderboards/achievements - No internet connection", 5f));
		persist.internetCheckURL = check;
		// With the check URL restored, the server's message returns within 15 s.
		Assert.True(RunUntil(() => MenuMessage(gc.mainMenuGUI) == "Welcome back", 15f));
	}

	[Fact]
	public void SettingsKeysBanBannersOpenTheKickstarterPanelPromptAnUpdateAndKillThisVersion()
	{
		// Each key is followed by its value lines: BanBanners 1, Adorder 7, Kicks with a page, the
		// update prompt with version and link, and the kill line with version and message.
		ServerSends("BanBanners", "1", "Adorder", "7", "Kicks", "https://kickstarter.example/snaky",
			"Version Update Prompt", "1.0", "https://store.example/snaky", "Kill A Version", "1.0", "This version is no longer supported");
		ToMainMenu();
		Assert.Equal(1, SettingsOnline.disableBannerAds);
		Assert.Equal(0, SettingsOnline.adOrder);
		Assert.True(gc.mainMenuGUI.transform.Find("KickStarterPanel").gameObject.activeSelf);
		// The kill line is remembered as KilledVersion and asks the app to quit.
		Assert.Equal(1, PlayerPrefs.GetInt("KilledVersion"));
		Assert.True(Application.quitRequested);

		Frames(2);
		Assert.Equal(State.confirmAction, gc.GetState());
		Tap(gc.confirmActionGUI, "YES");
		Assert.Equal("OpenURL: https://store.example/snaky", StandIn.Log.Single(l => l.StartsWith("OpenURL")));
		Assert.Equal(State.mainMenu, gc.GetState());
	}

	[Fact]
	public void TheKickstarterButtonOnThePanelThatTheKicksLineShowsOpensThePageOnceConfirmed()
	{
		ServerSends("Kicks", "https://kickstarter.example/snaky");
		ToMainMenu();
		// The button asks for confirmation first; nothing opens until YES is tapped.
		Tap(gc.mainMenuGUI, "KickStarterPanel/KickstarterButton");
		Assert.Equal(State.confirmAction, gc.GetState());
		Tap(gc.confirmActionGUI, "YES");
		Assert.Equal("OpenURL: https://kickstarter.example/snaky", StandIn.Log.Single(l => l.StartsWith("OpenURL")));
	}
}
