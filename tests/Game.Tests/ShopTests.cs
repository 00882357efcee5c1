using System.Linq;
using UnityEngine;
using Xunit;
using State = GameController.GameState;
using static FinishedLevelTests;

/// <summary>Job 10, the shop: the parental question, the items, buying (the store stand-in answers unpaid), restoring, the in-game shop.</summary>
public class ShopTests : GameTest
{
	/// <summary>
	/// Stored before each test runs.
	/// </summary>
	public ShopTests() { PlayerPrefs.SetInt("MMScollSelection", 1); }

	/// <summary>
	/// The parental question canvas under the game controller.
	/// </summary>
	Transform Kid { get { return gc.transform.Find("Canvas-KidTest"); } }
	/// <summary>
	/// Only the active items, in list order.
	/// </summary>
	Transform[] Items { get { return gc.shopGUI.transform.Find("ScrollViewItems").Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray(); } }

	[Fact]
	public void ShopAsksTheParentalQuestionListsTheItemsAndABuyAnsweredUnpaidLeavesThemLocked()
	{
		ToMainMenu();
		TapShop();
		Assert.Equal(State.kidTest, gc.GetState());
		Assert.Equal("Please sign in first.", Label(Kid, "InfoMessageText"));
		Assert.True(RunUntil(() => gc.GetState() == State.mainMenu, 5f));	// the game signs in meanwhile
		TapShop();
		AnswerTheQuestion(right: true);
		Assert.Equal(State.shop, gc.GetState());

		Assert.Equal(new[] { "Slow Down", "Lose The Tail", "Dot Pulling", "Speed Booster", "Pro Pack" }, Items.Select(i => Label(i, "Title")));
		// Every item shows $0.99 with Buy showing and Owned hidden.
		foreach (Transform i in Items) { Assert.Equal("$0.99", Label(i, "Price")); Assert.True(i.Find("Buy").gameObject.activeSelf); Assert.False(i.Find("OwnedText").gameObject.activeSelf); }

		Tap(gc, Items[0].gameObject);
		Assert.True(StandIn.Log.Any(l => l.Contains("purchase of slow.down.power refused")));
		ScoreManager s = gc.scoreManager;
		Assert.False(s.unlockedSlowPower || s.unlockedShortTailPower || s.unlockedDotPullingPower || s.unlockedSpeedBooster || s.unlockedProPack || s.unlockedNoAds);
		Assert.True(Items[0].Find("Buy").gameObject.activeSelf);

		Tap(gc, gc.shopGUI.transform.Find("BackButton").gameObject);
		Assert.Equal(State.mainMenu, gc.GetState());
		Assert.Empty(Errors());
	}

	[Fact]
	public void ParentalQuestionShowsItsButtonsAgainAfterAnOfflineVisitAndOnlyTheRightAnswerOpensTheShop()
	{
		Persist persist = GameObject.FindWithTag("Persistant").GetComponent<Persist>();
		ToMainMenu();
		// Offline, the question shows without its number buttons and drops back to the menu.
		persist.isConnectedToInternet = false;
		TapShop();
		Assert.False(Kid.Find("NumberButtons").gameObject.activeSelf);
		Assert.True(RunUntil(() => gc.GetState() == State.mainMenu, 5f));

		persist.isConnectedToInternet = true;
		TapShop();
		// A wrong answer returns to the menu; only the right one opens the shop.
		AnswerTheQuestion(right: false);
		Assert.Equal(State.mainMenu, gc.GetState());
		TapShop();
		AnswerTheQuestion(right: true);
		Assert.Equal(State.shop, gc.GetState());
	}

	[Fact]
	public void RestorePurchasesAsksTheStoreAndAnOwnedItemUnlocksItsPowersAndRemovesTheBanner()
	{
		GTAdMobBanner banner = GameObject.FindWithTag("Persistant").GetComponent<GTAdMobBanner>();
		// Two saved games are enough for the banner to show on the menu.
		SaveGamesPlayed(2);
		ToMainMenu();
		Assert.True(banner.showing);
		AndroidInAppPurchaseManager.MarkPurchasedForTest("slow.down.power");
		try
		{
			TapShop();
			// The first visit signs in and returns to the menu.
			Assert.True(RunUntil(() => gc.GetState() == State.mainMenu, 5f));
			TapShop();
			AnswerTheQuestion(right: true);
			Assert.False(gc.scoreManager.unlockedSlowPower);

			// Restore unlocks the owned power, adds 2 bought uses and shows it as owned.
			Tap(gc, gc.shopGUI.transform.Find("RestorePurchasesButton").gameObject);
			Assert.True(gc.scoreManager.unlockedSlowPower);
			Assert.Equal(2, (int)gc.scoreManager.extraBoughtSlowPower);
			Assert.True(Items[0].Find("OwnedText").gameObject.activeSelf);
			Assert.False(gc.scoreManager.unlockedShortTailPower || gc.scoreManager.unlockedProPack);

			Tap(gc, gc.shopGUI.transform.Find("BackButton").gameObject);
			Assert.Equal(State.mainMenu, gc.GetState());
			// With a purchase owned, the banner no longer shows.
			Assert.False(banner.showing);
		}
		finally { AndroidInAppPurchaseManager.MarkPurchasedForTest("slow.down.power", false); }
	}

