/*
 * Checks how menu pieces react when the screen turns between 1280 x 720 and 720 x 1280, and where
 * the button animators place and scale their buttons. Rotate changes the screen through StandIn
 * and then runs two frames, so orientation handlers respond before the asserts.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameController.GameState;

public class LayoutTests : GameTest, IDisposable
{
	// The screen is the stand-in's and outlives a test: each test ends with it back in landscape.
	void IDisposable.Dispose() { StandIn.SetScreen(1280, 720); Dispose(); }

	static void Rotate(int width, int height) { StandIn.SetScreen(width, height); Frames(2); }

	[Fact]
	public void TurningTheScreenSwapsTheMainMenuBetweenItsLandscapeAndPortraitLayouts()
	{
		ToMainMenu();
		Rotate(720, 1280);
		Assert.True(gc.bPortrait);
		Assert.Equal(State.mainMenu, gc.GetState());
		Assert.True(gc.mainMenuGUIP.activeSelf);
		Assert.False(gc.mainMenuGUI.activeSelf);
		// In portrait the announcer button is expected to take this exact scale.
		Assert.Equal(new Vector3(154.75f, 12.5f, 0.3f), gc.messageAnnouncerGUI.transform.Find("MessageAnnouncerButton").localScale);

		Rotate(1280, 720);
		Assert.False(gc.bPortrait);
		Assert.True(gc.mainMenuGUI.activeSelf);
		Assert.False(gc.mainMenuGUIP.activeSelf);
		Assert.Empty(Errors());
	}

	[Fact]
	public void LayoutPiecesTakeTheirPortraitPlaceAndScaleAndGetTheirLandscapeOnesBack()
	{
		ToMainMenu();
		Transform player = gc.playerInfoMenuGUI.transform.Find("InfoPlayer");
		player.localPosition = new Vector3(0f, -300f, 0f);
		// The component is added after the landscape position is set, since turning back is
		// expected to restore (0, -300, 0) with a scale of one.
		PositionOnOrientation placed = player.gameObject.AddComponent<PositionOnOrientation>();
		placed.positionPortrait = new Vector3(0f, -500f, 0f);
		placed.scalePortrait = new Vector3(0.5f, 0.5f, 1f);
		placed.rotationPortrait = new Vector3(0f, 0f, 90f);
		Transform logo = new GameObject("Logo").transform;
		logo.SetParent(gc.playerInfoMenuGUI.transform, false);
		logo.gameObject.AddComponent<ScaleOnOrientation>().scalePortrait = new Vector3(2f, 2f, 1f);
		GameObject canvas = new GameObject("Canvas-Scaled", typeof(Canvas), typeof(CanvasScaler), typeof(ResChangeDetector));
		// One frame wakes the new components before the first turn.
		Frames(1);

		Rotate(720, 1280);
		Assert.Equal(new Vector3(0f, -500f, 0f), player.localPosition);
		Assert.Equal(new Vector3(0.5f, 0.5f, 1f), player.localScale);
		Assert.Equal(90f, player.localEulerAngles.z, 3);
		Assert.Equal(new Vector3(2f, 2f, 1f), logo.localScale);
		// The canvas scale factor is expected to follow width over height: 720 / 1280 = 0.5625 in
		// portrait and 1 in landscape.
		Assert.Equal(720f / 1280f, canvas.GetComponent<CanvasScaler>().scaleFactor, 4);

		Rotate(1280, 720);
		Assert.Equal(new Vector3(0f, -300f, 0f), player.localPosition);
		Assert.Equal(Vector3.one, player.localScale);
		Assert.Equal(0f, player.localEulerAngles.z, 3);
		Assert.Equal(Vector3.one, logo.localScale);
		Assert.Equal(1f, canvas.GetComponent<CanvasScaler>().scaleFactor, 4);
	}

	[Fact]
	public void ButtonsPinnedToAScreenEdgeSitThatFarInsideIt()
	{
		ToMainMenu();
		ButtonAnimator top = gc.mainMenuGUI.transform.Find("Settings").GetComponent<ButtonAnimator>();
		ButtonAnimator bottom = gc.mainMenuGUI.transform.Find("Shop").GetComponent<ButtonAnimator>();
		top.stickToTop = true;
		bottom.stickToBottom = true;
		top.SetOffsets(0f, 0f);
		bottom.SetOffsets(0f, 0f);
		// Pinned buttons sit paddingTop below the 720-unit top edge or paddingBottom above zero.
		Assert.Equal(720f - top.paddingTop, top.transform.position.y);
		Assert.Equal(0f + bottom.paddingBottom, bottom.transform.position.y);
	}

	[Fact]
	public void ButtonsForOneOrientationOnlyAreShownOnlyInItFromTheStart()
	{
		ToMainMenu();
		// Woken adds a MeshRenderer so visibility can be read from its enabled flag.
		MeshRenderer portraitOnly = Woken<ButtonAnimator2>("PortraitOnly", b => b.bPortraitOnly = true, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
		MeshRenderer landscapeOnly = Woken<ButtonAnimator2>("LandscapeOnly", b => b.bLandscapeOnly = true, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
		Frames(1);
		// The game starts in landscape, so before any turn only the landscape-only renderer is on.
		Assert.False(portraitOnly.enabled);
		Assert.True(landscapeOnly.enabled);
		Rotate(720, 1280);
		Assert.True(portraitOnly.enabled);
		Assert.False(landscapeOnly.enabled);
	}

	[Fact]
	public void PowerButtonsPinnedToTheBottomSlideInWhileThereArePowersAndOutOnceTheyAreUsed()
	{
		ToMainMenu();
		// One slow power is granted before the level starts so the button has a reason to slide
		// in.
		gc.scoreManager.extraWonSlowPower = 1;
		Transform slow = gc.inGameGUI.transform.Find("SlowSnake");
		ButtonAnimator2 pinned = slow.GetComponent<ButtonAnimator2>();
		pinned.lockToEdge = pinned.lockToBottom = pinned.animateInFromBottom = true;
		pinned.lockYOffset = 0.5f;
		PlaySquare();

		// Bottom middle of the screen through the GUI camera, 2 past its near plane; hidden 1.7 lower, 3.4 s to slide.
		Vector3 shown = new Vector3(640f, 0.5f, 2.3f), hidden = shown - new Vector3(0f, 1.7f, 0f);
		Assert.True(RunUntil(() => slow.position == shown, 3.5f));
		Frames(30);
		// Tapping uses the power, and with none left the button slides back down: partway after 1
		// s and fully hidden within 3 s more.
		gc.ActOnTouchMouseButtonClick(slow.gameObject, Vector2.zero);
		Assert.Equal(0, (int)gc.scoreManager.extraWonSlowPower);
		StandIn.Run(1f);
		Assert.InRange(slow.position.y, hidden.y + 0.1f, shown.y - 0.1f);
		Assert.True(RunUntil(() => slow.position == hidden, 3f));
	}

	[Fact]
	public void ButtonAnimator3KeepsItsButtonAtTheTopLeftOfTheScreenAsItTurns()
	{
		ToMainMenu();
		Transform corner = Woken<ButtonAnimator3>("CornerButton", b => b.transform.position = new Vector3(0f, 0f, 5f), typeof(MeshRenderer)).transform;
		Frames(1);
		// The corner sits 10% across and 90% up: 0.1 x 1280 = 128 and 0.9 x 720 = 648 in
		// landscape, then 72 and 1152 once turned.
		Assert.Equal(new Vector3(128f, 648f, 5f), corner.position);
		Rotate(720, 1280);
		Assert.Equal(new Vector3(72f, 1152f, 5f), corner.position);
		Assert.Empty(Errors());
	}

	[Fact]
	public void HighScoreLayoutShowsItsLeaderboardsAchievementsContinueAndShareButtonsInOneRow()
	{
		string[] row = { "Leaderboards", "Achievements", "Continue", "Share" };
		HighScoreLayot layout = Woken<HighScoreLayot>("HighScore", l => {
			foreach (string name in row.Concat(new[] { "FacebookLikeButton" })) new GameObject(name).transform.SetParent(l.transform, false);
			// Leaderboards and Share start inactive, and the layout is expected to activate all
			// four and place them on one row, leaving the extra child out.
			l.transform.Find("Leaderboards").gameObject.SetActive(false);
			l.transform.Find("Share").gameObject.SetActive(false);
		}, typeof(MeshRenderer));
		Frames(1);
		Transform[] buttons = row.Select(n => layout.transform.Find(n)).ToArray();
		Assert.All(buttons, b => Assert.True(b.gameObject.activeSelf));
		Assert.All(buttons, b => Assert.Equal(-176.3f, b.localPosition.y));
		Assert.Equal(new[] { -96.5f, -32.4f, 31.7f, 95.7f }, buttons.Select(b => b.localPosition.x));
	}

	[Fact]
	public void ButtonsSlidingOrSpinningInArriveAndTakeTheirPressScale()
	{
		ButtonAnimator slide = Woken<ButtonAnimator>("Slide", b => { b.animTypeIn = ButtonAnims.SlideIn; b.transform.position = new Vector3(10f, 5f, 0f); });
		ButtonAnimator spin = Woken<ButtonAnimator>("Spin", b => b.animTypeIn = ButtonAnims.Spin);
		// 37 s covers both the slide and the spin before the two are checked at rest.
		StandIn.Run(37f);	// a unit a second from 36 to the left
		Assert.Equal(new Vector3(10f, 5f, 0f), slide.transform.position);
		Assert.Equal(0f, spin.transform.localEulerAngles.x, 3);
		foreach (ButtonAnimator b in new[] { slide, spin })
		{
			// While held down, each button takes a press scale of 0.8 on every axis.
			b.SetDownForTime(1f);
			Assert.Equal(new Vector3(0.8f, 0.8f, 0.8f), b.transform.localScale);
		}
	}

	[Fact]
	public void ButtonAnimator2PlaysItsEndClipOnceWhenItsTimedClipComesLater()
	{
		ToMainMenu();
		ButtonAnimator2 stamp = Woken<ButtonAnimator2>("Stamp", b => { b.Scale = true; b.scaleTime = 0.5f; b.clipAtTimePlayTime = 1f;
			b.playClipOnAnimEnd = Resources.Load<AudioClip>("Audio/end"); b.playClipAtTime = Resources.Load<AudioClip>("Audio/atTime"); });
		// The list is cleared so only one-shots from the stamp's own two seconds count, and each
		// clip must play exactly once.
		StandIn.OneShots.Clear();
		StandIn.Run(2f);
		Assert.Single(StandIn.OneShots, s => s.Value == stamp.playClipOnAnimEnd);
		Assert.Single(StandIn.OneShots, s => s.Value == stamp.playClipAtTime);
	}

	[Fact]
	public void AMenuTurnedToItsShorterPortraitButtonListKeepsItsSelectionInThatList()
	{
		ToMainMenu();
		GameObject[] buttons = Enumerable.Range(0, 3).Select(i => new GameObject("Button" + i, typeof(ButtonAnimator))).ToArray();
		SelectedButtonHighlighter menu = Woken<SelectedButtonHighlighter>("Menu", h => {
			h.buttonsSelectionInfo = buttons.Select(b => new ButtonSelectionInfo { buttonsGO = b }).ToArray();
			h.buttonsSelectionInfoP = new[] { new ButtonSelectionInfo { buttonsGO = buttons[0] } };
		});
		Frames(1);
		// The third button exists only in the landscape list, so turning to the one-entry portrait
		// list must move the selection to buttons[0].
		menu.SelectButton(buttons[2]);
		Rotate(720, 1280);
		Assert.Same(buttons[0], menu.GetSelectedButton());
		Assert.Empty(Errors());
	}
}
