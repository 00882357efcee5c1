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
		info.transform.Find("Credits/Text").GetComponent<Text>().text = string.Join("\n", Enumerable.Repeat("Music, code and art by the GarmeVia team", 20));
		Tap(gc.mainMenuGUI, "InfoButton");
		Assert.Equal(State.info, gc.GetState());
		Assert.Equal("Rate the app", Shown(info, "RateTheApp/label"));
		Assert.Equal("Watch us on YouTube", Shown(info, "YouTube/label2"));
		Assert.Equal("Visit our website for more games.", Shown(info, "ElneliaWebpage/InfoMessageText"));

		ScrollRect credits = info.transform.Find("Credits").GetComponent<ScrollRect>();
		float top = credits.normalizedPosition.y;
		Frames(60);
		Assert.True(credits.normalizedPosition.y < top && top <= 1f);

		Tap(info, "Facebook");
		Assert.Equal(State.confirmAction, gc.GetState());
		Assert.Equal("Open the website?", Shown(gc.confirmActionGUI, "InfoMessageText"));
		Tap(gc.confirmActionGUI, "NO");
		Assert.Equal(State.info, gc.GetState());
		Assert.Empty(Opened());

		Tap(info, "Facebook");
		Tap(gc.confirmActionGUI, "YES");
		Assert.Equal(new[] { "OpenURL: https://www.facebook.com/GarmeVia" }, Opened());
		Assert.Equal(State.info, gc.GetState());

		Tap(info, "Buttons/Fish");
		Assert.True(gc.fishOn);
		Assert.False(info.transform.Find("Buttons/Fish").gameObject.activeSelf);
		Tap(info, "BackButton");
		Assert.Equal(State.mainMenu, gc.GetState());
		Assert.Empty(Errors());
	}

	[Fact]
	public void AFishPlaysItsHitSoundOnceAtTheSoundVolumeThenShrinksAwayAfter15SecondsAndIsGone()
	{
		ToMainMenu();
		Tap(gc.mainMenuGUI, "InfoButton");
		// Nothing in the game's code puts fish on the screen (fishOn is never read): one is dropped there as the scene would.
		GameObject fish = new GameObject("Fish", typeof(AudioSource), typeof(BoxCollider));
		fish.SetActive(false);
		fish.transform.SetParent(gc.infoGUI.transform, false);
		fish.transform.localScale = new Vector3(2f, 2f, 2f);
		AudioSource hit = fish.GetComponent<AudioSource>();
		hit.clip = Resources.Load<AudioClip>("Audio/fishHit");
		fish.AddComponent<Fish>();
		fish.SetActive(true);
		Collider other = new GameObject("OtherFish", typeof(BoxCollider)).GetComponent<Collider>();

		fish.SendMessage("OnTriggerEnter", other);
		Assert.True(hit.isPlaying);
		Assert.Equal(gc.soundVol, hit.volume);
		hit.Stop();
		fish.SendMessage("OnTriggerEnter", other);
		Assert.False(hit.isPlaying);

		StandIn.Run(14.9f);
		Assert.Equal(new Vector3(2f, 2f, 2f), fish.transform.localScale);
		StandIn.Run(0.6f);
		Assert.InRange(fish.transform.localScale.x, 0.9f, 1.1f);
		StandIn.Run(0.6f);
		Assert.True(fish == null);
		Assert.Empty(Errors());
	}
}
