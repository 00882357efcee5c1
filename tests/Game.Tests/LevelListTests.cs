/*
 * Opens the main menu's ScrollListView and checks entry locks, scores and icon names, browsing
 * with the arrow keys and firing with JoystickButton0. Item finds the visible copy whose key
 * matches, and ToMenuWithListReady waits until the list reports Ready so that no entry is read
 * while it is still moving.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameController.GameState;

/// <summary>Job 2: the level list in the main menu (browse, pick, locks with dots needed, scores).</summary>
public class LevelListTests : GameTest
{
	ScrollListView List { get { return gc.mainMenuGUI.GetComponent<ScrollListView>(); } }

	// The list entry (a copy of the template) that shows the level with this key.
	Transform Item(string key) { return gc.mainMenuGUI.transform.Find("ScrollViewItems").Cast<Transform>().First(t => t.gameObject.activeSelf && List.GetKeyName(t.gameObject) == key); }
	string Text(string key, string child) { return Item(key).Find(child).GetComponent<Text>().text; }
	void ToMenuWithListReady() { ToMainMenu(); Assert.True(RunUntil(List.Ready)); }

	[Fact]
	public void KeysBrowseTheListShowingLocksAndScores_FirePlaysTheLevelInFront()
	{
		Frames(1);
		// The dot total and scores are set before the menu is reached, so the list entries are
		// expected to show them.
		gc.scoreManager.totalDotsCollected = 600;
		gc.scoreManager.lastScoreValues[0] = 7;
		gc.scoreManager.highScoreValues[0] = 12;
		ToMenuWithListReady();
		Assert.Equal("7", Text("Square", "score-Last"));
		Assert.Equal("12", Text("Square", "score-High"));
		Assert.False(Item("Stepping Stones").Find("Locked").gameObject.activeSelf);
		Assert.True(Item("Happy Chappy").Find("Locked").gameObject.activeSelf);
		// With 600 dots Stepping Stones is open while Happy Chappy stays locked, showing 1500 dots
		// needed.
		Assert.Equal("1500", Text("Happy Chappy", "Locked/DotsValue"));

		Press(KeyCode.RightArrow);
		Assert.True(RunUntil(List.Ready));
		Press(KeyCode.RightArrow);
		Assert.True(RunUntil(List.Ready));
		// Two steps right, each waited out, bring Stepping Stones to the front, and firing plays
		// it as level 1.
		Assert.Equal("Stepping Stones", List.GetKeyName(List.selectedItem));
		Assert.Equal("Maps/Map3-Stepping-Stones-300-trans", gc.mainMenuGUI.GetComponent<SelectedButtonHighlighter>().GetSelectedScrollItemIconName());
		Press(KeyCode.JoystickButton0);
		Assert.Equal(State.inGame, gc.GetState());
		Assert.Equal(1, gc.GetLevel());
		Assert.Empty(Errors());
	}

	[Fact]
	public void ArrowsHideWhileTheListMovesAndShowWhenItStops()
	{
		GameObject next = gc.mainMenuGUI.transform.Find("NextButton").gameObject, previous = gc.mainMenuGUI.transform.Find("PreviousButton").gameObject;
		ToMenuWithListReady();
		Press(KeyCode.RightArrow);
		// Both arrows are hidden right after a press, while the list is still moving.
		Assert.False(next.activeSelf || previous.activeSelf);
		Assert.True(RunUntil(List.Ready));
		Assert.True(next.activeSelf && previous.activeSelf);
	}

	[Fact]
	public void ArrowJumpUnlocksWhenTheMenuShowsAgainWithEnoughDots()
	{
		ToMenuWithListReady();
		Assert.True(Item("Arrow Jump").Find("Locked").gameObject.activeSelf);
		gc.scoreManager.totalDotsCollected = 3000;
		// Going to settings and back shows the menu again, and the locks are expected to refresh
		// then with the 3000 dots.
		Tap(gc.mainMenuGUI.transform.Find("Settings").gameObject);
		Tap(gc.settingsGUI.transform.Find("BackButton").gameObject);
		Assert.Equal(State.mainMenu, gc.GetState());
		Assert.False(Item("Arrow Jump").Find("Locked").gameObject.activeSelf);
		Assert.True(Item("Arrow Jump").Find("score-High").gameObject.activeSelf);
	}

	[Fact]
	public void LockedLevelOnlyPlaysTheFailSound()
	{
		ToMenuWithListReady();
		Press(KeyCode.RightArrow);
		Press(KeyCode.RightArrow);
		Assert.True(RunUntil(List.Ready));
		// The list is cleared so the only sound checked comes from firing on the locked entry,
		// which must leave the menu in place.
		StandIn.OneShots.Clear();
		Press(KeyCode.JoystickButton0);
		Assert.Equal(State.mainMenu, gc.GetState());
		Assert.True(StandIn.OneShots.Any(s => s.Value.name == "item_unavailable"));
	}
}
