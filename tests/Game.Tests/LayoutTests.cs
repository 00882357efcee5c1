using System;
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
		PositionOnOrientation placed = player.gameObject.AddComponent<PositionOnOrientation>();
		placed.positionPortrait = new Vector3(0f, -500f, 0f);
		placed.scalePortrait = new Vector3(0.5f, 0.5f, 1f);
		placed.rotationPortrait = new Vector3(0f, 0f, 90f);
		Transform logo = new GameObject("Logo").transform;
		logo.SetParent(gc.playerInfoMenuGUI.transform, false);
		logo.gameObject.AddComponent<ScaleOnOrientation>().scalePortrait = new Vector3(2f, 2f, 1f);
		GameObject canvas = new GameObject("Canvas-Scaled", typeof(Canvas), typeof(CanvasScaler), typeof(ResChangeDetector));
		Frames(1);

		Rotate(720, 1280);
		Assert.Equal(new Vector3(0f, -500f, 0f), player.localPosition);
		Assert.Equal(new Vector3(0.5f, 0.5f, 1f), player.localScale);
		Assert.Equal(90f, player.localEulerAngles.z, 3);
		Assert.Equal(new Vector3(2f, 2f, 1f), logo.localScale);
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
		Assert.Equal(720f - top.paddingTop, top.transform.position.y);
		Assert.Equal(0f + bottom.paddingBottom, bottom.transform.position.y);
	}
}
