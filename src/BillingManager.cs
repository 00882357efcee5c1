/*
 * Connects the game to Android in-app billing, keeps shop texts and prices for six products, and
 * tells the GameController which products the player owns. init registers the product IDs,
 * subscribes the static purchase, consume and setup handlers, then connects. A successful setup
 * sets billingReady and requests product details, whose handler fills the title, description and
 * price fields and reports owned items. Buy starts a purchase and a 10-second justBoughtItem
 * window, and a successful purchase reaches GameController.Purchased through UnlockProducts.
 * Update runs two timers every frame and, about once a second, enables or disables the shop
 * buttons from billingReady and tracks whether the game is in a menu or shop state.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class BillingManager : MonoBehaviour {

	/// <summary>
	/// Found by the GameController tag in init, or later in Update if still null. The static
	/// handlers cannot use it and look the controller up again themselves.
	/// </summary>
	private GameController gc;
	private bool initialisedBillingManager = false;

	/// <summary>
	/// Static, so shared by every instance; only a successful OnBillingConnected sets it, and
	/// nothing here resets it.
	/// </summary>
	private static bool billingReady = false;	//	service is connected?

	/// <summary>
	/// updateTime starts at zero, so the first Update runs the throttled block at once; after that
	/// it runs about once per updateInterval.
	/// </summary>
	private static float updateInterval = 1.0f;
	private float updateTime = 0.0f;

	public bool enableShopInEditorForDebug = true;


	/// <summary>
	/// Titles and descriptions start empty until initLocalItemTexts fills them from localization.
	/// OnRetrieveProductsFinised later overwrites them, plus the prices, with store data, so prices
	/// stay empty until that call succeeds.
	/// </summary>
	[HideInInspector]	public static string localizedTitleSlowDownPower = string.Empty;
	[HideInInspector]	public static string localizedDescSlowDownPower = string.Empty;
	[HideInInspector]	public static string localizedPriceSlowDownPower = string.Empty;

	[HideInInspector]	public static string localizedTitleLoseTheTail = string.Empty;
	[HideInInspector]	public static string localizedDescLoseTheTail = string.Empty;
	[HideInInspector]	public static string localizedPriceLoseTheTail = string.Empty;

	[HideInInspector]	public static string localizedTitleDotPullPow = string.Empty;
	[HideInInspector]	public static string localizedDescDotPullPow = string.Empty;
	[HideInInspector]	public static string localizedPriceDotPullPow = string.Empty;

	[HideInInspector]	public static string localizedTitlePowerPack = string.Empty;
	[HideInInspector]	public static string localizedDescPowerPack = string.Empty;
	[HideInInspector]	public static string localizedPricePowerPack = string.Empty;

	[HideInInspector]	public static string localizedTitleSpeedBooster = string.Empty;
	[HideInInspector]	public static string localizedDescSpeedBooster = string.Empty;
	[HideInInspector]	public static string localizedPriceSpeedBooster = string.Empty;

	[HideInInspector]	public static string localizedTitleSpecialOfferPowerPack = string.Empty;
	[HideInInspector]	public static string localizedDescSpecialOfferPowerPack = string.Empty;
	[HideInInspector]	public static string localizedPriceSpecialOfferPowerPack = string.Empty;

	/// <summary>
	/// Product IDs passed to the billing client and compared with each store SKU in
	/// OnRetrieveProductsFinised.
	/// </summary>
	[HideInInspector]	public static ObscuredString SLOW_DOWN = (ObscuredString)"slow.down.power";
	[HideInInspector]	public static ObscuredString SHORT_TAIL = (ObscuredString)"short.tail.power";
	[HideInInspector]	public static ObscuredString DOT_PULLING_POWER = (ObscuredString)"magnetic.dots.power";
	[HideInInspector]	public static ObscuredString POWER_PACK = (ObscuredString)"power.pack.set";
	[HideInInspector]	public static ObscuredString SPEED_BOOSTER = (ObscuredString)"speed.booster";
	[HideInInspector]	public static ObscuredString SPECIAL_OFFER_PROPACK = (ObscuredString)"special.power.pack.set";
	
	/// <summary>
	/// Set by Buy and cleared by Update when the announcePurchaseResult countdown ends.
	/// </summary>
	public static bool justBoughtItem = false;


	private bool slowAndShrinkOwned = false;
	private bool serviceRunning = false;
	private bool buyWhenConnected = false;

	public delegate void BillingCallback();
	protected BillingCallback buyCompleteCallback;


	public void init()
	{
		// Repeated calls return here, so products are added and handlers subscribed only once.
		if(initialisedBillingManager == true)
		{
			return;
		}

		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();


		initLocalItemTexts();

		// Products are registered and handlers subscribed before Connect, so the setup-finished
		// event already has a listener when the connection completes.
		AndroidInAppPurchaseManager.Client.AddProduct(SLOW_DOWN);
		AndroidInAppPurchaseManager.Client.AddProduct(SHORT_TAIL);
		AndroidInAppPurchaseManager.Client.AddProduct(DOT_PULLING_POWER);
		AndroidInAppPurchaseManager.Client.AddProduct(SPEED_BOOSTER);
		AndroidInAppPurchaseManager.Client.AddProduct(POWER_PACK);
		AndroidInAppPurchaseManager.Client.AddProduct(SPECIAL_OFFER_PROPACK);

		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

		AndroidInAppPurchaseManager.Client.Connect();


		initialisedBillingManager = true;
		initIAPManagerAfterBilling = 0.1f;
	}

	public bool IsInitialised()
	{
		return initialisedBillingManager;
	}

	private float initIAPManagerAfterBilling = 0.0f;
	private float announcePurchaseResult = 0.0f;
	private string boughtResultString = "";
	private float boughtMessageTime = 0.0f;
	void Update()
	{
		// Zero means idle. Example: Buy sets 10, and each frame subtracts deltaTime; at 60 fps the
		// value drops below zero after about 600 frames, and justBoughtItem is cleared.
		if(announcePurchaseResult != 0.0f)
		{
			announcePurchaseResult -= Time.deltaTime;
			if(announcePurchaseResult < 0.0f)
			{
				announcePurchaseResult = 0.0f;
				justBoughtItem = false;
			}
		}

		// Countdown started by AnnounceMessageInMainMenu. An inTime of zero is never shown; a
		// negative one is announced on the next frame because the value is already at or below
		// zero.
		if(boughtMessageTime != 0.0f)
		{
			boughtMessageTime -= Time.deltaTime;
			if(boughtMessageTime <= 0.0f)
			{
				boughtMessageTime = 0.0f;
				gc.AnnounceMessage(boughtResultString, false);
			}
		}

		// Everything below this return runs only once per interval; the two timers above run every
		// frame.
		updateTime -= Time.deltaTime;
		
		if(updateTime > 0.0f) {
			return;
		}
		
		// Looked up before the init check, so gc is set even when init has not been called.
		if(gc == null)
		{
			gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		}

		updateTime = updateInterval;

		if(initialisedBillingManager == false)
		{
			return;
		}

		// Checked on every throttled pass, so the buttons follow billingReady within about a
		// second after setup finishes.
		if(billingReady == true)
		{
			gc.EnableBillingButtons();
		}
		else
		{
			gc.DisableBillingButtons();
		}

		if(initialisedBillingManager == true)
		{
			// serviceRunning becomes true in mainMenu, shop or shopInGame and false in any other
			// state. It changes at most once per interval.
			if(serviceRunning == true)
			{
				if(gc.GetState() != GameController.GameState.mainMenu)
				{
					if(gc.GetState() != GameController.GameState.shop &&
					   gc.GetState() != GameController.GameState.shopInGame)
					{
						serviceRunning = false;
					}
				}
			}
			else
			{
				if(gc.GetState() == GameController.GameState.mainMenu ||
				   gc.GetState() == GameController.GameState.shop ||
				   gc.GetState() == GameController.GameState.shopInGame)
				{
					serviceRunning = true;
				}
			}
		}
	}


	/// <summary>
	/// Localized fallback titles and descriptions for five products, shown until the store details
	/// replace them.
	/// </summary>
	public void initLocalItemTexts()
	{
		localizedTitleSlowDownPower = SmartLocalization.LanguageManager.Instance.GetTextValue("Shop_SlowDown");
		localizedDescSlowDownPower = SmartLocalization.LanguageManager.Instance.GetTextValue("Shop_SlowDown2");

		localizedTitleLoseTheTail = SmartLocalization.LanguageManager.Instance.GetTextValue("Shop_LoseTail");
		localizedDescLoseTheTail = SmartLocalization.LanguageManager.Instance.GetTextValue("Shop_LoseTail2");

		localizedTitleSpeedBooster = SmartLocalization.LanguageManager.Instance.GetTextValue("Shop_SpeedBooster");
		localizedDescSpeedBooster = SmartLocalization.LanguageManager.Instance.GetTextValue("Shop_SpeedBooster2");

		localizedTitleDotPullPow = SmartLocalization.LanguageManager.Instance.GetTextValue("Shop_DotPulling");
		localizedDescDotPullPow = SmartLocalization.LanguageManager.Instance.GetTextValue("Shop_DotPulling2");
		
		localizedTitlePowerPack = SmartLocalization.LanguageManager.Instance.GetTextValue("Shop_ValuePack");
		localizedDescPowerPack = SmartLocalization.LanguageManager.Instance.GetTextValue("Shop_ValuePack2");
	}

	/// <summary>
	/// Writes false to six ObscuredPrefs boolean keys.
	/// </summary>
	public void ClearPurchaseData()
	{
		ObscuredPrefs.SetBool("smsdnioe30", false);
		ObscuredPrefs.SetBool("smsdnioe31", false);
		ObscuredPrefs.SetBool("smsdnioe34", false);
		ObscuredPrefs.SetBool("smsdnioe33", false);
		ObscuredPrefs.SetBool("smsdnioe36", false);
		ObscuredPrefs.SetBool("smsdnioe35", false);
	}

	/// <summary>
	/// Subscribes before requesting, so the result reaches OnRetrieveProductsFinised, which then
	/// unsubscribes itself. Products the inventory marks as owned are reported with Purchased(id,
	/// true).
	/// </summary>
	public void RestorePurchases()
	{
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
		AndroidInAppPurchaseManager.Instance.RetrieveProducDetails();
	}


	/// <summary>
	/// The justBoughtItem window starts before the purchase call and runs for 10 seconds whatever
	/// the result.
	/// </summary>
	public void Buy(ObscuredString itemIDString)
	{
		announcePurchaseResult = 10.0f;
		justBoughtItem = true;
		AndroidInAppPurchaseManager.Client.Purchase(itemIDString);
	}

	public bool available()
	{
		return billingReady;
	}

	#region Old BillingManager

	public static void purchase(string SKU) {
		AndroidInAppPurchaseManager.Instance.Purchase(SKU);
	}

	public static void consume(string SKU) {
		AndroidInAppPurchaseManager.Instance.Consume(SKU);
	}

	private static bool _isInited = false;
	public static bool isInited {
		get {
			return _isInited;
		}
	}

	static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
		UnlockProducts(purchase.SKU);
	}

	static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
	}
	
	/// <summary>
	/// Success goes through OnProcessingPurchasedProduct and UnlockProducts to Purchased(SKU,
	/// false). Failure shows a native dialog with the response code and message.
	/// </summary>
	static void OnProductPurchased(BillingResult result) {
		if(result.IsSuccess) {
			OnProcessingPurchasedProduct(result.Purchase);
		} else {
			AndroidMessage.Create("Sorry, couldn't buy the item: ", result.Response.ToString() + " " + result.Message);
		}
	}
	
	static void OnProductConsumed(BillingResult result) {

		if(result.IsSuccess) {
			OnProcessingConsumeProduct(result.purchase);
		} else {
		}
	}

	/// <summary>
	/// Unsubscribes first, so a later setup event does not run this again. Only success sets
	/// billingReady and chains the product-details request.
	/// </summary>
	static void OnBillingConnected(BillingResult result) {
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		if(result.IsSuccess) {
			billingReady = true;
			
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
			AndroidInAppPurchaseManager.Instance.RetrieveProducDetails();
		}
	}
	
	/// <summary>
	/// Unsubscribes itself, so each RestorePurchases or setup request gets one callback.
	/// </summary>
	static void OnRetrieveProductsFinised(BillingResult result) {

		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		if(result.IsSuccess) {
			_isInited = true;			
			
			GameController gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();


			// Each product is compared with all six IDs. A match replaces its title, description
			// and price with store values and, if the product is owned, calls Purchased with true
			// rather than the false used for a fresh purchase.
			foreach (GoogleProductTemplate p in AndroidInAppPurchaseManager.Instance.Inventory.Products)
			{
				if((ObscuredString)p.SKU == SLOW_DOWN)
				{
					localizedTitleSlowDownPower = p.Title;
					localizedDescSlowDownPower = p.Description;
					localizedPriceSlowDownPower = p.LocalizedPrice;

					if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(SLOW_DOWN)) {
						gc.Purchased(SLOW_DOWN, true);
					}
				}

				if((ObscuredString)p.SKU == SHORT_TAIL)
				{
					localizedTitleLoseTheTail = p.Title;
					localizedDescLoseTheTail = p.Description;
					localizedPriceLoseTheTail = p.LocalizedPrice;

					if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(SHORT_TAIL)) {
						gc.Purchased(SHORT_TAIL, true);
					}
				}

				if((ObscuredString)p.SKU == SPEED_BOOSTER)
				{
					localizedTitleSpeedBooster = p.Title;
					localizedDescSpeedBooster = p.Description;
					localizedPriceSpeedBooster = p.LocalizedPrice;
					
					if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(SPEED_BOOSTER)) {
						gc.Purchased(SPEED_BOOSTER, true);
					}
				}

				if((ObscuredString)p.SKU == DOT_PULLING_POWER)
				{
					localizedTitleDotPullPow = p.Title;
					localizedDescDotPullPow = p.Description;
					localizedPriceDotPullPow = p.LocalizedPrice;
					
					if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(DOT_PULLING_POWER)) {
						gc.Purchased(DOT_PULLING_POWER, true);
					}
				}

				if((ObscuredString)p.SKU == POWER_PACK)
				{
					localizedTitlePowerPack = p.Title;
					localizedDescPowerPack = p.Description;
					localizedPricePowerPack = p.LocalizedPrice;
					
					if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(POWER_PACK)) {
						gc.Purchased(POWER_PACK, true);
					}
				}

				if((ObscuredString)p.SKU == SPECIAL_OFFER_PROPACK)
				{
					localizedTitleSpecialOfferPowerPack = p.Title;
					localizedDescSpecialOfferPowerPack = p.Description;
					localizedPriceSpecialOfferPowerPack = p.LocalizedPrice;
					
					if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(SPECIAL_OFFER_PROPACK)) {
						gc.Purchased(SPECIAL_OFFER_PROPACK, true);
					}
				}

				updateProductLocals = true;
			}
		} else if(result.IsFailure) {

			// On failure, the response code and message are sent as an Analytics custom event.
			string eventName = "OnRetrieveProductsFinised failed";
			Dictionary<string,object> eventParams = new Dictionary<string, object>();
			eventParams.Add("response", result.response.ToString());
			eventParams.Add("result message", result.message);
			Analytics.CustomEvent(eventName, eventParams);
		}
	}
	
	/// <summary>
	/// Looks up the GameController by tag on every call, because static handlers cannot reach the
	/// gc field.
	/// </summary>
	static void UnlockProducts(string productIdentifier) {
		GameController gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		gc.Purchased(productIdentifier, false);
	}

	private static bool updateProductLocals = false;
	
	#endregion
	/// <summary>
	/// Stores a message for Update to announce after inTime seconds; a later call replaces any
	/// pending message and restarts its delay.
	/// </summary>
	public void AnnounceMessageInMainMenu(string message, float inTime)
	{
		boughtResultString = message;
		boughtMessageTime = inTime;
	}
}
