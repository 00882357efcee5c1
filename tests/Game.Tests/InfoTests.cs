/*
 * Opens the info screen from the main menu with taps and checks its labels, the confirm step
 * before any link opens, and the fish toy. Opened URLs are read back from StandIn.Log lines that
 * begin with "OpenURL: ".
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameController.GameState;

public class InfoTests : GameTest
{
	static string Shown(GameObject screen, string path) { return screen.transform.Find(path).GetComponent<Text>().text; }
	static string[] Opened() { return StandIn.Log.Where(l => l.StartsWith("OpenURL: ")).ToArray(); }

	[Fact]
	public void InfoScreenShowsItsTextsAndOpensALinkOnlyAfterYes()
	{
		ToMainMenu();
		GameObject info = gc.infoGUI;
		// Twenty lines of credits give the ScrollRect room to scroll.
		info.transform.Find("Credits/Text").GetComponent<Text>().text = string.Join("\n", Enumerable.Repeat("Music, code and art by the GarmeVia team", 20));
		Tap(gc.mainMenuGUI, "InfoButton");
		Assert.Equal(State.info, gc.GetState());
		Assert.Equal("Rate the app", Shown(info, "RateTheApp/label"));
		Assert.Equal("Watch us on YouTube", Shown(info, "YouTube/label2"));
		Assert.Equal("Visit our website for more games.", Shown(info, "ElneliaWebpage/InfoMessageText"));

		ScrollRect credits = info.transform.Find("Credits").GetComponent<ScrollRect>();
		float top = credits.normalizedPosition.y;
		Frames(60);
		// A normalized y of 1 is the top, so a lower value after 60 frames means the credits
		// scroll down on their own.
		Assert.True(credits.normalizedPosition.y < top && top <= 1f);

		Tap(info, "Facebook");
		Assert.Equal(State.confirmAction, gc.GetState());
		Assert.Equal("Open the website?", Shown(gc.confirmActionGUI, "InfoMessageText"));
		Tap(gc.confirmActionGUI, "NO");
		Assert.Equal(State.info, gc.GetState());
		// Declining returns to info without opening anything, while YES opens exactly one URL and
		// also returns to info.
		Assert.Empty(Opened());

		Tap(info, "Facebook");
		Tap(gc.confirmActionGUI, "YES");
		Assert.Equal(new[] { "OpenURL: https://www.facebook.com/GarmeVia" }, Opened());
		Assert.Equal(State.info, gc.GetState());

		Tap(info, "ElneliaWebpage");
		Tap(gc.confirmActionGUI, "YES");
		// Last is used because the earlier confirmed link is still in the log.
		Assert.Equal("OpenURL: https://www.garmevia.com/snaky-squares", Opened().Last());
		Tap(info, "BackButton");
		Assert.Equal(State.mainMenu, gc.GetState());
		Assert.Empty(Errors());
	}

	[Fact]
	public void TheFishButtonBringsAFishThatPlaysItsHitSoundOnceAtTheSoundVolumeThenShrinksAwayAfter15SecondsAndIsGone()
	{
		ToMainMenu();
		Tap(gc.mainMenuGUI, "InfoButton");
		Tap(gc.infoGUI, "Buttons/Fish");
		Assert.True(gc.fishOn);
		Assert.False(gc.infoGUI.transform.Find("Buttons/Fish").gameObject.activeSelf);
		GameObject fish = Object.FindObjectOfType<Fish>().gameObject;
		Assert.Same(gc.infoGUI.transform, fish.transform.parent);
		AudioSource hit = fish.GetComponent<AudioSource>();
		Collider other = new GameObject("OtherFish", typeof(BoxCollider)).GetComponent<Collider>();

		fish.SendMessage("OnTriggerEnter", other);
		Assert.True(hit.isPlaying);
		// The hit plays at the game's soundVol, and after Stop a second trigger must not replay
		// it.
		Assert.Equal(gc.soundVol, hit.volume);
		hit.Stop();
		fish.SendMessage("OnTriggerEnter", other);
		Assert.False(hit.isPlaying);

		// The fish is still at full scale at 14.8 s, about half at 15.5 s and destroyed by 16.1 s.
		// The check fish == null uses Unity's test for destroyed objects.
		StandIn.Run(14.8f);
		Assert.Equal(Vector3.one, fish.transform.localScale);
		StandIn.Run(0.7f);
		Assert.InRange(fish.transform.localScale.x, 0.45f, 0.55f);
		StandIn.Run(0.6f);
		Assert.True(fish == null);
		Assert.Empty(Errors());
	}
}
