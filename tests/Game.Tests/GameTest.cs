using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using State = GameController.GameState;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host example does: the stand-in is reset, the prefs go to a file of the test's
/// own, and the scene is built by the example's loader.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "snake-test-" + Guid.NewGuid().ToString("N") + ".prefs");
	protected GameController gc;

	protected GameTest()
	{
		StandIn.Reset();
		StandIn.Quiet = true;
		StandIn.PrefsPath = prefsFile;
		SceneLoader.Register();
		Start();
	}

	protected void Start()
	{
		StandIn.LoadScene(SceneLoader.SceneName);
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}

	protected void ToMainMenu() { Assert.True(RunUntil(() => gc.GetState() == State.mainMenu)); }

	protected static T Find<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

	// A scene object with the part (and the other components) on it, woken once its inspector fields are set.
	protected static T Woken<T>(string name, Action<T> set, params Type[] others) where T : MonoBehaviour
	{
		GameObject go = new GameObject(name, others);
		go.SetActive(false);
		T part = go.AddComponent<T>();
		set(part);
		go.SetActive(true);
		return part;
	}

	protected static void Frames(int n) { for (int i = 0; i < n; i++) StandIn.Step(); }

	protected static bool RunUntil(Func<bool> done, float seconds = 20f)
	{
		for (float t = 0; t < seconds; t += 1f / 60f)
		{
			if (done()) return true;
			StandIn.Step();
		}
		return done();
	}

	// One press of a key: down for a frame, up for a frame.
	protected static void Press(KeyCode key) { StandIn.PressKey(key); Frames(1); StandIn.ReleaseKey(key); Frames(1); }

	// A tap on a button once the last screen change's click delay has run out, and a frame for the screen to follow.
	protected void Tap(GameObject button) { Frames(30); gc.ActOnTouchMouseButtonClick(button, Vector2.zero); Frames(1); }
	// A tap on a screen's button (by its path) once the last screen change's click delay has run out.
	protected void Tap(GameObject screen, string button) { Tap(gc, screen.transform.Find(button).gameObject); }
	// A tap on a button once the last tap's click delay is over; returns the GameController, new if the scene was loaded again.
	protected static GameController Tap(GameController gc, GameObject button, Action before = null)
	{
		Frames(30);
		if (before != null) before();
		gc.ActOnTouchMouseButtonClick(button, new Vector2(Screen.width / 2, Screen.height / 2));
		return GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}

	// The level list's item that shows the level with this key, once the list has stopped.
	protected static GameObject ListItem(GameController gc, string key)
	{
		GameObject menu = gc.bPortrait ? gc.mainMenuGUIP : gc.mainMenuGUI;
		ScrollListView list = menu.GetComponent<ScrollListView>();
		Assert.True(RunUntil(() => list.Ready()));
		return menu.transform.Find("ScrollViewItems").Cast<Transform>().Select(t => t.gameObject).First(g => g.activeSelf && list.GetKeyName(g) == key);
	}

	// From the main menu (reached first), taps the level "Square" when the list has it in front; arrange runs in the menu before the tap.
	protected static void PlaySquare(GameController gc, Action arrange = null)
	{
		Assert.True(RunUntil(() => gc.GetState() == State.mainMenu));
		if (arrange != null) arrange();
		Tap(gc, ListItem(gc, "Square"));
		Assert.Equal(State.inGame, gc.GetState());
	}

	// From the main menu: "Square" is tapped in the level list, one step right of the tutorial (or in front already when
	// it was the last level picked), and its 3-2-1 countdown waited out.
	protected void PlaySquare()
	{
		ToMainMenu();
		ScrollListView list = gc.mainMenuGUI.GetComponent<ScrollListView>();
		Assert.True(RunUntil(list.Ready));
		if (list.selectedItem == 0)
		{
			StandIn.PressKey(KeyCode.RightArrow); StandIn.Step(); StandIn.ReleaseKey(KeyCode.RightArrow);
			Assert.True(RunUntil(() => list.Ready() && list.selectedItem == 1));
		}
		PlaySquare(gc);
		Assert.True(RunUntil(() => gc.snakeHead.GetComponent<Rigidbody>().useGravity, 5f));
	}

	protected static string[] Errors() { return StandIn.Log.Where(l => l.StartsWith("Exception") || l.StartsWith("Error")).ToArray(); }

	public void Dispose()
	{
		StandIn.Reset();
		File.Delete(prefsFile);
	}
}
