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
		Assert.Equal(-1, gc.GetLevel());
		Assert.Equal(new[] { "Tap or swipe to turn the snake." }, MessagesShown());
		Assert.True(gc.tutorialGUI.transform.Find("pb-Finger").gameObject.activeSelf);
		Assert.True(RunUntil(() => gc.snakeHead.getDirection() != Dir.Z_INC, 3f));

		GameObject ok = gc.tutorialGUI.transform.Find("OKButton").gameObject;
		Tap(gc, ok);
		Assert.Equal(new[] { "Eat the dots to grow and score." }, MessagesShown());
		Tap(gc, ok);
		Assert.Equal(new[] { "Don't hit the walls or your own tail." }, MessagesShown());
		Tap(gc, ok);
		Assert.Equal(new[] { "Tap OK to start." }, MessagesShown());
		Assert.False(gc.tutorialGUI.transform.Find("pb-Finger").gameObject.activeSelf);
		Tap(gc, ok);
		Assert.Equal(State.inGame, gc.GetState());
		Assert.Equal(0, gc.GetLevel());
		Assert.False(gc.tutorialGUI.activeSelf);
		Assert.Empty(Errors());
	}

	[Fact]
	public void AFingerHintAppearsOnceTheSnakeComesNearItsMarkerTurnedAsTheFingerIs()
	{
		StartTutorial();
		GameObject finger = new GameObject("Finger");
		finger.transform.rotation = Quaternion.Euler(0f, 0f, 45f);
		finger.SetActive(false);
		GameObject marker = new GameObject("FingerMarker");
		marker.SetActive(false);
		marker.transform.SetParent(gc.levelTutorial.transform, false);
		marker.AddComponent<MeshRenderer>();
		TriggerAFingerMonitor monitor = marker.AddComponent<TriggerAFingerMonitor>();
		monitor.fingerGO = finger;
		monitor.fingerPositionText = new GameObject("FingerPosition").AddComponent<Text>();
		marker.transform.position = new Vector3(100f, 0f, 100f);
		marker.SetActive(true);
		Frames(30);
		Assert.Null(GameObject.Find("Finger(Clone)"));

		marker.transform.position = gc.snakeHead.transform.position + new Vector3(2f, 0f, 0f);
		Frames(1);
		Assert.False(marker.activeSelf);
		GameObject hint = GameObject.Find("Finger(Clone)");
		Assert.True(hint.activeSelf);
		Assert.Equal(45f, hint.transform.rotation.eulerAngles.z, 3);
	}

	[Fact]
	public void TheTutorialHidesItsArrowsWhileItsFingerSlidesFromOneArrowsPlaceToTheNext()
	{
		Transform tutorial = gc.tutorialGUI.transform;
		tutorial.Find("Arrow-up").localPosition = new Vector3(0f, 100f, 0f);
		tutorial.Find("Arrow-right").localPosition = new Vector3(100f, 0f, 0f);
		StartTutorial();
		Assert.All(new[] { "Arrow-down", "Arrow-up", "Arrow-left", "Arrow-right", "Arrow-topLeft", "Arrow-bottomRight" },
			arrow => Assert.False(tutorial.Find(arrow).gameObject.activeSelf));
		// The finger points 40 right, 10 below and 1 in front of an arrow: from the up arrow to the right one in a second.
		Transform finger = tutorial.Find("pb-Finger");
		StandIn.Step();
		Assert.True(Vector3.Distance(finger.localPosition, new Vector3(40f, 90f, -1f)) < 0.5f);
		Assert.True(RunUntil(() => finger.localPosition == new Vector3(140f, -10f, -1f), 1.1f));
	}

	// A waypoint of the tutorial animator: a marker with its finger hint, off until the animator heads for it.
	static GameObject Waypoint(GameObject path, Vector3 at, GameObject finger)
	{
		GameObject point = new GameObject("Waypoint", typeof(MeshRenderer));
		point.transform.SetParent(path.transform, false);
		point.transform.localPosition = at;
		TriggerAFingerMonitor hint = point.AddComponent<TriggerAFingerMonitor>();
		hint.enabled = false;
		hint.fingerGO = finger;
		hint.fingerPositionText = new GameObject("FingerPosition").AddComponent<Text>();
		return point;
	}

	[Fact]
	public void TheTutorialAnimatorSteersTheSnakeRoundItsWaypointsAndBackToTheFirstWithAFingerHintForEach()
	{
		StartTutorial();
		gc.levelTutorial.GetComponentInChildren<TutorialiOS>().enabled = false;	// the animator steers instead of the finger animation
		GameObject finger = new GameObject("Finger");
		finger.SetActive(false);
		GameObject path = new GameObject("TutorialPath");
		path.SetActive(false);
		path.transform.SetParent(gc.levelTutorial.transform, false);
		Vector3[] corners = { new Vector3(0f, 0.45f, 0f), new Vector3(0f, 0.45f, 2f), new Vector3(2f, 0.45f, 2f), new Vector3(2f, 0.45f, 0f) };
		TutorialAnimator animator = path.AddComponent<TutorialAnimator>();
		animator.snakeHead = gc.snakeHead;
		animator.snakeHeadingPositions = corners.Select(c => Waypoint(path, c, finger)).ToArray();
		path.SetActive(true);
		StandIn.Step();
		Assert.Equal(corners[0], gc.snakeHead.transform.position);
		// Its first step (ResetLevelData) leaves the snake waiting for a start countdown that the tutorial does not run
		// (reported); the tutorial's own start is repeated.
		gc.snakeHead.SetTutorialMode(0);

		var reached = new System.Collections.Generic.List<int>();
		for (int frame = 0; frame < 60 * 6 && reached.Count < 6; frame++)
		{
			StandIn.Step();
			int at = System.Array.FindIndex(corners, c => Vector3.Distance(c, gc.snakeHead.transform.position) < 0.1f);
			if (at >= 0 && (reached.Count == 0 || reached.Last() != at)) reached.Add(at);
		}
		Assert.Equal(new[] { 0, 1, 2, 3, 0, 1 }, reached);
		Assert.Equal(6, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Finger(Clone)"));
		Assert.Empty(Errors());
	}
}
