using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameController.GameState;

/// <summary>
/// Job 8, the finished-level screen. Its static helpers (quit to the screen, tap Continue, steer the head to a
/// dot, a wall or a pill) also serve AdvertTests, ShopTests and ShareTests; playing "Square" and the taps are GameTest's.
/// </summary>
public class FinishedLevelTests : GameTest
{
	// Each class of these tests starts the game with the level list on "Square", as a player who played it last.
	public FinishedLevelTests() { PlayerPrefs.SetInt("MMScollSelection", 1); }

	[Fact]
	public void FinishedLevelShowsHighScoreStarsAndIconCountsTheDotsUpAndContinueStartsANewGame()
	{
		PlaySquare(gc);
		EatDots(gc, 1);
		Meet(gc, UnityEngine.Object.FindObjectsOfType<Wall>()[0].gameObject);
		Assert.True(RunUntil(() => gc.GetState() == State.finishedLevel));

		Transform screen = gc.finishedLevelGUI.transform;
		Assert.Equal("High Score", Label(screen, "title"));
		Assert.True(screen.Find("Stars").gameObject.activeSelf);
		Assert.Equal("1", Label(screen, "score"));
		Assert.Equal("Map1-TheSquare-300-trans", screen.Find("LevelPlayed/Image").GetComponent<Image>().overrideSprite.name);
		Assert.Equal("0 Dots", Label(gc.playerInfoMenuGUI.transform, "InfoDotsCollected/DotsText"));
		Transform dots = gc.playerInfoMenuGUI.transform.Find("InfoDotsCollected");
		Assert.True(RunUntil(() => dots.localScale.x > 1.2f, 5f));	// each dot counted pulses the count
		Assert.True(RunUntil(() => Label(gc.playerInfoMenuGUI.transform, "InfoDotsCollected/DotsText") == "1 Dots", 5f));
		Assert.True(RunUntil(() => dots.localScale == Vector3.one, 1f));

		gc = Continue(gc);
		Assert.Empty(Errors());
	}

	[Fact]
	public void SpecialOfferComesAfterTheTenthGameWithEnoughDotsAndItsBuyAnsweredUnpaidUnlocksNothing()
	{
		foreach (var game in new[] { new { before = 8, dots = 250L, offer = false }, new { before = 9, dots = 150L, offer = false }, new { before = 9, dots = 250L, offer = true } })
		{
			PlaySquare(gc, () => { gc.scoreManager.totalGamesPlayed = game.before; gc.scoreManager.totalDotsCollected = game.dots; });
			QuitToFinishedLevel(gc);
			gc = Tap(gc, gc.finishedLevelGUI.transform.Find("Continue").gameObject);
			Assert.Equal(game.offer, gc.GetState() == State.specialOffer);
		}
		Transform offer = gc.specialOfferGUI.transform;
		Assert.Equal("Special Offer", Label(offer, "SpecialOffer/OfferTitle"));
		Assert.Equal("$0.99", Label(offer, "SpecialOffer/Price"));

		gc = Tap(gc, offer.Find("SpecialOffer").gameObject);
		Assert.True(StandIn.Log.Any(l => l.Contains("purchase of special.power.pack.set refused")));
		Assert.True(RunUntil(() => gc.GetState() == State.mainMenu));
		Assert.False(gc.scoreManager.unlockedProPack);
		Assert.Empty(Errors());
	}

	[Fact]
	public void FacebookAndRateButtonsTakeTurnsEachSetupAndARotationKeepsTheTurn()
	{
		PlayForMoreThanEightMinutes();
		PlaySquare(gc);
		QuitToFinishedLevel(gc);
		Transform screen = gc.finishedLevelGUI.transform;
		Frames(2);
		Assert.True(screen.Find("Facebook").gameObject.activeSelf);
		Assert.False(screen.Find("RateTheApp").gameObject.activeSelf);

		StandIn.SetScreen(720, 1280);
		try
		{
			Frames(2);
			Assert.True(screen.Find("Facebook").gameObject.activeSelf);
			Assert.False(screen.Find("RateTheApp").gameObject.activeSelf);
		}
		finally { StandIn.SetScreen(1280, 720); }

		Tap(gc, screen.Find("Facebook").gameObject);
		Assert.Equal(State.confirmAction, gc.GetState());
		Tap(gc, gc.confirmActionGUI.transform.Find("NO").gameObject);
		Assert.Equal(State.finishedLevel, gc.GetState());
		Assert.False(screen.Find("Facebook").gameObject.activeSelf);
		Assert.True(screen.Find("RateTheApp").gameObject.activeSelf);
	}

	[Fact]
	public void DotsCountUpAsFastWhenTheScreenIsSetUpAgain()
	{
		PlayForMoreThanEightMinutes();
		PlaySquare(gc);
		EatDots(gc, 5);
		QuitToFinishedLevel(gc);
		int first = FramesToCountTheDots();

		Tap(gc, gc.finishedLevelGUI.transform.Find("Facebook").gameObject);
		Tap(gc, gc.confirmActionGUI.transform.Find("NO").gameObject);
		Assert.InRange(FramesToCountTheDots(), first - 1, first + 1);
	}

