/*
 * Checks the pick-ups on Stepping Stones and the power buttons they fill. PickUp finds an object
 * under PlayArea and returns its first MonoBehaviour, which Meet uses to send the head's trigger
 * message. Button counts are read through Shown from the sprite name's digits, and speeds through
 * Speed as distance per fixed step. Some tests carry powers into the next game through Continue or
 * Restart. The booster test marks a purchase and always clears it in finally, so later tests do
 * not see it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PowerUpTests : LevelTest
{
	/// <summary>
	/// SendMessage reaches every component on the object, so which MonoBehaviour comes first
	/// matters only where the result is cast, as for SpeedUpBox.
	/// </summary>
	Component PickUp(string name) { return LevelObject("PlayArea/" + name).GetComponents<MonoBehaviour>().First(); }

	[Fact]
	public void ATriggerBoxShowsWhatItHidesOnlyWhenTheHeadTakesIt()
	{
		PlayLevel("Stepping Stones");
		Component box = PickUp("TriggerBoxPill");
		GameObject bridge = LevelObject("PlayArea/Bridge").gameObject;
		Assert.False(bridge.activeSelf);
		Fixed(80);
		// A tail part touching the box reveals nothing.
		box.SendMessage("OnTriggerEnter", Tail[0].GetComponent<Collider>());
		Frames(30);
		Assert.False(bridge.activeSelf);
		Vector3 at = box.transform.localPosition;

		Meet(box);
		Assert.True(bridge.activeSelf);
		Frames(30);
		// Once taken, the box sinks and shrinks to under half size.
		Assert.True(box.transform.localPosition.y < at.y);
		Assert.True(box.transform.localScale.x < 0.5f);
	}

	[Fact]
	public void AJetPackPickedUpAloneBringsUpThePowerButtonsAndKeepsThemUpWhenThePowersAreUpdated()
	{
		PlayLevel("Stepping Stones");
		ButtonAnimator2 slowDown = Button("SlowSnake").GetComponent<ButtonAnimator2>();
		Assert.True(slowDown.bHide);
		Meet(PickUp("JetPackPill"));
		Frames(1);
		Assert.False(slowDown.bHide);
		// The collect sound plays on the head's own AudioSource.
		Assert.True(StandIn.OneShots.Any(s => s.Key == Head.GetComponent<AudioSource>() && s.Value == Head.collectedPowerClip));

		// With no slow-down held, the tap must leave the buttons up.
		Tap(Button("SlowSnake"));	// none held: the powers are only updated
		Frames(1);
		Assert.False(slowDown.bHide);
	}

	[Fact]
	public void APickedUpSlowDownShowsOnItsButtonAndATapSlowsTheSnake()
	{
		PlayLevel("Stepping Stones");
		Assert.Equal(0, Shown("SlowSnake"));
		Meet(PickUp("SlowDownPill"));
		Meet(PickUp("SlowDownPill"));
		Frames(1);
		// The second Meet in the same frame adds nothing: the count is 1.
		Assert.Equal(1, Shown("SlowSnake"));

		Tap(Button("SlowSnake"));
		Assert.Equal(Level.slowDownSpeed, Speed(), 4);
		Assert.Equal(0, Shown("SlowSnake"));
		// Using a picked-up slow-down leaves extraWonSlowPower at zero.
		Assert.Equal(0, (int)Scores.extraWonSlowPower);
		Assert.Empty(Errors());
	}

	[Fact]
	public void ThePowerKeysUseThePowersInPlayAndLeaveThemInTheMenu()
	{
		PlayLevel("Stepping Stones");
		Meet(PickUp("SlowDownPill"));
		RunIntoWall();
		Continue();
		ToMainMenu();
		// A power key pressed in the main menu uses nothing: the count is still 1 in the next
		// game.
		GameTest.Press(KeyCode.K);
		PlayLevel("Stepping Stones");
		Assert.Equal(1, Shown("SlowSnake"));

		GameTest.Press(KeyCode.Alpha1);
		// Alpha1 in play uses the slow-down as its button would.
		Assert.Equal(Level.slowDownSpeed, Speed(), 4);
		Assert.Equal(0, Shown("SlowSnake"));
	}

	[Fact]
	public void APickedUpJetPackShowsOnItsButtonAndATapJumpsTheSnakeOnce()
	{
		PlayLevel("Stepping Stones");
		Meet(PickUp("JetPackPill"));
		Frames(1);
		Assert.Equal(1, Shown("JetPack"));
		Tap(Button("JetPack"));
		Assert.Equal(0, Shown("JetPack"));
		Frames(60);
		Tap(Button("JetPack"));
		// A second tap with none left does nothing, so only one jump sound plays.
		Assert.Single(StandIn.OneShots.Where(s => s.Value == Head.jumpClip));
	}

	[Fact]
	public void ShortTailDropsAllButTwoPartsForAPointEach()
	{
		PlayLevel("Stepping Stones");
		EatDots(3);
		Fixed(80);
		Meet(PickUp("ShortenTailPill"));
		Meet(PickUp("ShortenTailPill"));
		Frames(1);
		Assert.Equal(1, Shown("LoseTail"));
		int score = Scores.score, dots = (int)(long)Scores.totalDotsCollected;

		Tap(Button("LoseTail"));
		Assert.True(RunUntil(() => Tail.Count == 2, 3f));
		// Three eaten dots on top of the two starting parts make five; dropping to two gives three
		// points, and the same three are added to the total dots.
		Assert.Equal(score + 3, (int)Scores.score);
		Assert.Equal(dots + 3, (int)(long)Scores.totalDotsCollected);
		Assert.Equal(0, Shown("LoseTail"));
	}

	[Fact]
	public void DotPullingDrawsTheDotsNearTheHeadToItForFiveSeconds()
	{
		PlayLevel("Stepping Stones");
		Meet(PickUp("DotCollectPill"));
		Frames(1);
		Assert.Equal(1, Shown("DotPulling"));
		Component dot = Dots.First();
		Vector3 at = dot.transform.position;
		Collider collector = gc.snakeHeadDotCollectorAreaGO.GetComponent<Collider>();
		// Before the power is used, the collector area does not move the dot.
		dot.SendMessage("OnTriggerStay", collector);
		Assert.Equal(at, dot.transform.position);

		Tap(Button("DotPulling"));
		float used = Time.time;
		Assert.Equal(0, Shown("DotPulling"));
		dot.SendMessage("OnTriggerStay", collector);
		Assert.True(Vector3.Distance(dot.transform.position, Head.transform.position) < Vector3.Distance(at, Head.transform.position));
		Assert.True(RunUntil(() => Head.dotPullPowerTime == 0, 6f));
		// Pulling lasts until dotPullPowerTime reaches zero, which takes more than 4.9 seconds;
		// after that the dot stays put.
		Assert.True(Time.time - used > 4.9f);
		at = dot.transform.position;
		dot.SendMessage("OnTriggerStay", collector);
		Assert.Equal(at, dot.transform.position);
	}

	[Fact]
	public void ABoughtSpeedBoosterSpeedsTheSnakeForThreeSecondsAndBoxesSpeedItUpAStep()
	{
		AndroidInAppPurchaseManager.MarkPurchasedForTest(BillingManager.SPEED_BOOSTER);
		try
		{
			// Restart so that the marked purchase is read as the game starts.
			Restart();
			PlayLevel("Stepping Stones");
			float speed = Speed();
			Tap(Button("SpeedBooster"));
			// The booster adds three speed-up steps; it is still on after 170 frames and gone by
			// 190.
			Assert.Equal(speed + 3 * Level.speedUpAmount, Speed(), 4);
			Frames(170);
			Assert.Equal(speed + 3 * Level.speedUpAmount, Speed(), 4);
			Frames(20);
			Assert.Equal(speed, Speed(), 4);

			Meet(PickUp("SpeedUpBox"));
			Meet(PickUp("SpeedUpBox"));
			// The second Meet adds nothing, so two contacts give one step.
			Assert.Equal(speed + Level.speedUpAmount, Speed(), 4);

			// A box that sets the top speed: a boost there has nothing to add and leaves the speed at the top.
			SpeedUpBox top = (SpeedUpBox)PickUp("SpeedUpBox");
			// 150 frames let the taken box come back before it is changed.
			Frames(150);
			top.setSpeed = 0.4f;
			Meet(top);
			Assert.Equal(0.4f, Speed(), 4);
			Frames(30);
			Tap(Button("SpeedBooster"));
			Frames(200);
			Assert.Equal(0.4f, Speed(), 4);
		}
		finally { AndroidInAppPurchaseManager.MarkPurchasedForTest(BillingManager.SPEED_BOOSTER, false); }
	}

	[Fact]
	public void AnUnusedDotPullingPickUpIsKeptForTheNextGame()
	{
		PlayLevel("Stepping Stones");
		Meet(PickUp("DotCollectPill"));
		Frames(1);
		Assert.Equal(1, Shown("DotPulling"));
		RunIntoWall();
		Continue();
		PlayLevel("Stepping Stones");
		Assert.Equal(1, Shown("DotPulling"));
	}

	[Fact]
	public void PickUpsComeBackEachTimeOnlyAfterTheirRegenerateTime()
	{
		PlayLevel("Stepping Stones");
		// For each pick-up, taken twice: it returns to its place only after more than 1.9 seconds,
		// and within four.
		foreach (string name in new[] { "JetPackPill", "JetPackBox", "SpeedUpBox", "TriggerBoxPill" })
		{
			Component pickUp = PickUp(name);
			Vector3 at = pickUp.transform.localPosition;
			for (int time = 1; time <= 2; time++)
			{
				Meet(pickUp);
				Frames(1);
				float taken = Time.time;
				Assert.True(RunUntil(() => pickUp.transform.localPosition == at, 4f));
				Assert.True(Time.time - taken > 1.9f, name + " back after " + (Time.time - taken) + " s, time " + time);
			}
		}
	}

	[Fact]
	public void CountButtonsHiddenAtZeroComeBackWithTheirCount()
	{
		// A count button with no in-animation, whose text and shadow both point to its own Text.
		ButtonAnimator one = Woken<ButtonAnimator>("Count1", b => { b.animTypeIn = ButtonAnims.None; b.textScore.text = b.textScore.textShadow = b.GetComponent<UnityEngine.UI.Text>(); }, typeof(UnityEngine.UI.Text));
		one.SetAmount(0);
		Frames(60);
		// Zero set twice, then 2: after sixty frames the button is back at full scale.
		one.SetAmount(0);	// a count still at zero
		one.SetAmount(2);
		Frames(60);
		Assert.Equal(Vector3.one, one.transform.localScale);

		foreach (MonoBehaviour b in new MonoBehaviour[] {
			Woken<ButtonAnimator2>("Count2", a => a.textScore.text = a.textScore.textShadow = a.GetComponent<UnityEngine.UI.Text>(), typeof(UnityEngine.UI.Text), typeof(CanvasRenderer)),
			Woken<ButtonAnimator3>("Count3", a => a.textScore.text = a.textScore.textShadow = a.GetComponent<UnityEngine.UI.Text>(), typeof(UnityEngine.UI.Text), typeof(CanvasRenderer)) })
		{
			b.SendMessage("SetAmount", 0);
			// At zero the button fades to 0.1 alpha; a count of 3 restores full alpha and shows
			// "3".
			Assert.Equal(0.1f, b.GetComponent<CanvasRenderer>().GetColor().a, 3);
			b.SendMessage("SetAmount", 3);
			Assert.Equal(1f, b.GetComponent<CanvasRenderer>().GetColor().a, 3);
			Assert.Equal("3", b.GetComponent<UnityEngine.UI.Text>().text);
		}
	}
}
