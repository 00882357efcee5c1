/*
 * Tests for the tutorial: its messages one at a time with OK, the finger hint and its materials,
 * the hidden arrows, the snake going round the tutorial path, and the first level starting after
 * the last OK. StartTutorial opens it by tapping the first level-list item once the list is ready.
 * MessagesShown reads the active labels, so each step should show exactly one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameController.GameState;
using Dir = CameraFollow.Directions;

public class TutorialTests : GameTest
{
	string[] MessagesShown()
	{
		// The active children whose names start with "label-", in child order.
		return gc.tutorialGUI.transform.Cast<Transform>().Where(t => t.name.StartsWith("label-") && t.gameObject.activeSelf).Select(t => t.GetComponent<Text>().text).ToArray();
	}

	// The tutorial is the first item of the level list, in front when the menu opens.
	void StartTutorial()
	{
		ToMainMenu();
		Assert.True(RunUntil(gc.mainMenuGUI.GetComponent<ScrollListView>().Ready));
		Tap(gc, gc.mainMenuGUI.transform.Find("ScrollViewItems").Cast<Transform>().First(t => t.gameObject.activeSelf).gameObject);
		Assert.Equal(State.tutorial, gc.GetState());
	}

	[Fact]
	public void TutorialShowsItsStepsInOrderWithOKThenStartsTheFirstLevel()
	{
		StartTutorial();
		// The tutorial plays as level -1; the first real level is 0.
		Assert.Equal(-1, gc.GetLevel());
		Assert.Equal(new[] { "Tap or swipe to turn the snake." }, MessagesShown());
		Assert.True(gc.tutorialGUI.transform.Find("pb-Finger").gameObject.activeSelf);
		// Within 3 s the snake turns from its starting direction, Z_INC.
		Assert.True(RunUntil(() => gc.snakeHead.getDirection() != Dir.Z_INC, 3f));

		GameObject ok = gc.tutorialGUI.transform.Find("OKButton").gameObject;
		Tap(gc, ok);
		Assert.Equal(new[] { "Eat the dots to grow and score." }, MessagesShown());
		Tap(gc, ok);
		Assert.Equal(new[] { "Don't hit the walls or your own tail." }, MessagesShown());
		Tap(gc, ok);
		// The last message hides the finger before play starts.
		Assert.Equal(new[] { "Tap OK to start." }, MessagesShown());
		Assert.False(gc.tutorialGUI.transform.Find("pb-Finger").gameObject.activeSelf);
		// The fourth OK starts play at level 0 and hides the tutorial.
		Tap(gc, ok);
		Assert.Equal(State.inGame, gc.GetState());
		Assert.Equal(0, gc.GetLevel());
		Assert.False(gc.tutorialGUI.activeSelf);
		Assert.Empty(Errors());
	}

	[Fact]
	public void TheTutorialHidesItsArrowsWhileItsFingerSlidesFromOneArrowsPlaceToTheNext()
	{
		Transform tutorial = gc.tutorialGUI.transform;
		StartTutorial();
		Assert.All(new[] { "Arrow-down", "Arrow-up", "Arrow-left", "Arrow-right", "Arrow-topLeft", "Arrow-bottomRight" },
			arrow => Assert.False(tutorial.Find(arrow).gameObject.activeSelf));
		// The finger points 40 right, 10 below and 1 in front of an arrow: from the up arrow to the right one in a second.
		Transform finger = tutorial.Find("pb-Finger");
		StandIn.Step();
		// One frame in, the finger is beside the up arrow: 40 right and 10 below (0, 100) gives
		// (40, 90).
		Assert.True(Vector3.Distance(finger.localPosition, new Vector3(40f, 90f, -1f)) < 0.5f);
		// Within a second it reaches the same offset from the right arrow at (100, 0), which is
		// (140, -10).
		Assert.True(RunUntil(() => finger.localPosition == new Vector3(140f, -10f, -1f), 1.1f));

		// Pressed and lifted, the finger takes the thumb-down and thumb-up materials themselves, not a new copy each frame.
		var shown = new System.Collections.Generic.HashSet<Material>();
		// Over 90 frames, the finger's shared material takes only two values.
		for (int frame = 0; frame < 90; frame++) { StandIn.Step(); shown.Add(finger.GetComponent<MeshRenderer>().sharedMaterial); }
		Assert.Equal(2, shown.Count);
	}

	[Fact]
	public void TheSnakeGoesRoundTheTutorialsPathWithAFingerHintAtEachCornerAheadAsItNearsIt()
	{
		StartTutorial();
		Vector3[] corners = gc.levelTutorial.transform.Find("Tutorial_iOS/SnakePath").Cast<Transform>().Where(t => t.name == "Waypoint").Select(t => t.position).ToArray();
		var reached = new System.Collections.Generic.List<int>();
		// At most 360 frames, stopping once six corners are met.
		for (int frame = 0; frame < 60 * 6 && reached.Count < 6; frame++)
		{
			StandIn.Step();
			int at = System.Array.FindIndex(corners, c => Vector3.Distance(c, gc.snakeHead.transform.position) < 0.1f);
			// A corner is recorded only when it differs from the last one, so frames spent near a
			// corner count once.
			if (at >= 0 && (reached.Count == 0 || reached.Last() != at)) reached.Add(at);
		}
		// The path loops: corners 0 to 3 and then 0 and 1 again.
		Assert.Equal(new[] { 0, 1, 2, 3, 0, 1 }, reached);
		// The finger hints in the scene stand at corners 2, 3, 0 and 1, in that order.
		Assert.Equal(new[] { corners[2], corners[3], corners[0], corners[1] }, Object.FindObjectsOfType<Transform>().Where(t => t.name == "Finger(Clone)").Select(t => t.position));
		Assert.Empty(Errors());
	}
}
