/*
 * Holds LevelTest, the base of the level-play tests, and PlayTests, which plays The Square and
 * Stepping Stones. A test picks a level through the main menu list and then drives play either by
 * input (arrow keys, gamepad axes, mouse drags set through StandIn) or by sending the trigger
 * messages that the head's collider would produce. Results are read back from level objects found
 * by path, from ScoreManager on the object tagged Persistant, and from the one-shot sounds StandIn
 * records. Continue and Restart reload the scene, so gc is found again after them, and every
 * helper reads Head and Level from the current gc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Dir = CameraFollow.Directions;
using State = GameController.GameState;

/// <summary>
/// What the tests of playing a level share (PlayTests, LoseTests, PowerUpTests, ScoreTests): a level picked from the
/// main menu as the player does, the player's keys and taps, and the engine's part in play (the trigger messages of
/// the snake's head).
/// </summary>
public abstract class LevelTest : GameTest
{
	/// <summary>
	/// Looked up on every read, so the value is never a ScoreManager kept from before a reload.
	/// </summary>
	protected static ScoreManager Scores { get { return GameObject.FindWithTag("Persistant").GetComponent<ScoreManager>(); } }
	protected SnakeHead Head { get { return gc.snakeHead; } }
	protected LevelController Level { get { return gc.GetLevelController(); } }
	protected Transform LevelObject(string path) { return Level.transform.Find(path); }
	// The dots waiting to be eaten.
	protected List<PillGrow> Dots { get { return Level.pillAreas.SelectMany(a => a.activeGOs).Select(g => g.GetComponent<PillGrow>()).ToList(); } }
	// The tail, the part nearest the head first.
	protected List<SnakeBody> Tail
	{
		get
		{
			// Only active clones count, so the template part that is not a clone is left out.
			return UnityEngine.Object.FindObjectsOfType<SnakeBody>().Where(b => b.gameObject.activeInHierarchy && b.name.EndsWith("(Clone)"))
				.OrderBy(b => Vector3.Distance(b.transform.position, Head.transform.position)).ToList();
		}
	}

	// From the main menu: swipes the level list until the level is in front and taps it. The levels after the first
	// are played by a player who has the dots that unlock them.
	protected void PickLevel(string key)
	{
		ToMainMenu();
		if (key != "Square") Scores.totalDotsCollected = 500;
		// Uses whichever main menu matches the orientation gc reports.
		GameObject menu = gc.bPortrait ? gc.mainMenuGUIP : gc.mainMenuGUI;
		ScrollListView list = menu.GetComponent<ScrollListView>();
		// Index of the wanted level in the list; First throws if no item has that key.
		int wanted = Enumerable.Range(0, list.GetCount()).First(i => list.GetKeyName(i) == key);
		// Up to six swipes. Each round first waits up to five seconds for the list to settle, and
		// the loop stops once the wanted index is selected.
		for (int swipes = 0; swipes < 6 && !(RunUntil(list.Ready, 5f) && list.selectedItem == wanted); swipes++)
		{
			// A later item needs a drag to the left, hence the negative step. Each of the 8 moves
			// is width/16, so a swipe covers half the screen: on a 1600-wide screen, 100 a move
			// and 800 in all.
			float x = Screen.width / 2, y = Screen.height / 2, step = (wanted > list.selectedItem ? -1 : 1) * Screen.width / 16f;
			StandIn.SetMouse(new Vector3(x, y, 0f));
			StandIn.SetMouseButton(0, true);
			// One frame passes before each move, so the list sees the drag spread over eight
			// frames.
			for (int i = 1; i <= 8; i++) { StandIn.Step(); StandIn.SetMouse(new Vector3(x + i * step, y, 0f)); }
			StandIn.SetMouseButton(0, false);
		}
		// Pooled items that are inactive are skipped; only the shown item with the key is tapped.
		GameObject item = menu.transform.Find("ScrollViewItems").Cast<Transform>().Select(t => t.gameObject).First(g => g.activeSelf && list.GetKeyName(g) == key);
		StandIn.SetMouseButton(0, true); Frames(2); StandIn.SetMouseButton(0, false); Frames(1);
		Tap(item);
		Assert.Equal(State.inGame, gc.GetState());
	}

	// Picks the level and waits out the 3-2-1 countdown.
	protected void PlayLevel(string key = "Square")
	{
		PickLevel(key);
		// The head's Rigidbody turning useGravity on is what marks the countdown's end here.
		Assert.True(RunUntil(() => Head.GetComponent<Rigidbody>().useGravity, 5f));
	}

	// A tap at once, with no wait for the click delay (the callers wait their own).
	protected new void Tap(GameObject button) { gc.ActOnTouchMouseButtonClick(button, new Vector2(Screen.width / 2, Screen.height / 2)); }
	protected GameObject Button(string name) { return gc.inGameGUI.transform.Find(name).gameObject; }
	// The count that a power button shows (its image is named after it).
	protected int Shown(string button) { return int.Parse(new string(Button(button).GetComponent<UnityEngine.UI.Image>().sprite.name.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray())); }

	// One press of an arrow key; waits until the snake turns (on the next grid line).
	protected new void Press(KeyCode key)
	{
		Dir was = Head.getDirection();
		StandIn.PressKey(key); StandIn.Step(); StandIn.ReleaseKey(key);
		// The RunUntil result is ignored, so a key that does not turn the snake (such as a
		// reverse) costs two seconds and no failure.
		RunUntil(() => Head.getDirection() != was, 2f);
	}

	// The player steers toward the target with the arrow keys: a key is pressed when the head is about to cross the
	// target's row or column (the snake turns on the next grid line) or has passed it.
	protected void SteerTo(Component target)
	{
		Assert.True(RunUntil(() =>
		{
			// Offset to the target on the ground plane; within 0.5 of it counts as arrived.
			Vector3 d = target.transform.position - Head.transform.position;
			if (new Vector2(d.x, d.z).magnitude < 0.5f) return true;
			Dir dir = Head.getDirection();
			bool alongZ = dir == Dir.Z_INC || dir == Dir.Z_DEC;
			// ahead is how far the target lies along the current heading, side how far across it.
			// Example: heading Z_INC with an offset of (3, 0, 0.6) gives ahead 0.6 and side 3.
			float ahead = alongZ ? (dir == Dir.Z_INC ? d.z : -d.z) : (dir == Dir.X_INC ? d.x : -d.x), side = alongZ ? d.x : d.z;
			// A turn is pressed once the target's line is under one unit ahead and the target is
			// either over 0.5 off to the side or already half a unit behind. The arrows name world
			// directions: moving along z, a positive x offset gives RightArrow; moving along x, a
			// positive z offset gives UpArrow.
			if (ahead < 1f && (Mathf.Abs(side) > 0.5f || ahead <= -0.5f))
				Press(alongZ ? (side >= 0 ? KeyCode.RightArrow : KeyCode.LeftArrow) : (side >= 0 ? KeyCode.UpArrow : KeyCode.DownArrow));
			return false;
		}, 20f));
	}

	// One physics step of the engine, and the head's move in it.
	protected static void Fixed(int n) { for (int i = 0; i < n; i++) StandIn.Step(Time.fixedDeltaTime); }
	/// <summary>
	/// The result is distance per fixed step, not per second, which is why tests compare it
	/// directly with Level.slowDownSpeed and Level.speedUpAmount.
	/// </summary>
	protected float Speed()
	{
		Vector3 was = Head.transform.position;
		Fixed(1);
		return Vector3.Distance(was, Head.transform.position);
	}

	// The engine's trigger messages when the head's collider meets another and leaves it.
	protected void Meet(Component other) { other.SendMessage("OnTriggerEnter", Head.GetComponent<Collider>()); }
	protected void Leave(Component other) { other.SendMessage("OnTriggerExit", Head.GetComponent<Collider>()); }
	/// <summary>
	/// Dots is read again for each dot because an eaten dot leaves activeGOs; with none left, First
	/// throws.
	/// </summary>
	protected void EatDots(int n) { for (int i = 0; i < n; i++) { Meet(Dots.First()); Frames(1); } }

	// The wall that the head's collider touches, if any.
	protected Wall WallAtHead()
	{
		// Checks only x and z, with a 0.4 margin on each side of the collider's bounds; height is
		// ignored. Example: a wall centred at x 5 with extent 0.5 matches a head x between 4.1 and
		// 5.9.
		return Level.GetComponentsInChildren<Wall>().FirstOrDefault(w =>
		{
			Bounds b = w.GetComponent<Collider>().bounds;
			Vector3 h = Head.transform.position;
			return Mathf.Abs(h.x - b.center.x) < b.extents.x + 0.4f && Mathf.Abs(h.z - b.center.z) < b.extents.z + 0.4f;
		});
	}

	// Goes straight on until the head reaches a wall, and meets it.
	protected void RunIntoWall()
	{
		Assert.True(RunUntil(() => WallAtHead() != null, 10f));
		Meet(WallAtHead());
	}

	// From the finished-level screen: Continue (and past the special offer if it shows) to a new game.
	protected void Continue()
	{
		Assert.True(RunUntil(() => gc.GetState() == State.finishedLevel, 10f));
		// Continue is tapped sixty frames after the finished screen appears, and the special
		// offer's own Continue sixty frames after that.
		Frames(60);
		Tap(gc.finishedLevelGUI.transform.Find("Continue").gameObject);
		if (gc.GetState() == State.specialOffer) { Frames(60); Tap(gc.specialOfferGUI.transform.Find("Continue").gameObject); }
		Frames(2);
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}

	// The app run again: every object goes, the prefs are read again from the same file and the scene is loaded. A new
	// run of the app also starts its static fields afresh; the one that the scores rest on is set back as it starts.
	protected void Restart()
	{
		StandIn.Reset();
		StandIn.Quiet = true;
		StandIn.PrefsPath = prefsFile;
		// Sets the private static firstRun through reflection; if the field is renamed, GetField
		// returns null and SetValue throws.
		typeof(ScoreManager).GetField("firstRun", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
		Start();
	}

	// The messages that an in-game message line (InfoMessageHighScore, InfoNewPlatformMessage, InfoMessageSpeedUp) shows from now on.
	protected List<string> Messages(string line)
	{
		List<string> shown = new List<string>();
		TextAnimator animator = gc.inGameGUIRoot.transform.Find(line).GetComponent<TextAnimator>();
		// Adds the line's name once for each tick above zero, so callers only count the entries.
		// The handler stays subscribed for the rest of the test.
		animator.OnTextAnimatorTick += n => { if (n > 0) shown.Add(line); };
		return shown;
	}
}

public class PlayTests : LevelTest
{
	[Fact]
	public void TheFinishPadLightsItsSpotlightForGoodAndTheHeadReachingTheGateEndsTheLevelAtOnce()
	{
		PlayLevel("Stepping Stones");
		EatDots(2);
		Transform finish = LevelObject("PlayArea2/Finish");
		GameObject spotlight = finish.Find("Spotlight").gameObject;
		// Pad, gate and spotlight all sit under PlayArea2/Finish.
		Component pad = finish.Find("Pad").GetComponent<ActivationArea>(), gate = finish.Find("Gate").GetComponent<FinshBoard>();
		Assert.False(spotlight.activeSelf);
		Meet(pad);
		Frames(1);
		Leave(pad);
		Frames(1);
		// Entering and leaving the pad lights the spotlight, and it stays on afterward.
		Assert.True(spotlight.activeSelf);

		// Eighty fixed steps let the tail parts reach their places behind the head.
		Fixed(80);
		gate.SendMessage("OnTriggerEnter", Tail[0].GetComponent<Collider>());	// a tail part knocks the gate
		AudioSource knock = gate.GetComponent<AudioSource>();
		Assert.True(knock.isPlaying);
		Assert.Equal(gate.GetComponent<FinshBoard>().hitObjectsSound, knock.clip);
		Frames(30);
		// A tail part on the gate only plays the hit sound; thirty frames later the level is still
		// running.
		Assert.Equal(State.inGame, gc.GetState());

		Meet(gate);
		Frames(2);
		Assert.Equal(State.finishedLevel, gc.GetState());
		Assert.False(Head.isDead());
		// The gate ends the level at once, with the head alive and the 2 eaten dots as the score
		// in lastScoreValues[1].
		Assert.Equal(2, (int)Scores.lastScoreValues[1]);
		Assert.Empty(Errors());
	}

	[Fact]
	public void ADoorPadHoldsTheDoorOpenOnlyWhileTheHeadIsOnIt()
	{
		PlayLevel("Stepping Stones");
		Transform leaf = LevelObject("Door/Door-Left-TOP");
		Component pad = LevelObject("Door/OpenPad").GetComponent<DoorPadControl>();
		// A dot's collider on the pad must not open the door; only the head's does.
		pad.SendMessage("OnTriggerEnter", Dots.First().GetComponent<Collider>());
		Frames(90);
		Assert.Equal(Vector3.zero, leaf.localPosition);

		Meet(pad);
		Frames(90);
		// Open, the leaf stands at (0, 1, 1.5); it returns to zero once the head leaves the pad.
		Assert.Equal(new Vector3(0f, 1f, 1.5f), leaf.localPosition);
		Leave(pad);
		Frames(90);
		Assert.Equal(Vector3.zero, leaf.localPosition);
	}

	[Fact]
	public void AMovingWallTurnsBackOffAnotherWallOrTheTailStopsBetweenTwoPartsAndGoesOnHalfASecondAfterBothLeave()
	{
		PlayLevel("Stepping Stones");
		EatDots(2);
		Fixed(80);
		Transform wall = LevelObject("PlayArea/MovingWall");
		Component front = wall.Find("Bumper1").GetComponent<MovingPathWallBumper>(), back = wall.Find("Bumper2").GetComponent<MovingPathWallBumper>();
		Collider own = wall.GetComponent<Collider>(), other = LevelObject("PlayArea/SlidingWall").GetComponent<Collider>();
		Collider part1 = Tail[0].GetComponent<Collider>(), part2 = Tail[1].GetComponent<Collider>();
		// The sign of the z change over three frames gives the direction: negative is sliding out.
		Func<float> moves = () => { float z = wall.localPosition.z; Frames(3); return wall.localPosition.z - z; };
		Assert.True(RunUntil(() => moves() < 0 && wall.localPosition.z < 3.8f && wall.localPosition.z > 3.2f, 10f));	// sliding out, half way

		// The wall's own collider on its bumper is ignored; another wall on a bumper reverses it.
		back.SendMessage("OnTriggerEnter", own);
		Assert.True(moves() < 0);
		back.SendMessage("OnTriggerEnter", other);
		Assert.True(moves() > 0);
		front.SendMessage("OnTriggerEnter", other);
		Assert.True(moves() < 0);
		// A tail part on the back bumper also reverses it and plays clipHitSnakeBody.
		back.SendMessage("OnTriggerEnter", part1);
		Assert.True(moves() > 0);
		Assert.True(StandIn.OneShots.Any(s => s.Value == ((MovingPathWallBumper)back).clipHitSnakeBody));

		// Parts on both bumpers stop the wall, and one of them leaving is not enough to start it.
		front.SendMessage("OnTriggerEnter", part2);
		Assert.Equal(0f, moves());
		back.SendMessage("OnTriggerExit", part1);
		Frames(40);
		Assert.Equal(0f, moves());
		front.SendMessage("OnTriggerExit", part2);
		Frames(20);
		Assert.Equal(0f, moves());
		Frames(20);
		// Twenty frames after the second part leaves, the wall is still stopped; by forty it moves
		// again.
		Assert.NotEqual(0f, moves());
	}

	[Fact]
	public void ASlidingWallMovesAUnitASecondOnlyWhileTheGameRunsAndOnlyTheHeadDiesOnIt()
	{
		PlayLevel("Stepping Stones");
		Transform wall = LevelObject("PlayArea/SlidingWall");
		float z = wall.position.z;
		Frames(60);
		// Sixty frames move the wall one unit, to three decimals.
		Assert.Equal(z + 1f, wall.position.z, 3);
		Tap(Button("PauseButton"));
		z = wall.position.z;
		Frames(60);
		// While paused the wall does not move at all.
		Assert.Equal(z, wall.position.z);

		Tap((gc.bPortrait ? gc.pausedGUIP : gc.pausedGUI).transform.Find("ResumeButton").gameObject);
		Assert.True(RunUntil(() => wall.position.z != z, 5f));
		EatDots(1);
		Fixed(80);
		// A tail part on the sliding wall is harmless; only the head's contact kills.
		wall.SendMessage("OnTriggerEnter", Tail[0].GetComponent<Collider>());
		Assert.False(Head.isDead());
		Meet(wall);
		Assert.True(Head.isDead());
	}

	[Fact]
	public void AStoneThudsUnderTheHeadOnlyAfterAJumpAndOnceUnderEachTailPartAndItsTopHittingAStoneKills()
	{
		PlayLevel("Stepping Stones");
		EatDots(3);
		Frames(150);
		Component stone = LevelObject("PlayArea2/Stone1").GetComponent<Floor>();
		// Volumes of each land-clip one-shot in order, found by index because OneShots and
		// OneShotVolumes are kept in parallel.
		Func<float[]> thuds = () => Enumerable.Range(0, StandIn.OneShots.Count).Where(i => StandIn.OneShots[i].Value == Head.landClip).Select(i => StandIn.OneShotVolumes[i]).ToArray();
		Meet(stone);
		// With no jump before it, meeting the stone makes no thud.
		Assert.Empty(thuds());

		Meet(LevelObject("PlayArea/JumpArrows").GetComponentInChildren<JumpUpArrow>());
		Meet(stone);
		Meet(stone);
		List<SnakeBody> tail = Tail;
		foreach (SnakeBody part in tail.Concat(tail)) stone.SendMessage("OnTriggerEnter", part.GetComponent<Collider>());
		// After the jump the head thuds once at 0.7 of the sound volume, however often it meets
		// the stone, and each tail part thuds once at 0.4, even though every part meets the stone
		// twice.
		Assert.Equal(new[] { 0.7f * gc.soundVol }.Concat(tail.Select(p => 0.4f * gc.soundVol)), thuds());
		Assert.False(Head.isDead());

		// The top collider of the head hitting a stone kills.
		stone.SendMessage("OnTriggerEnter", Head.transform.Find("Heads/SnakeHeadTop").GetComponent<Collider>());
		Assert.True(Head.isDead());
		Assert.Empty(Errors());
	}

	[Fact]
	public void AfterTheCountdownArrowKeysSteerTheSnakeToADotThatItEatsToGrowAndScore()
	{
		PickLevel("Square");
		List<float> countdown = new List<float>();
		// Subscribes before the countdown ends, so every tick from 3 down to 0 is seen.
		gc.inGameGUIRoot.transform.Find("StartTimer").GetComponent<TextAnimator>().OnTextAnimatorTick += n => countdown.Add(n);
		Vector3 start = Head.transform.position;
		Assert.True(RunUntil(() => countdown.Contains(0f), 5f));
		Assert.Equal(new float[] { 3, 2, 1, 0 }, countdown);
		// The head does not move during the countdown.
		Assert.Equal(start, Head.transform.position);
		int parts = Tail.Count;

		PillGrow dot = Dots.First();
		SteerTo(dot);
		Meet(dot);
		Frames(30);

		Assert.Equal(1, (int)Scores.score);
		// The score digit shows by its material's name.
		Assert.Equal("1", Button("ScoreNumber/pb-Digit1").GetComponent<MeshRenderer>().material.name);
		Assert.Equal(1L, (long)Scores.totalDotsCollected);
		Assert.Equal(parts + 1, Tail.Count);
		Assert.Empty(Errors());
	}

	[Fact]
	public void EachCountdownNumberFadesOnAChildOfItsOwnAndGrowsFromTheTemplatesSizeEachTime_ACountdownSetAgainEndsAgain()
	{
		PlayLevel();
		TextAnimator timer = gc.inGameGUIRoot.transform.Find("StartTimer").GetComponent<TextAnimator>();
		// The fades live on children of the timer, one per number, and none on the timer itself.
		Assert.Null(timer.GetComponent<FadeZoomTextAnim>());
		FadeZoomTextAnim[] fades = timer.GetComponentsInChildren<FadeZoomTextAnim>();
		Assert.Equal(new[] { "3", "2", "1" }, fades.Select(f => f.GetComponent<UnityEngine.UI.Text>().text));
		Transform three = fades[0].transform, template = timer.transform.Find("TimerText");
		StandIn.Run(2f);
		Assert.NotEqual(template.localScale, three.localScale);
		fades[0].Init("3", three.GetComponent<UnityEngine.UI.Text>());
		// After two seconds the "3" has grown; Init sets its scale back to the TimerText
		// template's.
		Assert.Equal(template.localScale, three.localScale);

		List<float> ticks = new List<float>();
		timer.OnTextAnimatorTick += n => ticks.Add(n);
		timer.SetCounterTime(3f);
		Assert.True(RunUntil(() => ticks.Contains(0f), 5f));
		// Setting the time again repeats the full count down to zero.
		Assert.Equal(new float[] { 3, 2, 1, 0 }, ticks);
		Assert.Empty(Errors());
	}

	[Fact]
	public void TheSnakeTurnsOnlyOnAGridLineAndNeverBackOnItself()
	{
		PlayLevel();
		Fixed(8);
		// Eight fixed steps leave the head between grid lines, so the turn must wait for the next
		// one.
		Assert.NotEqual(0f, Head.transform.position.z % 1f);
		Press(KeyCode.RightArrow);
		Assert.Equal(Dir.X_INC, Head.getDirection());
		// The turn lands exactly on a whole z.
		Assert.Equal(Mathf.Round(Head.transform.position.z), Head.transform.position.z);

		Press(KeyCode.LeftArrow);
		// LeftArrow while heading X_INC would reverse, so it is ignored and Press spends its two
		// seconds.
		Assert.Equal(Dir.X_INC, Head.getDirection());
		Press(KeyCode.DownArrow);
		Assert.Equal(Dir.Z_DEC, Head.getDirection());
		Assert.Equal(Mathf.Round(Head.transform.position.x), Head.transform.position.x);
	}

	[Fact]
	public void AGamepadsDPadAndLeftStickSteerTheSnake()
	{
		StandIn.SetJoystickNames("Gamepad");
		PlayLevel();
		StandIn.SetAxis("Joystick 1 DPad Right", 1f);
		Assert.True(RunUntil(() => Head.getDirection() == Dir.X_INC, 2f));
		StandIn.SetAxis("Joystick 1 DPad Right", 0f);
		// A left-stick value of -0.8 on the vertical axis heads the snake Z_DEC.
		StandIn.SetAxis("Joystick 1 Vertical Left Stick", -0.8f);
		Assert.True(RunUntil(() => Head.getDirection() == Dir.Z_DEC, 2f));
	}

	[Fact]
	public void AFirmPressOnAPressureScreenIsReadOnceAsAForceTouch()
	{
		DORBENOInput input = GameObject.FindWithTag("Persistant").GetComponent<DORBENOInput>();
		input.touchDevicePressure3D = true;
		StandIn.SetTouchPressureSupported(true);
		StandIn.SetTouches(new Touch { pressure = 4f, maximumPossiblePressure = 6f });
		Frames(1);
		// A pressure of 4 out of a possible 6 counts as a force touch, and the second read returns
		// false, so one press is read once.
		Assert.True(input.GetForceTouched());
		Assert.False(input.GetForceTouched());
	}

	[Fact]
	public void EachDotAddsATailPartAndThePartsFollowTheHeadsPathEightStepsApart()
	{
		PlayLevel();
		int parts = Tail.Count;
		EatDots(3);
		Fixed(80);
		List<SnakeBody> tail = Tail;
		Assert.Equal(parts + 3, tail.Count);
		float step = Speed();
		Vector3 head = Head.transform.position;
		for (int i = 0; i < tail.Count; i++)
			Assert.True(Vector3.Distance(head - new Vector3(0f, 0f, 8 * step * (i + 1)), tail[i].transform.position) < 0.001f, "part " + i + " at " + tail[i].transform.position + ", head at " + head);
	}

	[Fact]
	public void EveryTenthDotSpeedsTheSnakeUp()
	{
		PlayLevel();
		List<string> speedUps = Messages("InfoMessageSpeedUp");
		float speed = Speed();
		// One dot short of speedUpOnCount the speed is unchanged and no message shows; the next
		// dot adds speedUpAmount and one message.
		EatDots(Level.speedUpOnCount - 1);
		Assert.Equal(speed, Speed(), 4);
		Assert.Empty(speedUps);
		EatDots(1);
		Assert.Equal(speed + Level.speedUpAmount, Speed(), 4);
		Frames(2);
		Assert.Single(speedUps);
	}

	[Fact]
	public void TheThirdDotOpensTheDoorAndRaisesEachStoneBehindItToItsPlace()
	{
		PlayLevel("Stepping Stones");
		List<string> newPlatform = Messages("InfoNewPlatformMessage");
		Transform door = LevelObject("Door"), leaf = door.Find("Door-Left-TOP");
		Func<string> lockShows = () => door.Find("DoorLock/pb-Digit1").GetComponent<MeshRenderer>().material.name;
		// The door lock shows the dots still needed: 3 at first, 1 after two.
		Assert.Equal("3", lockShows());
		EatDots(2);
		Frames(60);
		Assert.Equal("1", lockShows());
		Assert.Equal(Vector3.zero, leaf.localPosition);
		Assert.Empty(newPlatform);

		EatDots(1);
		Frames(150);
		// The third dot opens the leaf, hides the lock, shows one new-platform message and raises
		// both stones to their places.
		Assert.Equal(new Vector3(0f, 1f, 1.5f), leaf.localPosition);
		Assert.False(door.Find("DoorLock").gameObject.activeSelf);
		Assert.Single(newPlatform);
		Assert.Equal(new Vector3(10f, 0f, -2f), LevelObject("PlayArea2/Stone1").localPosition);
		Assert.Equal(new Vector3(10f, 0f, 2f), LevelObject("PlayArea2/Stone2").localPosition);
		// New dots appear in PlayArea2 once it is raised.
		Assert.True(Dots.Any(d => d.transform.parent == LevelObject("PlayArea2")));
		Assert.Empty(Errors());
	}

	[Fact]
	public void TheSnakeLeavesTheFirstAreaThroughTheOpenDoorWithoutMeetingAWall()
	{
		PlayLevel("Stepping Stones");
		EatDots(3);
		Press(KeyCode.RightArrow);	// turns east at z 1
		Assert.True(RunUntil(() => Head.transform.position.x > 2f, 2f));
		Press(KeyCode.DownArrow);	// south at x 3
		Press(KeyCode.RightArrow);	// east again at z 0, toward the door
		// Stops at the first wall or past x 9; the test passes only if no wall was met and z
		// stayed at 0.
		Assert.True(RunUntil(() => WallAtHead() != null || Head.transform.position.x > 9f, 5f));
		Assert.Null(WallAtHead());
		Assert.Equal(0f, Head.transform.position.z, 3);
	}

	[Fact]
	public void ClosingTheDoorBehindTheSnakeGrowsItsLockBackAndDropsTheAreaItLeft()
	{
		PlayLevel("Stepping Stones");
		EatDots(3);
		Frames(150);
		Transform door = LevelObject("Door"), doorLock = door.Find("DoorLock"), left = LevelObject("PlayArea");
		ActivationArea pad = door.Find("ClosePad").GetComponent<ActivationArea>();
		Meet(pad);
		Frames(10);
		Leave(pad);
		Assert.True(RunUntil(() => doorLock.gameObject.activeSelf, 2f));
		Frames(20);
		// The lock grows back from small: part way after twenty frames and full size sixty frames
		// later.
		Assert.InRange(doorLock.localScale.x, 0.1f, 0.9f);
		Frames(60);
		Assert.Equal(Vector3.one, doorLock.localScale);

		// The area left behind drops to y -30 and is turned off, and its dots are gone from Dots.
		Assert.True(RunUntil(() => !left.gameObject.activeSelf, 6f));
		Assert.Equal(-30f, left.position.y, 3);
		Assert.False(Dots.Any(d => d.transform.parent == left));
	}

	[Fact]
	public void ADoorWithNoAreaToDropClosesBehindTheSnakeThenOpensFromItsOpenPadWithOneSoundEach()
	{
		PlayLevel();
		ActivationArea closePad = Woken<ActivationArea>("ClosePad", a => { }, typeof(MeshRenderer)), openPad = Woken<ActivationArea>("OpenPad", a => { }, typeof(MeshRenderer));
		// A door that starts open with speeds of 1, two leaves made in code, and one close pad and
		// one open pad.
		DoorsControl door = Woken<DoorsControl>("Door", d => {
			foreach (string leaf in new[] { "Door-Left-TOP", "Door-Right-TOP" }) new GameObject(leaf).transform.SetParent(d.transform, false);
			d.StartOpen = true; d.SlidingSpeed = d.RotatingSpeed = 1f; d.doorClosePadGO = new[] { closePad.gameObject }; d.doorOpenPadGO = new[] { openPad.gameObject }; });
		// Counts one-shots of the door's open-and-close clip.
		Func<int> sounds = () => StandIn.OneShots.Count(s => s.Value == door.doorOpenAndCloseClip);
		Frames(90);
		Meet(closePad);
		Frames(10);
		Leave(closePad);
		Frames(150);
		Assert.Equal(Vector3.zero, door.transform.Find("Door-Left-TOP").localPosition);
		// Leaving the close pad shuts the door, with exactly one sound.
		Assert.Equal(1, sounds());

		Meet(openPad);
		Frames(90);
		Assert.Equal(new Vector3(0f, 1f, 1.5f), door.transform.Find("Door-Left-TOP").localPosition);
		// The open pad reopens it with a second sound.
		Assert.Equal(2, sounds());
	}

	[Fact]
	public void AnAreaSetToStartFullyRisenIsAwakeAtOnce()
	{
		PlayLevel();
		// startAwake with awakeFromPosition 1 makes the area awake with no rising time.
		ShowAndHidePlayArea area = Woken<ShowAndHidePlayArea>("RisenArea", a => { a.startAwake = true; a.awakeFromPosition = 1f; });
		Assert.True(area.isAwake());
		Assert.Empty(Errors());
	}

	[Fact]
	public void WhenAllTheDotsAreRemovedTheAreaIsFilledWithNewOnes()
	{
		PlayLevel();
		PillArea dots = Level.pillAreas[0];
		Level.RemoveAllPills();
		Frames(1);
		Level.GenerateItems();
		Assert.Equal((int)dots.activeAtOnce, dots.activeGOs.Count);
		// Each refilled dot must be live: Unity's bool conversion is false for a destroyed object.
		Assert.All(dots.activeGOs, g => Assert.True(g));
		Assert.Empty(Errors());
	}

	[Fact]
	public void ATeleportMovesTheHeadOntoTheStonesAndAJumpArrowLiftsIt()
	{
		PlayLevel("Stepping Stones");
		Meet(LevelObject("PlayArea/Teleport").GetComponent<TeleportFinish>());
		// The teleport puts the head exactly on TeleportEnd.
		Assert.Equal(LevelObject("PlayArea2/TeleportEnd").position, Head.transform.position);

		JumpUpArrow arrow = LevelObject("PlayArea/JumpArrows").GetComponentInChildren<JumpUpArrow>();
		Assert.Equal(LevelObject("PlayArea/JumpArrows/JumpArrowMarker").position, arrow.transform.position);
		float y = Head.transform.position.y;
		Meet(arrow);
		Fixed(1);
		// One fixed step after the arrow, the head is 0.45 higher.
		Assert.Equal(y + 0.45f, Head.transform.position.y, 3);
	}

	[Fact]
	public void MovingWallSoundsPlayAtTheSoundVolume()
	{
		PlayLevel("Stepping Stones");
		gc.SetSoundVol(0.5f);
		Mover wall = LevelObject("PlayArea/MovingWall").GetComponent<Mover>();
		Assert.True(RunUntil(() => StandIn.OneShots.Any(s => s.Value == wall.doorCloseClip), 5f));
		// The wall's close clip plays at the 0.5 sound volume set above.
		Assert.Equal(0.5, StandIn.OneShotVolumes[StandIn.OneShots.FindIndex(s => s.Value == wall.doorCloseClip)], 3);
	}
}
