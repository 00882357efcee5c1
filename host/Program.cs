// The host example: plays the engine's part for one session of the game. It loads the scene "SS-Main" through
// SceneLoader and runs frames; it acts as the player (swipes, taps, arrow keys) and as the physics engine (the
// trigger messages between the snake's head and the dots and walls that it meets). The rest is the game's code.
// Run from the build folder: mono Host.exe [-v]   (-v also shows the game's own log lines)
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using State = GameController.GameState;

public static class Program
{
	const int Square = 0;			// the level's index in the game's lists (ScoreManager, GameController.levels)
	static GameController gc;
	static State shown = State.none;
	static readonly HashSet<GameObject> touched = new HashSet<GameObject>();

	static GameController FindGC() { return GameObject.FindWithTag("GameController").GetComponent<GameController>(); }
	static ScoreManager Scores { get { return GameObject.FindWithTag("Persistant").GetComponent<ScoreManager>(); } }
	static SnakeHead Head { get { return gc.snakeHead; } }

	public static int Main(string[] args)
	{
		StandIn.Quiet = !args.Contains("-v");
		SceneLoader.Register();
		StandIn.LoadScene(SceneLoader.SceneName);
		gc = FindGC();
		Print("scene " + SceneLoader.SceneName + " loaded" + Totals());

		// Start: the titles on a first run, then the main menu.
		Until(() => gc.GetState() == State.mainMenu, 15f);
		Run(1f);

		// The level list: swipe to "Square" and tap it; then the 3-2-1 countdown.
		TextAnimator countdown = gc.inGameGUIRoot.transform.Find("StartTimer").GetComponent<TextAnimator>();
		bool go = false;
		countdown.OnTextAnimatorTick += n => { go = n == 0; Print(n > 0 ? "countdown " + n : "go!"); };
		PickLevel("Square");
		Until(() => go, 10f);

		// Play: steer to the nearest dot and eat it, five times; then go straight on into a wall.
		int eaten = 0;
		Until(() => { Steer(NearestDot()); eaten += Contacts(); return eaten >= 5 || Head.isDead(); }, 120f);
		Until(() => { Contacts(); return Head.isDead(); }, 30f);

		// The finished-level screen, then Continue: a new game (the scene is loaded again).
		Until(() => gc.GetState() == State.finishedLevel, 10f);
		Transform screen = gc.finishedLevelGUI.transform;
		Print("screen shows \"" + Shown(screen, "title") + "\" " + Shown(screen, "score") + (screen.Find("Stars").gameObject.activeSelf ? " with stars" : "") + Totals());
		Run(1f);
		Click(screen.Find("Continue").gameObject);
		Run(0.1f);
		gc = FindGC();
		Until(() => gc.GetState() == State.mainMenu, 10f);
		Run(1f);
		Print("new game ready" + Totals());

		// The errors and exceptions that the game logged (there should be none), each kind once with its count.
		List<string> faults = StandIn.Log.Where(l => l.StartsWith("Exception") || l.StartsWith("Error")).ToList();
		Console.WriteLine(faults.Count == 0 ? "No errors or exceptions logged." : faults.Count + " errors or exceptions logged:");
		foreach (IGrouping<string, string> kind in faults.GroupBy(l => l)) Console.WriteLine(kind.Count() + " x " + kind.Key);
		return faults.Count == 0 ? 0 : 1;
	}

	// One engine frame; each state change is printed.
	static void Frame()
	{
		StandIn.Step();
		if (gc && gc.GetState() != shown) Print("state changed" + Totals());
	}
	static void Run(float seconds) { for (float t = 0f; t < seconds; t += 1f / 60f) Frame(); }
	static void Until(Func<bool> done, float seconds)
	{
		for (float t = 0f; t < seconds && !done(); t += 1f / 60f) Frame();
		if (!done()) Print("(gave up waiting)");
	}
	static void Print(string what)
	{
		if (gc) shown = gc.GetState();
		Console.WriteLine("{0,7:0.00}s  {1,-14} {2}", Time.time, gc ? gc.GetState().ToString() : "", what);
	}
	static string Totals()
	{
		ScoreManager s = Scores;
		bool known = s.highScoreValues.Length > Square;
		return string.Format("   [score {0}, Square: last {1}, high score {2}; dots {3}]", (int)s.score,
			known ? (int)s.lastScoreValues[Square] : 0, known ? (int)s.highScoreValues[Square] : 0, (long)s.totalDotsCollected);
	}
	static string Shown(Transform screen, string text) { return screen.Find(text).GetComponent<UnityEngine.UI.Text>().text; }

	// A tap on a button: the engine's GUI ray finds its collider, and GameController acts on it.
	static void Click(GameObject button)
	{
		Print("tap " + button.name);
		gc.ActOnTouchMouseButtonClick(button, new Vector2(Screen.width / 2, Screen.height / 2));
	}

