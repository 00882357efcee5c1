// Stand-in for the Android native plug-in's in-app billing (plain stand-in for the store, which
// answers unpaid: setup succeeds, product details come back for the SKUs added, every purchase
// answers a failure and the inventory holds no purchase). Only a test may mark a SKU as bought,
// through MarkPurchasedForTest. Callbacks are answered at once, inside the call that asks.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidInAppPurchaseManager
{
	const int ResponseOk = 0;
	const int ResponseBillingUnavailable = 3;
	const int ResponseItemNotOwned = 8;

	static readonly AndroidInAppPurchaseManager instance = new AndroidInAppPurchaseManager();

	public static AndroidInAppPurchaseManager Client { get { return instance; } }
	public static AndroidInAppPurchaseManager Instance { get { return instance; } }

	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	readonly List<string> skus = new List<string>();
	readonly AndroidInventory inventory = new AndroidInventory();

	public AndroidInventory Inventory { get { return inventory; } }

	public void AddProduct(string sku)
	{
		if (!skus.Contains(sku))
			skus.Add(sku);
	}

	public void Connect()
	{
		Debug.Log("AndroidInAppPurchaseManager (stand-in): billing set up");
		Answer(ActionBillingSetupFinished, new BillingResult(ResponseOk, "Setup successful", null));
	}

	/// <summary>Fills the inventory's products with details for every SKU added.</summary>
	public void RetrieveProducDetails()
	{
		inventory.products.Clear();
		foreach (string sku in skus)
			inventory.products.Add(new GoogleProductTemplate(sku));
		Answer(ActionRetrieveProducsFinished, new BillingResult(ResponseOk, "Products retrieved", null));
	}

	public void Purchase(string sku)
	{
		Debug.Log("AndroidInAppPurchaseManager (stand-in): purchase of " + sku + " refused, nothing can be paid here");
		Answer(ActionProductPurchased, new BillingResult(ResponseBillingUnavailable, "Purchases are not available", new GooglePurchaseTemplate(sku)));
	}

	public void Consume(string sku)
	{
		GooglePurchaseTemplate bought = inventory.purchases.Find(p => p.SKU == sku);
		if (bought != null)
		{
			inventory.purchases.Remove(bought);
			Answer(ActionProductConsumed, new BillingResult(ResponseOk, "Consumed", bought));
		}
		else
			Answer(ActionProductConsumed, new BillingResult(ResponseItemNotOwned, "Item not owned", new GooglePurchaseTemplate(sku)));
	}

	/// <summary>For tests only: marks a SKU as bought (or, with false, not bought) in the inventory. Nothing in the game calls it.</summary>
	public static void MarkPurchasedForTest(string sku, bool purchased = true)
	{
		instance.inventory.purchases.RemoveAll(p => p.SKU == sku);
		if (purchased)
			instance.inventory.purchases.Add(new GooglePurchaseTemplate(sku));
	}

	static void Answer(Action<BillingResult> callback, BillingResult result)
	{
		if (callback != null)
			callback(result);
	}
}

public class AndroidInventory
{
	internal readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
	internal readonly List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	public List<GoogleProductTemplate> Products { get { return products; } }

	public bool IsProductPurchased(string sku)
	{
		return purchases.Exists(p => p.SKU == sku);
	}
}

public class BillingResult
{
	readonly int code;
	readonly string text;
	readonly GooglePurchaseTemplate bought;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
	{
		code = response;
		text = message;
		bought = purchase;
	}

	public bool IsSuccess { get { return code == 0; } }
	public bool IsFailure { get { return code != 0; } }
	public int Response { get { return code; } }
	public int response { get { return code; } }
	public string Message { get { return text; } }
	public string message { get { return text; } }
	public GooglePurchaseTemplate Purchase { get { return bought; } }
	public GooglePurchaseTemplate purchase { get { return bought; } }
}

public class GooglePurchaseTemplate
{
	public readonly string SKU;

	public GooglePurchaseTemplate(string sku) { SKU = sku; }
}

/// <summary>A product's store details; the stand-in makes the title from the SKU ("slow.down.power" gives "Slow Down Power").</summary>
public class GoogleProductTemplate
{
	public readonly string SKU;
	public readonly string Title;
	public readonly string Description;
	public readonly string LocalizedPrice;

	public GoogleProductTemplate(string sku)
	{
		SKU = sku;
		string[] words = sku.Split('.');
		for (int i = 0; i < words.Length; i++)
			if (words[i].Length > 0)
				words[i] = char.ToUpperInvariant(words[i][0]) + words[i].Substring(1);
		Title = string.Join(" ", words);
		Description = Title + " (store stand-in)";
		LocalizedPrice = "$0.99";
	}
}
