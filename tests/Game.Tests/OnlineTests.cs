/*
 * Drives sign-in and social posting through the menus as a player would. Taps on named children of
 * the leaderboard screen sign in and out, and the lines collected in StandIn.Log show which
 * leaderboard, achievement and score calls were made, in order. SignInFromMainMenu and
 * PlaySquare(int) set up the state the tests need: the player starts at the main menu and plays
 * The Square into a wall so that scores get posted. Continue and Start load the scene again, so gc
 * is found again after them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameController.GameState;

public class OnlineTests : GameTest
{
	GameObject Lead { get { return gc.leadAchieveGUI; } }

	/// <summary>
	/// Finds the child at the slash-separated path and reads its Text; a path that matches nothing
	/// fails at GetComponent on the null result.
	/// </summary>
	static string Shown(GameObject screen, string path) { return screen.transform.Find(path).GetComponent<Text>().text; }
	string PlayerNameInMenus { get { return Shown(gc.playerInfoMenuGUI, "InfoPlayer/InfoMessageText-Player"); } }
	/// <summary>
	/// Keeps only the score and achievement lines, in the order they were logged, so the "view"
	/// lines are left out of the exact-order asserts.
	/// </summary>
	static string[] Posted() { return StandIn.Log.Where(l => l.StartsWith("Social: score") || l.StartsWith("Social: achievement ")).ToArray(); }

	void SignInFromMainMenu()
	{
		ToMainMenu();
		// The player image in the info menu opens the leaderboard screen, where the sign-in
		// buttons are.
		Tap(gc.playerInfoMenuGUI, "InfoPlayer/UserImage");
		Tap(Lead, "Buttons/SignIn");
		// Two frames let the sign-in result reach the screen, as the first test waits before
		// reading the name.
		Frames(2);
		Tap(Lead, "BackButton");
	}

	// PlaySquare, then n dots are eaten and the head runs into a wall.
	void PlaySquare(int dots)
	{
		PlaySquare();
		// Each trigger message is given the head's collider as the other collider, as a real
		// contact would.
		Collider head = gc.snakeHead.GetComponent<Collider>();
		for (int i = 0; i < dots; i++)
		{
			PillGrow dot = null;
			// A dot counts only if one of the current level's pill areas holds it as active; the
			// assignment inside the lambda carries the found dot out of RunUntil.
			Assert.True(RunUntil(() => (dot = Object.FindObjectsOfType<PillGrow>().FirstOrDefault(d => gc.GetLevelController().pillAreas.Any(a => a.activeGOs.Contains(d.gameObject)))) != null));
			dot.SendMessage("OnTriggerEnter", head);
			Frames(1);
		}
		// Any wall ends the run, and the state must then reach finishedLevel.
		Object.FindObjectsOfType<Wall>().First().SendMessage("OnTriggerEnter", head);
		Assert.True(RunUntil(() => gc.GetState() == State.finishedLevel));
	}

	[Fact]
	public void SignedInPlayerIsShownAndGetsScoresPostedAndAchievementsWithAPopUp()
	{
		ToMainMenu();
		Tap(gc.mainMenuGUI, "Leaderboards");
		Assert.Equal(State.leaderboardAchievements, gc.GetState());
		Assert.Equal("Please login to your Google Play account in the Play Games App", Shown(Lead, "BottomInfoMessageText"));
		Assert.Equal("?", Shown(Lead, "UserName"));

		Tap(Lead, "Buttons/SignIn");
		Frames(2);
		Assert.Equal("Local Player", Shown(Lead, "UserName"));
		Assert.True(Lead.transform.Find("Buttons/SignOut").gameObject.activeSelf);
		Assert.Equal("Local Player", PlayerNameInMenus);
		// After sign-in, the menu's player image is overridden by a sprite named LocalPlayerImage.
		Assert.Equal("LocalPlayerImage", gc.playerInfoMenuGUI.transform.Find("InfoPlayer/UserImage").GetComponent<Image>().overrideSprite.name);
		Tap(Lead, "Buttons/Leaderboards");
		Tap(Lead, "Buttons/Achievements");
		// Both views are logged, in the order their buttons were tapped.
		Assert.Equal(new[] { "Social: leaderboard view", "Social: achievements view" }, StandIn.Log.Where(l => l.EndsWith(" view")));
		Tap(Lead, "BackButton");

		PlaySquare(10);
		Frames(2);
		// Ten dots on a first game give the achievement at 100, then the level score and the same
		// 10 added to TotalDots.
		Assert.Equal(new[] { "Social: achievement 01-TheSquare_10 at 100", "Social: score 10 posted to 01-TheSquare", "Social: score 10 posted to TotalDots" }, Posted());
		Assert.Equal("The Square: 10 points", Shown(gc.messageAnnouncerGUI, "MessageAnnouncerButton/string"));
		Assert.True(gc.messageAnnouncerGUI.transform.Find("MessageAnnouncerButton").gameObject.activeSelf);
		Assert.Empty(Errors());
	}

	[Fact]
	public void ALevelScoreIsPostedOnlyWhenItBeatsTheLastPostedOne()
	{
		SignInFromMainMenu();
		PlaySquare(4);
		Assert.Equal(new[] { "Social: score 4 posted to 01-TheSquare", "Social: score 4 posted to TotalDots" }, Posted());

		// Clears the log so Posted shows only the second game.
		StandIn.Log.Clear();
		Tap(gc.finishedLevelGUI, "Continue");
		Frames(2);
		// Continue reloads the scene, so the old reference is dropped and the controller is found
		// again by tag.
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		PlaySquare(2);
		// Worked case: the second game scores 2, which does not beat the 4 already posted, so the
		// level board gets nothing, while TotalDots grows to 4 + 2 = 6 and is posted.
		Assert.Equal(new[] { "Social: score 6 posted to TotalDots" }, Posted());
	}

	[Fact]
	public void SignOutForgetsThePlayerAndAutoSignInSignsInOnTheNextRun()
	{
		SignInFromMainMenu();
		Tap(gc.playerInfoMenuGUI, "InfoPlayer/UserImage");
		// Auto sign-in is turned on before signing out, so the setting outlives the sign-out.
		Tap(Lead, "Buttons/AutoSignIn");
		Tap(Lead, "Buttons/SignOut");
		Frames(2);
		Assert.Equal("?", Shown(Lead, "UserName"));
		Assert.True(Lead.transform.Find("Buttons/SignIn").gameObject.activeSelf);
		Assert.False(Lead.transform.Find("Buttons/Leaderboards").gameObject.activeSelf);
		Assert.Equal("", PlayerNameInMenus);

		// A new run reads the prefs again from the same file, where the auto sign-in setting was
		// written, and it signs the player in with no tap.
		StandIn.Reset();
		StandIn.PrefsPath = prefsFile;
		Start();
		ToMainMenu();
		Frames(2);
		Assert.Equal("Local Player", PlayerNameInMenus);
	}
}
