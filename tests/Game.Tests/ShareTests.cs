using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static FinishedLevelTests;

/// <summary>Job 14, sharing a screenshot of the finished-level screen.</summary>
public class ShareTests : GameTest
{
	public ShareTests() { PlayerPrefs.SetInt("MMScollSelection", 1); }

	[Fact]
	public void ShareHandsAScreenshotToTheShareSheetAndBringsBackOnlyTheButtonsItHid()
	{
		PlaySquare(gc, () => gc.scoreManager.extraWonSlowPower = gc.scoreManager.extraWonShortTailPower = gc.scoreManager.extraWonDotPullingPower = 6);
		// The main menu's layout marks the device as one without a share sheet (SetupMainMenuListAndButtons);
		// this is a device with one.
		GTOnlineServicesManager.noSharingOnThisDevice = false;
		try
		{
			QuitToFinishedLevel(gc);
			Transform screen = gc.finishedLevelGUI.transform;
			GameObject[] shown = { screen.Find("Share").gameObject, screen.Find("Continue").gameObject };
			Assert.All(shown, b => Assert.True(b.activeSelf));
			Assert.False(screen.Find("Watch-Video-Ad").gameObject.activeSelf);	// every power is at its limit: no reward

			string image = Path.Combine(Application.persistentDataPath, "ShareImage.png");
			File.Delete(image);
			Tap(gc, shown[0]);
			Assert.True(RunUntil(() => shown.All(b => !b.activeSelf), 1f));
			Assert.True(RunUntil(() => StandIn.Log.Any(l => l.StartsWith("ShareSheet.Share")), 2f));
			Assert.Equal("ShareSheet.Share title=\"Snaky Squares\" message=\"Look at my score!\" image=" + image, StandIn.Log.First(l => l.StartsWith("ShareSheet.Share")));
			Assert.True(File.Exists(image));

			Frames(1);
			Assert.All(shown, b => Assert.True(b.activeSelf));
			Assert.False(screen.Find("Watch-Video-Ad").gameObject.activeSelf);
			Assert.Empty(Errors());
		}
		finally { GTOnlineServicesManager.noSharingOnThisDevice = true; }
	}
}
