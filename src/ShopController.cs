/// <summary>
/// Holds the states a shop item can be shown in, as the shop lists (ScrollListView, ShopView) use
/// them.
/// </summary>
public static class ShopController {

	public enum ItemState {owned, unavailable, notOwned, locked}
}
