using UnityEngine;
using SmartLocalization;

/// <summary>
/// Fills the shop's scroll list with one item per product and keeps each item's owned or for-sale
/// state. It sits on the shop screen beside its ScrollListView.
/// </summary>
public class SetupShopAndItems : MonoBehaviour {

	GameController gc;
	ScrollListView scrollListView;

	/// <summary>
	/// GameController's shop clicks match these key names. The arrays run in the list's order;
	/// an item's description key is its title key with "2" added.
	/// </summary>
	private string[] itemKeyNames = {"SLOW DOWN BUTTON", "LOSE THE TAIL", "DOT PULLING POWER", "SPEED BOOSTER", "PRO PACK"};
	private string[] itemIcons = {"GUI/Items/SlowDownPowerButton", "GUI/Items/LoseTailPowerButton", "GUI/Items/DotPullingPowerButton", "GUI/Items/SpeedBoosterButton", "GUI/Items/ProPack"};
	private string[] itemTitleKeys = {"Shop_SlowDown", "Shop_LoseTail", "Shop_DotPulling", "Shop_SpeedBooster", "Shop_ValuePack"};

	private const int speedBoosterItem = 3;

	/// <summary>
	/// Adds the items on the first visit; later visits only set their texts again, so a language
	/// change or a price that came late shows.
	/// </summary>
	public void initTexts () {
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		scrollListView = GetComponent<ScrollListView>();

		bool addItems = scrollListView.GetCount() == 0;
		string ownedText = LanguageManager.Instance.GetTextValue("Shop_Owned");

		for (int i = 0; i < itemKeyNames.Length; i++) {
			string title = LanguageManager.Instance.GetTextValue(itemTitleKeys[i]);
			string description = LanguageManager.Instance.GetTextValue(itemTitleKeys[i] + "2");

			if (addItems) {
				scrollListView.AddShopItem(itemIcons[i], itemKeyNames[i], title, description, GetPrice(i), ownedText, IsOwned(i));
			} else {
				scrollListView.SetShopScrollItemTexts(i, title, description, GetPrice(i));
			}
		}

		if (addItems) {
			scrollListView.SelectItem(0, false);
		}

		UpdateItems();
	}

	/// <summary>
	/// Sets each item owned or for sale from ScoreManager's unlocked flags. GameController calls
	/// this before initTexts on the first visit, when the list is still empty.
	/// </summary>
	public void UpdateItems () {
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		scrollListView = GetComponent<ScrollListView>();
		string ownedText = LanguageManager.Instance.GetTextValue("Shop_Owned");

		for (int i = 0; i < scrollListView.GetCount(); i++) {
			scrollListView.updateShopItemOwned(i, IsOwned(i), ownedText);
			scrollListView.SetShopItemState(i, GetItemState(i));
		}
	}

	bool IsOwned (int item) {
		switch (item) {
		case 0:
			return gc.scoreManager.unlockedSlowPower;
		case 1:
			return gc.scoreManager.unlockedShortTailPower;
		case 2:
			return gc.scoreManager.unlockedDotPullingPower;
		case speedBoosterItem:
			return gc.scoreManager.unlockedSpeedBooster;
		default:
			return gc.scoreManager.unlockedProPack;
		}
	}

	ShopController.ItemState GetItemState (int item) {
		if (IsOwned(item)) {
			return ShopController.ItemState.owned;
		}
		// The pro pack already holds the speed booster, so GameController does not sell it
		// alone to a pro pack owner.
		if (item == speedBoosterItem && gc.scoreManager.unlockedProPack) {
			return ShopController.ItemState.unavailable;
		}
		return ShopController.ItemState.notOwned;
	}

	string GetPrice (int item) {
		switch (item) {
		case 0:
			return BillingManager.localizedPriceSlowDownPower;
		case 1:
			return BillingManager.localizedPriceLoseTheTail;
		case 2:
			return BillingManager.localizedPriceDotPullPow;
		case speedBoosterItem:
			return BillingManager.localizedPriceSpeedBooster;
		default:
			return BillingManager.localizedPricePowerPack;
		}
	}
}
