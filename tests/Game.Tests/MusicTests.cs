using System.Linq;
using UnityEngine;
using Xunit;
using State = GameController.GameState;

/// <summary>Job 18: music in the menu and in play, paused and resumed with focus; effects on four channels.</summary>
public class MusicTests : GameTest
{
	AudioSource Music { get { return gc.musicAudioSource; } }

	[Fact]
	public void MenuAndPlayHaveTheirTracks_FocusStopsAndResumesMusic_EffectsTakeFourChannelsInTurn()
	{
		ToMainMenu();
		Assert.Equal("Anton_Bergvik__Snaky_Squares", Music.clip.name);
		Assert.True(Music.isPlaying && Music.loop);

		ScrollListView list = gc.mainMenuGUI.GetComponent<ScrollListView>();
		Assert.True(RunUntil(list.Ready));
		StandIn.OneShots.Clear();
		Press(KeyCode.DownArrow);		// the selection moves along the menu's buttons, one effect a move
		for (int i = 0; i < 3; i++) Press(KeyCode.RightArrow);
		AudioSource[] used = StandIn.OneShots.Select(s => s.Key).ToArray();
		Assert.Equal(4, used.Length);
		Assert.Equal(4, used.Intersect(new[] { gc.audioSource1, gc.audioSource2, gc.audioSource3, gc.audioSource4 }).Count());

		for (int i = 0; i < 4; i++) Press(KeyCode.LeftArrow);		// back to the level list, and on to Square
		Press(KeyCode.RightArrow);
		Assert.True(RunUntil(list.Ready));
		Press(KeyCode.JoystickButton0);
		Assert.Equal(State.inGame, gc.GetState());
		Assert.Equal("Anton_Bergvik__Bite_the_Tail", Music.clip.name);
		Assert.True(Music.isPlaying && !Music.loop);
		Music.Stop();		// the engine: the track has played to its end
		StandIn.Run(1.5f);
		Assert.Equal("Anton_Bergvik__Snaky_Squares", Music.clip.name);
		Assert.True(Music.isPlaying);

		gc.SendMessage("OnApplicationFocus", false);
		Assert.False(Music.isPlaying);
		gc.SendMessage("OnApplicationFocus", true);
		Assert.True(Music.isPlaying);
		Assert.Empty(Errors());
	}

	[Fact]
	public void VolumeTestNotesTakeTheThirdAndFourthChannelsInTurn()
	{
		ToMainMenu();
		Tap(gc.mainMenuGUI.transform.Find("Settings").gameObject);
		StandIn.Run(1f);
		int taps = 0;
		do Tap(gc.settingsGUI.transform.Find("Language").gameObject);		// a click sound each, until the next effect takes the third channel
		while (StandIn.OneShots.Last().Key != gc.audioSource2 && ++taps < 4);
		StandIn.OneShots.Clear();
		gc.settingsGUI.transform.Find("SoundEffectsSlider").GetComponent<SliderController>().SetPosition(0.3f);
		StandIn.Run(0.5f);		// a note at once, and one more 0.4 s after the last move
		Assert.Equal(new[] { "snake_shrink", "snake_shrink" }, StandIn.OneShots.Select(s => s.Value.name));
		Assert.Equal(new[] { gc.audioSource3, gc.audioSource4 }, StandIn.OneShots.Select(s => s.Key));
	}
}
