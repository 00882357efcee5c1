/*
 * Checks pausing while The Square is played, reached from the main menu by keys alone.
 * PlaySquareWithKeys leaves the snake moving in game; each test then pauses with the pause button,
 * Escape or a loss of focus and checks the state, which pause screen is active and whether the
 * head still moves. Moves is the shared probe: it records the head's position and polls up to six
 * seconds for any change, so a false result always costs the full wait.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using State = GameController.GameState;

/// <summary>Job 7: pause, resume and quit a level (pause button, keys, losing focus).</summary>
public class PauseTests : GameTest
{
	Transform Head { get { return gc.snakeHead.transform; } }
	bool Moves() { Vector3 at = Head.position; return RunUntil(() => Head.position != at, 6f); }

	// From the menu with keys (not a tap as PlaySquare): the level list to Square, fire to play it, and on until the snake moves.
	void PlaySquareWithKeys()
	{
		ToMainMenu();
		ScrollListView list = gc.mainMenuGUI.GetComponent<ScrollListView>();
		// Each key waits for the list to report Ready, both before the right arrow moves to the
		// next level and before fire picks it.
		Assert.True(RunUntil(list.Ready));
		Press(KeyCode.RightArrow);
		Assert.True(RunUntil(list.Ready));
		// JoystickButton0 acts as fire, and the level has started by the time Press returns.
		Press(KeyCode.JoystickButton0);
		Assert.Equal(State.inGame, gc.GetState());
		Assert.True(Moves());
	}

	[Fact]
	public void PauseButtonEscapeAndFocusLossPause_ResumeGoesOn_QuitEndsTheLevel()
	{
		PlaySquareWithKeys();
		Tap(gc.inGameGUI.transform.Find("PauseButton").gameObject);
		Assert.Equal(State.paused, gc.GetState());
		Assert.True(gc.pausedGUI.activeSelf);
		Assert.False(Moves());
		Tap(gc.pausedGUI.transform.Find("ResumeButton").gameObject);
		Assert.Equal(State.inGame, gc.GetState());
		Assert.True(Moves());

		Press(KeyCode.Escape);
		Assert.Equal(State.paused, gc.GetState());
		// A second passes in pause; the second Escape then resumes, so Escape toggles between
		// paused and inGame.
		StandIn.Run(1f);
		Press(KeyCode.Escape);
		Assert.Equal(State.inGame, gc.GetState());

		// Sends the engine's focus message with false, as when the app loses focus.
		gc.SendMessage("OnApplicationFocus", false);
		Assert.Equal(State.paused, gc.GetState());
		Tap(gc.pausedGUI.transform.Find("QuitButton").gameObject);
		// Quit runs the level to its finished screen within two seconds.
		Assert.True(RunUntil(() => gc.GetState() == State.finishedLevel, 2f));
		Assert.Empty(Errors());
	}

	[Fact]
	public void ThePauseMenusRowOfFiveButtonsIsCentred()
	{
		PlaySquareWithKeys();
		Tap(gc.inGameGUI.transform.Find("PauseButton").gameObject);
		// The five buttons sit 77 units apart and are symmetric about zero: -154 = -2 × 77 and 154
		// = 2 × 77.
		Assert.Equal(new[] { -154f, -77f, 0f, 77f, 154f }, new[] { "Leaderboards", "Shop", "Settings", "Share", "InfoButton" }.Select(b => gc.pausedGUI.transform.Find(b).localPosition.x));
	}

	[Fact]
	public void SettingsFromThePauseMenuKeepTheSnakeStill()
	{
		PlaySquareWithKeys();
		Tap(gc.inGameGUI.transform.Find("PauseButton").gameObject);
		Tap(gc.pausedGUI.transform.Find("Settings").gameObject);
		Assert.Equal(State.settings, gc.GetState());
		// Settings opened from pause keep pausedGame set, and Back returns to the pause screen
		// rather than to play.
		Assert.True(gc.pausedGame);
		Assert.False(Moves());
		Tap(gc.settingsGUI.transform.Find("BackButton").gameObject);
		Assert.Equal(State.paused, gc.GetState());
		Assert.True(gc.pausedGUI.activeSelf);
	}

	[Fact]
	public void ACameraSentBackToItsPlayViewAfterThePauseMenuFollowsTheSnakeAgain()
	{
		PlaySquareWithKeys();
		Tap(gc.inGameGUI.transform.Find("PauseButton").gameObject);
		StandIn.Run(3f);
		Tap(gc.pausedGUI.transform.Find("ResumeButton").gameObject);
		gc.mainCamera.MoveToPositionMode(CameraFollow.modes.RESUME);	// back to the view that the camera left for the menu
		StandIn.Run(3f);
		Transform cam = gc.mainCamera.transform;
		Vector3 at = cam.position;
		Assert.True(Moves());
		// The camera must start following again within a second of the head moving.
		Assert.True(RunUntil(() => cam.position != at, 1f));
	}

	[Fact]
	public void TurningTheScreenWhilePausedShowsThePauseScreenOfTheNewOrientation()
	{
		PlaySquareWithKeys();
		Tap(gc.inGameGUI.transform.Find("PauseButton").gameObject);
		// Swapping width and height turns the screen; the portrait pause screen pausedGUIP must
		// replace pausedGUI while the state stays paused.
		StandIn.SetScreen(Screen.height, Screen.width);
		Frames(2);
		Assert.Equal(State.paused, gc.GetState());
		Assert.True(gc.pausedGUIP.activeSelf);
		Assert.False(gc.pausedGUI.activeSelf);
	}
}
