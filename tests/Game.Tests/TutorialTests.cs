using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameController.GameState;
using Dir = CameraFollow.Directions;

public class TutorialTests : GameTest
{
	// A tap on a button once the last screen change's click delay has run out.
	void Tap(GameObject button)
	{
		Frames(30);
		gc.ActOnTouchMouseButtonClick(button, new Vector2(Screen.width / 2, Screen.height / 2));
	}

	string[] MessagesShown()
	{
		return gc.tutorialGUI.transform.Cast<Transform>().Where(t => t.name.StartsWith("label-") && t.gameObject.activeSelf).Select(t => t.GetComponent<Text>().text).ToArray();
	}

	// The tutorial is the first item of the level list, in front when the menu opens.
	void StartTutorial()
	{
		ToMainMenu();
		Assert.True(RunUntil(gc.mainMenuGUI.GetComponent<ScrollListView>().Ready));
		Tap(gc.mainMenuGUI.transform.Find("ScrollViewItems").Cast<Transform>().First(t => t.gameObject.activeSelf).gameObject);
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
		Tap(ok);
		Assert.Equal(new[] { "Eat the dots to grow and score." }, MessagesShown());
		Tap(ok);
		Assert.Equal(new[] { "Don't hit the walls or your own tail." }, MessagesShown());
		Tap(ok);
		Assert.Equal(new[] { "Tap OK to start." }, MessagesShown());
		Assert.False(gc.tutorialGUI.transform.Find("pb-Finger").gameObject.activeSelf);
		Tap(ok);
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
}
