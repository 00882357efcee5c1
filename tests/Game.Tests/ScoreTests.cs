/*
 * Tests for scoring: the score digit, the last and high scores kept per level, total dots, games
 * and play time surviving a restart, high-score announcements, and a game quit from the pause menu
 * scoring as a death. LevelTest supplies PlayLevel, EatDots, RunIntoWall, Continue and Restart.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreTests : LevelTest
{
	[Fact]
	public void ScoresDotsGamesAndPlayTimeAreKeptAcrossARestart()
	{
		PlayLevel();
		EatDots(2);
		Frames(1);
		// The score digit is a mesh whose material is named after the digit shown.
		Assert.Equal("2", Button("ScoreNumber/pb-Digit1").GetComponent<MeshRenderer>().material.name);
		RunIntoWall();
		Assert.True(RunUntil(() => gc.GetState() == GameController.GameState.finishedLevel, 3f));
		float played = Scores.GetTotalSecondsInGame();
		// Play time counts at least 5 s by the time the level is finished.
		Assert.True(played >= 5f, played + " s");

		Restart();
		ToMainMenu();
		// The Square entry is found by its ScrollListView key name among the active menu items.
		Transform square = gc.mainMenuGUI.transform.Find("ScrollViewItems").Cast<Transform>().First(t => t.gameObject.activeSelf && gc.mainMenuGUI.GetComponent<ScrollListView>().GetKeyName(t.gameObject) == "Square");
		Assert.Equal("2", square.Find("score-Last").GetComponent<Text>().text);
		Assert.Equal("2", square.Find("score-High").GetComponent<Text>().text);
		Assert.Equal(2L, (long)Scores.totalDotsCollected);
		Assert.Equal(1, Scores.totalGamesPlayed);
		// The restart leaves the stored play time exactly as it was.
		Assert.Equal(played, Scores.GetTotalSecondsInGame());
	}

	[Fact]
	public void TheHighScoreIsKeptUntilBeatenAndEachNewOneIsAnnounced()
	{
		PlayLevel();
		// Collects the high-score messages shown from here on.
		List<string> announced = Messages("InfoMessageHighScore");
		EatDots(2);
		Frames(2);
		Assert.Single(announced);
		RunIntoWall();
		Continue();

		PlayLevel();
		announced = Messages("InfoMessageHighScore");
		Assert.Equal(0, (int)Scores.score);
		// One dot does not beat the old high score of 2, so nothing is announced.
		EatDots(1);
		Frames(2);
		Assert.Equal(2, (int)Scores.highScoreValues[0]);
		Assert.Empty(announced);
		// Reaching 3 beats it: the new high is stored and announced once.
		EatDots(2);
		Frames(2);
		Assert.Equal(3, (int)Scores.highScoreValues[0]);
		Assert.Single(announced);
	}

	[Fact]
	public void AGameQuitFromThePauseMenuRecordsItsScoreAsADeathDoes()
	{
		PlayLevel();
		EatDots(2);
		RunIntoWall();
		Continue();
		PlayLevel();
		EatDots(1);
		Frames(30);
		Tap(Button("PauseButton"));
		Frames(30);
		Tap(gc.pausedGUI.transform.Find("QuitButton").gameObject);
		// Quitting from pause goes to the finished screen within 3 s, as a death does.
		Assert.True(RunUntil(() => gc.GetState() == GameController.GameState.finishedLevel, 3f));
		Assert.Equal("1", gc.finishedLevelGUI.transform.Find("score").GetComponent<Text>().text);
		Assert.Equal(1, (int)Scores.lastScoreValues[0]);
		Assert.Equal(2, (int)Scores.highScoreValues[0]);
	}
}
