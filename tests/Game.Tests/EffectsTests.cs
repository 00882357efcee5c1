/*
 * Drives visual effect components frame by frame through StandIn and checks positions, scales and
 * velocities against the timings each effect is expected to keep. Effects that are not already in
 * the scene are built with Effect, which adds the component to an inactive object after its
 * children or physics body exist and only then activates it. Other tests reach the running game
 * through gc, PlaySquare and ToMainMenu. The loops treat each Step as one 1/60 s frame, and many
 * checks accept ranges where timing can drift by a frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests : GameTest
{
	// A scene object with the effect on it, woken once its inspector fields and children are in place.
	static T Effect<T>(string name, System.Action<GameObject> build) where T : MonoBehaviour
	{
		GameObject go = new GameObject(name);
		// The object stays inactive until build has run, so the component's wake-up code runs only
		// after the children or Rigidbody2D are in place.
		go.SetActive(false);
		build(go);
		T effect = go.AddComponent<T>();
		go.SetActive(true);
		return effect;
	}
	static GameObject Child(GameObject parent, string name) { GameObject c = new GameObject(name); c.transform.SetParent(parent.transform, false); return c; }

	[Fact]
	public void TransitionSquaresAllSetOffAtOnceAndGlideToTheirPlacesUntilTheScreenIsCovered()
	{
		Transform transition = gc.transform.Find("Canvas-Transition");
		// Two frames let the transition create its squares, and only active squares are counted.
		Frames(2);
		TileCover[] tiles = transition.GetComponentsInChildren<TileCover>().Where(t => t.gameObject.activeSelf).ToArray();
		// 1280 x 720: squares 90 high, 20 across and 12 high with the margins.
		Assert.Equal(20 * 12, tiles.Length);
		float jump = 0f;
		// Runs about four seconds of steps and keeps the largest distance any square moved in one
		// step, so a square that jumps instead of gliding pushes jump past 50 px.
		for (float t = 0f; t < 4f; t += 1f / 60f)
		{
			Vector3[] was = tiles.Select(c => c.transform.localPosition).ToArray();
			StandIn.Step();
			jump = Mathf.Max(jump, tiles.Select((c, n) => Vector3.Distance(was[n], c.transform.localPosition)).Max());
		}
		Assert.True(jump < 50f, jump + " px in one frame");
		// By the end every square must be within 0.01 of its tileEndPosition.
		Assert.All(tiles, c => Assert.True(Vector3.Distance(c.transform.localPosition, c.tileEndPosition) < 0.01f));
		Assert.Empty(Errors());
	}

	[Fact]
	public void ADotAddedToThePlayerInfoFliesToTheTopLeftCornerInHalfASecond()
	{
		Assert.True(RunUntil(() => gc.GetState() == GameController.GameState.mainMenu));
		GameObject info = gc.playerInfoMenuGUI;
		DotsAddAnimation dot = info.AddComponent<DotsAddAnimation>();
		dot.Init(Vector3.zero, Vector3.zero, info.transform.Find("DotImage").gameObject, info);
		Assert.True(dot.dotGO.activeSelf);
		StandIn.Run(0.6f);
		// Screen.width / 2 is integer division, so at 1280 x 720 the expected position is (-640,
		// 360, 0).
		Assert.Equal(new Vector3(-Screen.width / 2, Screen.height / 2, 0f), dot.dotGO.transform.position);
	}

	[Fact]
	public void PlusOneAndTouchMarkShrinkAwayAndStayGone()
	{
		PlaySquare();
		PillGrow dot = Object.FindObjectsOfType<PillGrow>().First(d => gc.GetLevelController().pillAreas.Any(a => a.activeGOs.Contains(d.gameObject)));
		// SendMessage calls the trigger handler directly with the head's collider, so no physics
		// contact is needed to eat the dot and spawn the PlusOne.
		dot.SendMessage("OnTriggerEnter", gc.snakeHead.GetComponent<Collider>());
		gc.snakeHead.TouchMarkSymbol(gc.snakeHead.transform.position, CameraFollow.Directions.X_INC);
		Transform plusOne = Object.FindObjectOfType<PlusOne>().transform, touchMark = Object.FindObjectOfType<TouchMark>().transform;
		// These are exact float comparisons: each mark must pass through a scale of exactly 0.6
		// within 1 s, then reach exactly zero within 2 s more.
		Assert.True(RunUntil(() => plusOne.localScale.x == 0.6f && touchMark.localScale.x == 0.6f, 1f));
		Assert.True(RunUntil(() => plusOne.localScale == Vector3.zero && touchMark.localScale == Vector3.zero, 2f));
		Frames(4);
		Assert.Equal(Vector3.zero, plusOne.localScale);
		Assert.Equal(Vector3.zero, touchMark.localScale);
		// After a few further frames both objects must be destroyed, not just left at zero scale.
		Frames(4);
		Assert.Empty(Object.FindObjectsOfType<PlusOne>());
		Assert.Empty(Object.FindObjectsOfType<TouchMark>());
	}

	[Fact]
	public void PathWavesPassOverEveryPieceInTurnAndComeRound()
	{
		GameObject[] pieces = null;
		PathAnimate path = Effect<PathAnimate>("Path", go => pieces = Enumerable.Range(0, 4).Select(i => Child(go, "Piece" + i)).ToArray());
		int[] bumps = new int[pieces.Length];
		// 120 steps make two seconds at 60 per second, and a piece counts a bump on every frame
		// its x scale is above 1.
		for (int frame = 0; frame < 60 * 2; frame++)
		{
			StandIn.Step();
			for (int i = 0; i < pieces.Length; i++) if (pieces[i].transform.localScale.x > 1f) bumps[i]++;
		}
		// With four pieces each must be bumped on more than 15 frames, so every piece, not just
		// the first, is reached by a wave.
		Assert.All(bumps, n => Assert.True(n > 60 / pieces.Length));
	}

	[Fact]
	public void StarsFallAndBounceUpOffTheFloor()
	{
		StarShower star = Effect<StarShower>("Star", go => go.AddComponent<Rigidbody2D>());
		star.fallSpeed = 400f;
		star.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -10f);	// the physics engine's gravity (not simulated)
		Vector3 start = star.transform.localPosition;
		StandIn.Run(0.5f);
		Assert.True(star.transform.localPosition.y < start.y - 100f);
		// Once the star falls below -300, one more step must turn its velocity to at least 65
		// upward, which is the bounce.
		Assert.True(RunUntil(() => star.transform.localPosition.y < -300f, 2f));
		StandIn.Step();
		Assert.True(star.GetComponent<Rigidbody2D>().velocity.y >= 65f);
	}

	[Fact]
	public void TabsStartOffToTheLeftAndSlideIntoTheirPlacesEachInItsOwnTime()
	{
		GameObject bar = new GameObject("Tabs");
		Vector3[] places = { new Vector3(100f, 300f, 0f), new Vector3(100f, 200f, 0f) };
		// Tab i gets a moveTime of i + 1, so Tab0 slides for 1 s and Tab1 for 2 s toward the
		// positions in places.
		TabButtonData[] tabs = places.Select((p, i) => { GameObject t = Child(bar, "Tab" + i); t.AddComponent<RectTransform>().position = p; return new TabButtonData { tbGameObject = t, moveTime = i + 1 }; }).ToArray();
		bar.AddComponent<TabButton>().buttons = tabs;
		StandIn.Step();
		// After one step both tabs sit up to 34 units left of their place, and the 0.01 covers
		// float error.
		Assert.All(tabs, t => Assert.InRange(t.tbGameObject.transform.position.x, 100f - 34f - 0.01f, 99.9f));
		StandIn.Run(1f);
		Assert.Equal(places[0], tabs[0].tbGameObject.transform.position);
		Assert.Equal(AnimState.OPEN, tabs[0].state);
		Assert.True(tabs[1].tbGameObject.transform.position.x < 100f);
		StandIn.Run(1f);
		Assert.Equal(places[1], tabs[1].tbGameObject.transform.position);
		tabs[0].StartClosing();
		StandIn.Run(1.05f);
		// Closing sends the tab back to the same 34-unit offset and sets its state to CLOSED.
		Assert.Equal(places[0] - new Vector3(34f, 0f, 0f), tabs[0].tbGameObject.transform.position);
		Assert.Equal(AnimState.CLOSED, tabs[0].state);
	}

	[Fact]
	public void AMoverGrowsThenGoesRoundItsWaypointsPausingAtEachUntilAPauseOfMinusOne_OneWithTooFewOnlyGrows()
	{
		Vector3 a = Vector3.zero, b = new Vector3(2f, 0f, 0f), c = new Vector3(2f, 0f, 2f);
		// Grows for 1 s, then legs of 1, 0.5 and 1 s with pauses of 0.5 s at b, 0.2 s at c, and for good back at a.
		MoverAnimator mover = Woken<MoverAnimator>("Mover", m => { m.moveFromPlaceToPlace = m.moveAfterScale = true;
			m.movementList = new[] { a, b, c }; m.SpeedAndPause = new[] { new Vector2(1f, -1f), new Vector2(0.5f, 0.5f), new Vector2(1f, 0.2f) }; });
		// With one waypoint and no speeds this mover only grows, so it keeps scale one at the
		// origin.
		MoverAnimator single = Woken<MoverAnimator>("Single", m => { m.moveFromPlaceToPlace = m.moveAfterScale = true; m.movementList = new[] { c }; m.SpeedAndPause = new Vector2[0]; });
		Transform t = mover.transform;
		StandIn.Run(0.5f);
		Assert.InRange(t.localScale.x, 0.4f, 0.6f);
		Assert.True(t.localPosition == a);
		StandIn.Run(1f);		// 1.5 s
		// The mover grows over 0 to 1 s, so at 1.5 s it is halfway along the 2-unit leg from a to
		// b, at an x of about 1.
		Assert.InRange(t.localPosition.x, 0.8f, 1.2f);
		StandIn.Run(0.75f);		// 2.25 s
		// At 2.25 s the 1-second leg ended at 2.0 s, and the 0.5 s wait at b lasts until 2.5 s.
		Assert.True(t.localPosition == b);
		StandIn.Run(0.85f);		// 3.1 s
		// The 0.5 s leg from b reaches c at 3.0 s, and the wait there runs to 3.2 s, which covers
		// 3.1 s.
		Assert.True(t.localPosition == c);
		StandIn.Run(1.4f);		// 4.5 s
		// The last leg ends at 4.2 s, and the -1 pause keeps the mover at a, which is checked
		// again at 6 s.
		Assert.True(t.localPosition == a);
		StandIn.Run(1.5f);
		Assert.True(t.localPosition == a);
		Assert.Equal(Vector3.one, single.transform.localScale);
		Assert.Equal(Vector3.zero, single.transform.localPosition);
		Assert.Empty(Errors());
	}

	[Fact]
	public void AMoverLinkedToAnAreaStaysHiddenUntilTheSnakeIsInItGrowsThenShrinksAwayWhenItLeaves()
	{
		ToMainMenu();		// level 0 behind the menu, with the snake
		ActivationArea area = Woken<ActivationArea>("Area", a => a.gameObject.AddComponent<MeshRenderer>());
		GameObject decoration = null;
		MoverAnimator mover = Woken<MoverAnimator>("Mover", m => {
			m.gameObject.AddComponent<MeshRenderer>();
			decoration = Child(m.gameObject, "Decoration");
			m.activationAreaGO = area.gameObject; m.movementList = new Vector3[0]; m.SpeedAndPause = new Vector2[0]; });
		Renderer shown = mover.GetComponent<Renderer>();
		StandIn.Run(0.5f);
		// Until the snake enters the area, the mover stays at zero scale with its renderer off and
		// its child inactive.
		Assert.Equal(Vector3.zero, mover.transform.localScale);
		Assert.False(shown.enabled || decoration.activeSelf);

		Collider head = gc.snakeHeadGO.GetComponent<Collider>();
		// Entering shows the mover and grows it over about a second, near 0.5 at 0.5 s and exactly
		// 1 at 1.1 s. Leaving then runs the same growth backward and hides it again.
		area.SendMessage("OnTriggerEnter", head);
		StandIn.Run(0.5f);
		Assert.True(shown.enabled && decoration.activeSelf);
		Assert.InRange(mover.transform.localScale.x, 0.4f, 0.6f);
		StandIn.Run(0.6f);
		Assert.Equal(Vector3.one, mover.transform.localScale);

		area.SendMessage("OnTriggerExit", head);
		StandIn.Run(0.5f);
		Assert.InRange(mover.transform.localScale.x, 0.4f, 0.6f);
		StandIn.Run(0.6f);
		Assert.False(shown.enabled || decoration.activeSelf);
	}

	[Fact]
	public void TheGuiCameraShakesSideToSideLessEachFlipThenAnywhereWithinItsSizeAndComesBackToRest_AGuiAnimationCanEndInAShake()
	{
		Frames(1);
		Transform cam = GameObject.FindWithTag("GUICamera").transform;
		Vector3 rest = new Vector3(0f, 0f, -10f);
		cam.localPosition = rest;
		// 0.2 wide, 10 flips a second for one second: a flip each 0.1 s, each 0.04 less than the last.
		GUICameraShake.Instance.ShakeFixed(0, 1f, 0.2f, 10f);
		var flips = new System.Collections.Generic.List<float>();
		for (float t = 0f; t < 1.05f; t += 1f / 60f)
		{
			StandIn.Step();
			// Only the first 0.55 s is sampled, and only changed x values are kept, so each entry
			// is one flip.
			if (t < 0.55f && (flips.Count == 0 || flips.Last() != cam.localPosition.x)) flips.Add(cam.localPosition.x);
		}
		// Values are rounded to four places to absorb float error, and the final 0 is the return
		// to rest.
		Assert.Equal(new[] { 0.2, -0.16, 0.12, -0.08, 0.04, 0 }, flips.Select(x => System.Math.Round(x, 4)));
		Assert.Equal(rest, cam.localPosition);

		Woken<ButtonAnimator2>("Stamp", b => { b.playCameraOnAnimEnd = b.Scale = true; b.scaleTime = 0.5f; });	// a GUI animation that ends in a shake
		StandIn.Run(0.45f);
		Assert.Equal(rest, cam.localPosition);
		// The shake must start only after the 0.5 s scale animation ends, reaching an x of 0.3
		// within 0.2 s of the 0.45 s check.
		Assert.True(RunUntil(() => cam.localPosition.x == 0.3f, 0.2f));
		StandIn.Run(1f);
		Assert.Equal(rest, cam.localPosition);

		// Mode 2 is expected to move the camera a non-zero distance no larger than the 0.2 size,
		// then settle back within 0.35 s.
		GUICameraShake.Instance.ShakeFixed(2, 0.3f, 0.2f, 10f);
		StandIn.Step();
		Assert.InRange(Vector3.Distance(cam.localPosition, rest), 0.0001f, 0.2f);
		StandIn.Run(0.35f);
		Assert.Equal(rest, cam.localPosition);
	}
}
