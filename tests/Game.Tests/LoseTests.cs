/*
 * Plays levels through LevelTest's helpers and drives collisions by hand to check what kills the
 * snake and what follows a death. Head, Tail, Meet and LevelObject come from that base. Each death
 * is followed by Continue before the next PlayLevel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using State = GameController.GameState;

public class LoseTests : LevelTest
{
	[Fact]
	public void AWallOnTheStonesKillsTheHeadOrTheTopOfItsHeadButNotTheTail()
	{
		foreach (bool top in new[] { true, false })
		{
			PlayLevel("Stepping Stones");
			EatDots(3);
			Frames(150);
			Component wall = LevelObject("PlayArea2/Stone2/Wall").GetComponent<WallHitter>();
			// A tail part touching the wall must leave the snake alive.
			wall.SendMessage("OnTriggerEnter", Tail[0].GetComponent<Collider>());
			Assert.False(Head.isDead());
			wall.SendMessage("OnTriggerEnter", (top ? Head.transform.Find("Heads/SnakeHeadTop") : Head.transform).GetComponent<Collider>());
			Assert.True(Head.isDead(), top ? "by the top of the head" : "by the head");
			Continue();
		}
		Assert.Empty(Errors());
	}

	[Fact]
	public void HittingAWallKillsTheSnakeShakesTheCameraThenShowsTheFinishedLevelScreen()
	{
		PlayLevel();
		EatDots(2);
		RunIntoWall();
		Assert.True(Head.isDead());
		// A pending StopShaking invoke shows the camera shake has started.
		Assert.True(CameraShake.Instance.IsInvoking("StopShaking"));
		Vector3 at = Head.transform.position;
		Frames(60);
		// For a while after the death the head stays put and the state remains inGame, and within
		// 3 s the finished screen follows with the score of 2 dots.
		Assert.Equal(at, Head.transform.position);
		Assert.Equal(State.inGame, gc.GetState());

		Assert.True(RunUntil(() => gc.GetState() == State.finishedLevel, 3f));
		Assert.True(gc.finishedLevelGUI.activeSelf);
		Assert.Equal("2", gc.finishedLevelGUI.transform.Find("score").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(2, (int)Scores.lastScoreValues[0]);
		Assert.Empty(Errors());
	}

	[Fact]
	public void ItsOwnTailKillsTheSnakeExceptTheFourPartsNearestTheHead()
	{
		PlayLevel();
		EatDots(5);
		// 80 fixed steps let the tail grow after five dots, so the four parts nearest the head are
		// harmless and the fifth kills.
		Fixed(80);
		List<SnakeBody> tail = Tail;
		foreach (SnakeBody part in tail.Take(4)) Meet(part);
		Assert.False(Head.isDead());
		Meet(tail[4]);
		Assert.True(Head.isDead());
	}

	[Fact]
	public void DoorsAndBordersKillTheSnakeAndAHitDoorStopsWhereItIs()
	{
		PlayLevel("Stepping Stones");
		EatDots(3);
		Frames(20);
		Transform leaf = LevelObject("Door/Door-Left-TOP");
		Meet(leaf.GetComponent<DoorHitter>());
		Assert.True(Head.isDead());
		Vector3 stopped = leaf.localPosition;
		Frames(60);
		// The door leaf that was hit keeps its place over 60 frames and must not sit at (0, 1,
		// 1.5).
		Assert.Equal(stopped, leaf.localPosition);
		Assert.NotEqual(new Vector3(0f, 1f, 1.5f), stopped);

		Continue();
		PlayLevel("Stepping Stones");
		boarderCollision border = LevelObject("PlayArea/Border").GetComponent<boarderCollision>();
		Meet(border);
		Assert.True(Head.isDead());
		// The border that killed the snake is deactivated.
		Assert.False(border.gameObject.activeSelf);
		Assert.True(RunUntil(() => gc.GetState() == State.finishedLevel, 3f));
	}
}