	[Fact]
	public void FinishedLevelScreenWithNoLevelPlayedLeavesTheScoreEmpty()
	{
		PlayerPrefs.SetInt("MMScollSelection", 0);	// the list on the tutorial
		ToMainMenu();
		Tap(gc, ListItem(gc, "Tutorial"));
		Assert.Equal(State.tutorial, gc.GetState());

		gc.SetState(State.finishedLevel);
		Assert.Equal("", Label(gc.finishedLevelGUI.transform, "score"));
		Assert.Equal("Score", Label(gc.finishedLevelGUI.transform, "title"));
	}

	int FramesToCountTheDots()
	{
		string total = (long)gc.scoreManager.totalDotsCollected + " Dots";
		int frames = 0;
		while (Label(gc.playerInfoMenuGUI.transform, "InfoDotsCollected/DotsText") != total && frames < 1200) { StandIn.Step(); frames++; }
		return frames;
	}

	// The saved play time of a player with more than eight minutes of play; the screen then offers Facebook or Rate.
	internal static void PlayForMoreThanEightMinutes() { ObscuredPrefs.SetInt("c3JollsERmK9p", 500); }
	// The saved count of games played, read again each time a level is set up.
	internal static void SaveGamesPlayed(int games) { ObscuredPrefs.SetInt("cfjeidfgg492", games); }

	internal static string Label(Transform screen, string path) { return screen.Find(path).GetComponent<Text>().text; }

	/// <summary>Pause, then Quit; with a seed the reward is drawn from it (nothing else draws in the frame that brings the screen).</summary>
	internal static void QuitToFinishedLevel(GameController gc, int seed = -1)
	{
		Tap(gc, gc.inGameGUI.transform.Find("PauseButton").gameObject);
		Tap(gc, (gc.bPortrait ? gc.pausedGUIP : gc.pausedGUI).transform.Find("QuitButton").gameObject, () => { if (seed >= 0) UnityEngine.Random.InitState(seed); });
		Assert.True(RunUntil(() => gc.GetState() == State.finishedLevel, 2f));
	}

	/// <summary>Taps Continue on the finished-level screen and returns the new scene's GameController in the main menu.</summary>
	internal static GameController Continue(GameController gc)
	{
		gc = Tap(gc, gc.finishedLevelGUI.transform.Find("Continue").gameObject);
		Assert.True(RunUntil(() => gc.GetState() == State.mainMenu));
		return gc;
	}

	internal static void EatDots(GameController gc, int count)
	{
		long wanted = gc.scoreManager.totalDotsCollected + count;
		var met = new System.Collections.Generic.HashSet<GameObject>();
		for (int tries = 0; gc.scoreManager.totalDotsCollected < wanted && tries < 3 * count; tries++)
		{
			Vector3 head = gc.snakeHead.transform.position;
			GameObject dot = UnityEngine.Object.FindObjectsOfType<PillGrow>().Select(p => p.gameObject).Where(g => !met.Contains(g)).OrderBy(g => Vector3.Distance(g.transform.position, head)).First();
			met.Add(dot);
			Meet(gc, dot);
		}
		Assert.Equal(wanted, (long)gc.scoreManager.totalDotsCollected);
	}

	/// <summary>
	/// The player steers the head to the target with the arrow keys (turning when the head is about to pass the
	/// target's row or column); the physics engine's part, OnTriggerEnter, is sent when they meet.
	/// </summary>
	internal static void Meet(GameController gc, GameObject target)
	{
		SnakeHead head = gc.snakeHead;
		Vector3 start = head.transform.position;
		Assert.True(RunUntil(() => head.transform.position != start, 5f));	// after the 3-2-1 countdown
		Assert.True(RunUntil(() =>
		{
			Vector3 d = target.transform.position - head.transform.position;
			if (new Vector2(d.x, d.z).magnitude < 0.5f) return true;
			CameraFollow.Directions dir = head.getDirection();
			bool alongZ = dir == CameraFollow.Directions.Z_INC || dir == CameraFollow.Directions.Z_DEC;
			float ahead = alongZ ? (dir == CameraFollow.Directions.Z_INC ? d.z : -d.z) : (dir == CameraFollow.Directions.X_INC ? d.x : -d.x);
			float side = alongZ ? d.x : d.z;
			if (ahead < 1f && (Mathf.Abs(side) > 0.5f || ahead <= -0.5f))
			{
				KeyCode key = alongZ ? (side >= 0 ? KeyCode.RightArrow : KeyCode.LeftArrow) : (side >= 0 ? KeyCode.UpArrow : KeyCode.DownArrow);
				StandIn.PressKey(key);
				StandIn.Step();
				StandIn.ReleaseKey(key);
				RunUntil(() => head.getDirection() != dir, 1f);
			}
			return false;
		}, 30f));
		target.SendMessage("OnTriggerEnter", head.GetComponent<Collider>());
	}
}