	// The level list scrolls when swiped (its own code follows the mouse); a tap on the level in front plays it.
	static void PickLevel(string key)
	{
		GameObject menu = gc.bPortrait ? gc.mainMenuGUIP : gc.mainMenuGUI;
		ScrollListView list = menu.GetComponent<ScrollListView>();
		int wanted = Enumerable.Range(0, list.GetCount()).First(i => list.GetKeyName(i) == key);
		Until(() => list.Ready(), 5f);
		while (list.selectedItem != wanted)
		{
			bool left = wanted > list.selectedItem;
			Print("swipe the level list " + (left ? "left" : "right"));
			float x = Screen.width / 2, y = Screen.height / 2, step = (left ? -1 : 1) * Screen.width / 16f;
			StandIn.SetMouse(new Vector3(x, y, 0f));
			StandIn.SetMouseButton(0, true);
			for (int i = 1; i <= 8; i++) { Frame(); StandIn.SetMouse(new Vector3(x + i * step, y, 0f)); }
			StandIn.SetMouseButton(0, false);
			Until(() => list.Ready(), 5f);
		}
		Print("level " + list.GetKeyName(list.selectedItem) + " in front");
		GameObject item = menu.transform.Find("ScrollViewItems").Cast<Transform>().Select(t => t.gameObject).First(g => g.activeSelf && list.GetKeyName(g) == key);
		StandIn.SetMouseButton(0, true);
		Frame(); Frame();
		StandIn.SetMouseButton(0, false);
		Frame();
		Click(item);
		Until(() => gc.GetState() == State.inGame, 2f);
	}

	static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }
	static string At(Vector3 v) { return string.Format("({0:0.#}, {1:0.#})", v.x, v.z); }
	static GameObject NearestDot()
	{
		Vector3 head = Flat(Head.transform.position);
		return UnityEngine.Object.FindObjectsOfType<PillGrow>().Select(p => p.gameObject).Where(g => !touched.Contains(g))
			.OrderBy(g => Vector3.Distance(Flat(g.transform.position), head)).FirstOrDefault();
	}

	// The player: presses the arrow key that turns toward the target when the head is about to cross the target's
	// row or column (the snake turns on the next grid line), or has passed it.
	static void Steer(GameObject target)
	{
		if (target == null) return;
		Vector3 d = target.transform.position - Head.transform.position;
		CameraFollow.Directions dir = Head.getDirection();
		bool alongZ = dir == CameraFollow.Directions.Z_INC || dir == CameraFollow.Directions.Z_DEC;
		float ahead = alongZ ? (dir == CameraFollow.Directions.Z_INC ? d.z : -d.z) : (dir == CameraFollow.Directions.X_INC ? d.x : -d.x);
		float side = alongZ ? d.x : d.z;
		if (ahead >= 1f || (Mathf.Abs(side) <= 0.5f && ahead > -0.5f)) return;
		KeyCode key = alongZ ? (side >= 0 ? KeyCode.RightArrow : KeyCode.LeftArrow) : (side >= 0 ? KeyCode.UpArrow : KeyCode.DownArrow);
		Print("press " + key + " (head at " + At(Head.transform.position) + ", dot at " + At(target.transform.position) + ")");
		StandIn.PressKey(key);
		Frame();
		StandIn.ReleaseKey(key);
		Until(() => Head.getDirection() != dir, 1f);
	}

	// The physics engine's part: OnTriggerEnter from the head's collider to a dot or a wall that it meets.
	static int Contacts()
	{
		Collider head = Head.GetComponent<Collider>();
		Vector3 h = Flat(head.transform.position);
		int eaten = 0;
		foreach (PillGrow dot in UnityEngine.Object.FindObjectsOfType<PillGrow>())
			if (!touched.Contains(dot.gameObject) && Vector3.Distance(Flat(dot.transform.position), h) < 0.5f)
			{
				touched.Add(dot.gameObject);
				dot.SendMessage("OnTriggerEnter", head);
				eaten++;
				Print("the head meets a dot at " + At(dot.transform.position) + Totals());
			}
		foreach (Wall wall in UnityEngine.Object.FindObjectsOfType<Wall>())
		{
			Bounds b = wall.GetComponent<Collider>().bounds;
			if (!touched.Contains(wall.gameObject) && Mathf.Abs(h.x - b.center.x) < b.extents.x + 0.4f && Mathf.Abs(h.z - b.center.z) < b.extents.z + 0.4f)
			{
				touched.Add(wall.gameObject);
				Print("the head meets a wall at " + At(h));
				wall.SendMessage("OnTriggerEnter", head);
			}
		}
		return eaten;
	}
}
