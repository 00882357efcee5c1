using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameController.GameState;

/// <summary>Job 11: the settings screen (volume sliders with a test note, language), saved for the next run.</summary>
public class SettingsTests : GameTest
{
	Transform Settings { get { return gc.settingsGUI.transform; } }
	SliderController Slider(string name) { return Settings.Find(name).GetComponent<SliderController>(); }
	/// <summary>
	/// Opens settings from the main menu and checks the state changed.
	/// </summary>
	void OpenSettings() { ToMainMenu(); Tap(gc.mainMenuGUI.transform.Find("Settings").gameObject); Assert.Equal(State.settings, gc.GetState()); }

	// A later run of the program: everything is made again and reads the saved prefs.
	void NextRun() { StandIn.Reset(); StandIn.PrefsPath = prefsFile; SceneLoader.Register(); Start(); }

	[Fact]
	public void SlidersSetTheVolumesWithATestNote_LanguageChanges_AllKeptForTheNextRun()
	{
		OpenSettings();
		Assert.Equal("Music Volume", Settings.Find("MusicSlider/label").GetComponent<Text>().text);
		// Sounds from the opening second are cleared, so only the test note is looked for.
		StandIn.Run(1f);
		StandIn.OneShots.Clear();
		Slider("MusicSlider").SetPosition(0.2f);		// where the player lets go of the knob
		Slider("SoundEffectsSlider").SetPosition(0.7f);
		Frames(2);
		Assert.Equal(0.2f, gc.musicAudioSource.volume, 3);
		// Moving the sound-effects slider plays snake_shrink as its test note.
		Assert.True(StandIn.OneShots.Any(s => s.Value.name == "snake_shrink"));
		Tap(Settings.Find("Language").gameObject);
		// One tap moves the language from 0 to 1 and relabels the screen at once.
		Assert.Equal(1, gc.languageSelected);
		Assert.Equal("简体中文", Settings.Find("Language/label").GetComponent<Text>().text);
		Assert.Equal("音乐音量", Settings.Find("MusicSlider/label").GetComponent<Text>().text);
		StandIn.Run(2.5f);		// the volumes are saved 2 s after the last change
		Tap(Settings.Find("BackButton").gameObject);
		Assert.Equal(State.mainMenu, gc.GetState());

		NextRun();
		// After the new run, the sliders, the music source and the language all read back the
		// saved values.
		Assert.Equal(0.2f, Slider("MusicSlider").value, 3);
		Assert.Equal(0.7f, Slider("SoundEffectsSlider").value, 3);
		Assert.Equal(0.2f, gc.musicAudioSource.volume, 3);
		Assert.Equal(1, gc.languageSelected);
		Assert.Empty(Errors());
	}

	[Fact]
	public void DownToTheMusicSliderThenRightRaisesTheMusicVolume()
	{
		OpenSettings();
		// Down moves the selection onto the music slider, and Right then raises its value.
		Press(KeyCode.DownArrow);
		Press(KeyCode.RightArrow);
		Press(KeyCode.RightArrow);
		Assert.Equal(0.5f, gc.musicAudioSource.volume, 3);	// from 0.4, a step of 1/16 a press, snapped to twentieths
	}

	[Fact]
	public void UpFromTheMusicSliderToBackLeavesTheSliderAloneOnRight()
	{
		OpenSettings();
		Press(KeyCode.DownArrow);
		// Back up to the Back button, a Right press must not reach the slider.
		Press(KeyCode.UpArrow);
		float value = Slider("MusicSlider").value;
		Press(KeyCode.RightArrow);
		Assert.Equal(value, Slider("MusicSlider").value);
	}

	[Fact]
	public void LanguageButtonWrapsFromTheLastLanguageToTheFirst()
	{
		OpenSettings();
		// Six taps go from 0 to 6, the last language; the seventh wraps to 0, saves it and
		// relabels in English.
		for (int i = 1; i <= 6; i++) Tap(Settings.Find("Language").gameObject);
		Assert.Equal(6, gc.languageSelected);
		Tap(Settings.Find("Language").gameObject);
		Assert.Equal(0, gc.languageSelected);
		Assert.Equal(0, PlayerPrefs.GetInt("language"));
		Assert.Equal("Music Volume", Settings.Find("MusicSlider/label").GetComponent<Text>().text);
	}

	[Fact]
	public void StoredSettingsOutOfRangeFallBack()
	{
		// A language of 9 and volumes outside 0 to 1 are stored for the next run.
		PlayerPrefs.SetInt("language", 9);
		PlayerPrefs.SetFloat("soundVol", 1.5f);
		PlayerPrefs.SetFloat("musicVol", -0.2f);
		PlayerPrefs.Save();
		NextRun();
		// Out-of-range values fall back: language to 0 and both volumes to 0.5.
		Assert.Equal(0, gc.languageSelected);
		Assert.Equal(0.5f, gc.soundVol, 3);
		Assert.Equal(0.5f, gc.musicAudioSource.volume, 3);
	}

	[Fact]
	public void EscapeHeldInSettingsGoesBackToTheMenuOnceWithoutQuitting()
	{
		OpenSettings();
		// Held for 30 frames, Escape still counts once: back to the menu, with no quit.
		StandIn.PressKey(KeyCode.Escape);
		Frames(30);
		StandIn.ReleaseKey(KeyCode.Escape);
		Assert.Equal(State.mainMenu, gc.GetState());
		Assert.False(Application.quitRequested);
	}

	[Fact]
	public void ControlsModePickedOnItsSliderIsCutToAWholeModeKeptAndShownOnTheSliderNextRun()
	{
		OpenSettings();
		Assert.Equal(1f, Settings.Find("ControlsSlider").GetComponent<Slider>().value);	// mode 1 until one is picked
		// 2.6 is cut to the whole mode 2, not rounded up to 3.
		Settings.Find("ControlsSlider").GetComponent<Slider>().value = 2.6f;	// the player moves the slider
		Assert.Equal(2, gc.inputControlsMode);
		StandIn.Run(2.5f);		// saved 2 s after the change

		NextRun();
		Assert.Equal(2, gc.inputControlsMode);
		OpenSettings();
		// On the next run the slider shows the kept mode, 2.
		Assert.Equal(2f, Settings.Find("ControlsSlider").GetComponent<Slider>().value);
	}
}
