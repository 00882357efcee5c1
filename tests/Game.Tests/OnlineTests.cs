using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameController.GameState;

public class OnlineTests : GameTest
{
	GameObject Lead { get { return gc.leadAchieveGUI; } }

	// A tap on a button once the last screen change's click delay has run out.
	void Tap(GameObject screen, string button)
	{
		Frames(30);
		gc.ActOnTouchMouseButtonClick(screen.transform.Find(button).gameObject, new Vector2(Screen.width / 2, Screen.height / 2));
	}
	static string Shown(GameObject screen, string path) { return screen.transform.Find(path).GetComponent<Text>().text; }
	string PlayerNameInMenus { get { return Shown(gc.playerInfoMenuGUI, "InfoPlayer/InfoMessageText-Player"); } }
	static string[] Posted() { return StandIn.Log.Where(l => l.StartsWith("Social: score") || l.StartsWith("Social: achievement ")).ToArray(); }

	void SignInFromMainMenu()
	{
		ToMainMenu();
		Tap(gc.playerInfoMenuGUI, "InfoPlayer/UserImage");
		Tap(Lead, "Buttons/SignIn");
		Frames(2);
		Tap(Lead, "BackButton");
	}

	// From the main menu: "Square" is tapped in the level list, one step right of the tutorial (or in front already when
	// it was the last level picked), and its 3-2-1 countdown waited out; then n dots are eaten and the head runs into a wall.
	void PlaySquare(int dots)
	{
		ToMainMenu();
		ScrollListView list = gc.mainMenuGUI.GetComponent<ScrollListView>();
		Assert.True(RunUntil(list.Ready));
		if (list.selectedItem == 0)
		{
			StandIn.PressKey(KeyCode.RightArrow); StandIn.Step(); StandIn.ReleaseKey(KeyCode.RightArrow);
			Assert.True(RunUntil(() => list.Ready() && list.selectedItem == 1));
		}
		Frames(30);
		GameObject square = gc.mainMenuGUI.transform.Find("ScrollViewItems").Cast<Transform>().Select(t => t.gameObject).First(g => g.activeSelf && list.GetKeyName(g) == "Square");
		gc.ActOnTouchMouseButtonClick(square, Vector2.zero);
		Assert.True(RunUntil(() => gc.snakeHead.GetComponent<Rigidbody>().useGravity, 5f));
		Collider head = gc.snakeHead.GetComponent<Collider>();
		for (int i = 0; i < dots; i++)
		{
			PillGrow dot = null;
			Assert.True(RunUntil(() => (dot = Object.FindObjectsOfType<PillGrow>().FirstOrDefault(d => gc.GetLevelController().pillAreas.Any(a => a.activeGOs.Contains(d.gameObject)))) != null));
			dot.SendMessage("OnTriggerEnter", head);
			Frames(1);
		}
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
		Assert.Equal("LocalPlayerImage", gc.playerInfoMenuGUI.transform.Find("InfoPlayer/UserImage").GetComponent<Image>().overrideSprite.name);
		Tap(Lead, "Buttons/Leaderboards");
		Tap(Lead, "Buttons/Achievements");
		Assert.Equal(new[] { "Social: leaderboard view", "Social: achievements view" }, StandIn.Log.Where(l => l.EndsWith(" view")));
		Tap(Lead, "BackButton");

		PlaySquare(10);
		Frames(2);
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

		StandIn.Log.Clear();
		Tap(gc.finishedLevelGUI, "Continue");
		Frames(2);
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		PlaySquare(2);
		Assert.Equal(new[] { "Social: score 6 posted to TotalDots" }, Posted());
	}

	[Fact]
	public void SignOutForgetsThePlayerAndAutoSignInSignsInOnTheNextRun()
	{
		SignInFromMainMenu();
		Tap(gc.playerInfoMenuGUI, "InfoPlayer/UserImage");
		Tap(Lead, "Buttons/AutoSignIn");
		Tap(Lead, "Buttons/SignOut");
		Frames(2);
		Assert.Equal("?", Shown(Lead, "UserName"));
		Assert.True(Lead.transform.Find("Buttons/SignIn").gameObject.activeSelf);
		Assert.False(Lead.transform.Find("Buttons/Leaderboards").gameObject.activeSelf);
		Assert.Equal("", PlayerNameInMenus);

		StandIn.Reset();
		StandIn.PrefsPath = prefsFile;
		Start();
		ToMainMenu();
		Frames(2);
		Assert.Equal("Local Player", PlayerNameInMenus);
	}
}
