/*
 * Tests for starting up: the first run shows the titles and then the main menu with the dot count
 * and won powers, a later run goes straight to the menu, and the menu's tilt-shift blur switches
 * off when the frame rate falls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using State = GameController.GameState;

/// <summary>Job 1: start to the main menu (titles on the first run, the menu's dots and power counts).</summary>
public class StartTests : GameTest
{
	Transform PlayerInfo { get { return gc.playerInfoMenuGUI.transform; } }

	[Fact]
	public void FirstRunShowsTitlesThenMenuWithDotsAndPowers_LaterRunGoesStraightToMenu()
	{
		// On the first run the game starts in the titles state.
		Assert.Equal(State.titlesDORBENO, gc.GetState());
		Assert.True(gc.transform.Find("Canvas-titlesGarmeVia").gameObject.activeSelf);
		Frames(1);
		// Set before the menu opens, so the menu shows these counts.
		gc.scoreManager.totalDotsCollected = 1234;
		gc.scoreManager.extraWonSlowPower = 2;
		// After 4 s the titles still show.
		StandIn.Run(4f);
		Assert.Equal(State.titlesDORBENO, gc.GetState());
		ToMainMenu();
		Frames(1);
		Assert.Equal("Snake", gc.transform.Find("Canvas-Title/GameName").GetComponent<Text>().text);
		Assert.Equal("1234 Dots", PlayerInfo.Find("InfoDotsCollected/DotsText").GetComponent<Text>().text);
		Transform slow = PlayerInfo.Find("Extras/SlowSnakeExtra");
		Assert.True(slow.gameObject.activeSelf);
		Assert.Equal("SlowDownPowerButton2", slow.GetComponent<Image>().sprite.name);

		gc.Restart();		// a later run: the scene is loaded again, the Persistant object stays
		// The restart makes a new game controller, so it is found again by tag.
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		Frames(1);
		Assert.Equal(State.mainMenu, gc.GetState());
		Assert.False(gc.transform.Find("Canvas-titlesGarmeVia").gameObject.activeSelf);
		Assert.Equal("1234 Dots", PlayerInfo.Find("InfoDotsCollected/DotsText").GetComponent<Text>().text);
		Assert.Empty(Errors());
	}

	[Fact]
	public void MainMenuBlurFollowsTheFrameRate()
	{
		TiltShift blur = Camera.main.GetComponent<TiltShift>();
		ToMainMenu();
		// At the default frame length the blur stays on with an area of 5.6.
		StandIn.Run(5f);
		Assert.True(blur.enabled);
		Assert.Equal(5.6f, blur.blurArea, 3);
		// Eight seconds at 25 frames a second is low enough to turn the blur off.
		StandIn.Run(8f, 1f / 25f);		// 25 frames a second
		Assert.False(blur.enabled);
	}
}