	[Fact]
	public void ShopPillOpensTheShopDuringPlayAndBackReturnsToTheGame()
	{
		PlaySquare(gc);
		// Running into the pill opens the shop during play, with the same five items.
		Meet(gc, Object.FindObjectOfType<ShopPill>().gameObject);
		Assert.Equal(State.shopInGame, gc.GetState());
		Assert.Equal(5, Items.Length);

		Tap(gc, gc.shopGUI.transform.Find("BackButton").gameObject);
		Assert.Equal(State.inGame, gc.GetState());
		Vector3 at = gc.snakeHead.transform.position;
		Assert.True(RunUntil(() => gc.snakeHead.transform.position != at, 6f));	// after the 3-2-1 countdown
		Assert.Empty(Errors());
	}

	[Fact]
	public void StoreButtonsAreDimmedWhileBillingIsUnavailableAndFullAgainOnceItIs()
	{
		ToMainMenu();
		UnityEngine.UI.Image[] images = new[] { gc.mainMenuGUI.transform.Find("Shop/Image"), gc.mainMenuGUIP.transform.Find("Shop/Image"), gc.shopGUI.transform.Find("RestorePurchasesButton/Image") }
			.Select(t => t.GetComponent<UnityEngine.UI.Image>()).ToArray();
		// billingReady is a private static of BillingManager, set through reflection.
		System.Reflection.FieldInfo billingReady = typeof(BillingManager).GetField("billingReady", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		billingReady.SetValue(null, false);	// the store's service is not connected
		try
		{
			// Seventy frames let the buttons dim to alpha 0.25; finally makes billing ready again.
			Frames(70);
			foreach (UnityEngine.UI.Image i in images) Assert.Equal(0.25f, i.color.a);
		}
		finally { billingReady.SetValue(null, true); }
		// Another 70 frames bring them back to full alpha.
		Frames(70);
		foreach (UnityEngine.UI.Image i in images) Assert.Equal(1f, i.color.a);
	}

	[Fact]
	public void AShopCarouselSentSeveralItemsOnShowsOnlyTheItemsRoundTheNewOne()
	{
		// The view needs Next and Previous buttons under it before it wakes.
		ShopView view = Woken<ShopView>("ShopView", v => { new GameObject("NextButton").transform.SetParent(v.transform); new GameObject("PreviousButton").transform.SetParent(v.transform); });
		GameObject[] items = Enumerable.Range(0, 8).Select(i => new GameObject("Item" + i)).ToArray();
		foreach (GameObject item in items)
		{
			// Each item gets a Buy object and an Unavailable object with a button-label Text.
			new GameObject("Buy").transform.SetParent(item.transform);
			new GameObject("Unavailable").transform.SetParent(item.transform);
			new GameObject("button-label", typeof(UnityEngine.UI.Text)).transform.SetParent(item.transform.Find("Unavailable"));
			view.AddShopItem(item);
		}
		view.Init();
		// Selecting item 5 of 0 to 7 leaves active two items on each side, cut off at the end: 3,
		// 4, 5, 6, 7.
		view.SelectItem(5);
		Assert.True(RunUntil(view.Ready, 3f));
		Assert.Equal(new[] { 3, 4, 5, 6, 7 }, Enumerable.Range(0, 8).Where(i => items[i].activeSelf));
	}

	/// <summary>
	/// Taps Shop on the portrait or landscape menu, whichever is in use.
	/// </summary>
	void TapShop() { Tap(gc, (gc.bPortrait ? gc.mainMenuGUIP : gc.mainMenuGUI).transform.Find("Shop").gameObject); }

	// The question reads "a x b = ?" or "a - b = ?"; the number buttons are named 1 to 12.
	void AnswerTheQuestion(bool right)
	{
		Assert.Equal(State.kidTest, gc.GetState());
		Assert.True(Kid.Find("NumberButtons").gameObject.activeSelf);
		string[] q = Label(Kid, "QuestionText").Split(' ');
		// From "3 x 4 = ?" the answer is 12; from "7 - 2 = ?" it is 5.
		int a = int.Parse(q[0]), b = int.Parse(q[2]), answer = q[1] == "x" ? a * b : a - b;
		// A wrong tap uses answer % 12 + 1, which always differs from the answer: 12 gives 1 and 5
		// gives 6.
		Tap(gc, Kid.Find("NumberButtons/" + (right ? answer : answer % 12 + 1)).gameObject);
	}
}
