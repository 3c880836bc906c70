/*
 * Store catalogue passed to SoomlaStore.Initialize. It holds one currency with item ID "vc", a
 * market pack adding 1000 units, a market lifetime good, fifteen characters at 25 units and two
 * levels at 250. The Get methods return these static objects as the arrays the store reads.
 */
using System;
using Soomla.Store;
public class IStoreCredits : IStoreAssets
{
	/// <summary>
	/// Item ID "vc" must equal IStoreIDS.VIRTUAL_CURRENCY and the currency ID in every
	/// PurchaseWithVirtualItem below, because balances are looked up by that string.
	/// </summary>
	public static VirtualCurrency VIRTUAL_CURRENCY = new VirtualCurrency (
		"Crrency",
		string.Empty,
		"vc"
	);

	/// <summary>
	/// Item ID equals IStoreIDS.BUY_1000_STAR, and the market product ID is BUILD_ID followed by
	/// it. Each purchase adds 1000 units of "vc".
	/// </summary>
	public static VirtualCurrencyPack BUY_STAR = new VirtualCurrencyPack (
		"1000 Rubies",
		"Get 1000 Rubies",
		".1000stars",
		1000,
		"vc",
		new PurchaseWithMarket (
			IStoreIDS.BUILD_ID+ ".1000stars",
			0.99d
		) 
	);

	//NON Consumable
	public static VirtualGood NO_ADS_LTVG = new LifetimeVG (
		"No Ads",
		"No More Ads!",
		".removead",
		new PurchaseWithMarket (
			IStoreIDS.BUILD_ID+ ".removead",
			0.99d
		)
	);

	#region Characters
	/// <summary>
	/// Item IDs char0 to char14 match IStoreIDS.CHAR_0 to CHAR_14. Each costs 25 of "vc", and as
	/// lifetime goods a balance of 1 is what IStore.IsPurchased reads as owned.
	/// </summary>
	public static VirtualGood C_0 = new LifetimeVG (
		"Char",
		string.Empty,
		"char0",
		new PurchaseWithVirtualItem (
			"vc",
			25
		)
	);

	public static VirtualGood C_1 = new LifetimeVG (
		"Char",
		string.Empty,
		"char1",
		new PurchaseWithVirtualItem (
			"vc",
			25
		)
	);

	public static VirtualGood C_2 = new LifetimeVG (
		"Char",
		string.Empty,
		"char2",
		new PurchaseWithVirtualItem (
			"vc",
			25
		)
	);

	public static VirtualGood C_3 = new LifetimeVG (
		"Char",
		string.Empty,
		"char3",
		new PurchaseWithVirtualItem (
			"vc",
			25
		)
	);

	public static VirtualGood C_4 = new LifetimeVG (
		"Char",
		string.Empty,
		"char4",
		new PurchaseWithVirtualItem (
			"vc",
			25
		)
	);

	public static VirtualGood C_5 = new LifetimeVG (
		"Char",
		string.Empty,
		"char5",
		new PurchaseWithVirtualItem (
			"vc",
			25
		)
	);

	public static VirtualGood C_6 = new LifetimeVG (
		"Char",
		string.Empty,
		"char6",
		new PurchaseWithVirtualItem (
			"vc",
			25
		)
	);

	public static VirtualGood C_7 = new LifetimeVG (
		"Char",
		string.Empty,
		"char7",
		new PurchaseWithVirtualItem (
			"vc",
			25
		)
	);

	public static VirtualGood C_8 = new LifetimeVG (
		"Char",
		string.Empty,
		"char8",
		new PurchaseWithVirtualItem (
			"vc",
			25
		)
	);

	public static VirtualGood C_9 = new LifetimeVG (
		"Char",
		string.Empty,
		"char9",
		new PurchaseWithVirtualItem (
			"vc",
			25
		)
	);

	public static VirtualGood C_10 = new LifetimeVG (
		"Char",
		string.Empty,
		"char10",
		new PurchaseWithVirtualItem (
			"vc",
			25
		)
	);

	public static VirtualGood C_11 = new LifetimeVG (
		"Char",
		string.Empty,
		"char11",
		new PurchaseWithVirtualItem (
			"vc",
			25
		)
	);

	public static VirtualGood C_12 = new LifetimeVG (
		"Char",
		string.Empty,
		"char12",
		new PurchaseWithVirtualItem (
			"vc",
			25
		)
	);

	public static VirtualGood C_13 = new LifetimeVG (
		"Char",
		string.Empty,
		"char13",
		new PurchaseWithVirtualItem (
			"vc",
			25
		)
	);

	public static VirtualGood C_14 = new LifetimeVG (
		"Char",
		string.Empty,
		"char14",
		new PurchaseWithVirtualItem (
			"vc",
			25
		)
	);
	#endregion

	#region Levels

	/// <summary>
	/// Both level items cost 250 of "vc", and their IDs match IStoreIDS.OCTAGON and RECTANGLE.
	/// </summary>
	public static VirtualGood OCTAGON = new LifetimeVG (
		"Level 2",
		"Play this level now!",
		"Octagon",
		new PurchaseWithVirtualItem (
			"vc",
			250
		)
	);

	public static VirtualGood RECTANGLE = new LifetimeVG (
		"Level 3",
		"Play this level now!",
		"Rectangle",
		new PurchaseWithVirtualItem (
			"vc",
			250
		)
	);

	#endregion

	public int GetVersion ()
	{
		// Catalogue version for the store; raise it when these definitions change so the stored
		// metadata is reloaded.
		return 3;
	}

	public VirtualCurrency[] GetCurrencies ()
	{
		return new VirtualCurrency[] { VIRTUAL_CURRENCY };
	}

	public VirtualGood[] GetGoods ()
	{
		// A good reaches the store only through this array; the list is the remove-ads good, the
		// fifteen characters and the two levels.
		return new VirtualGood[] { NO_ADS_LTVG,C_0,C_1,C_2,C_3,C_4,C_5,C_6,C_7,C_8,C_9,C_10,C_11,C_12,C_13,C_14,OCTAGON,RECTANGLE};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks ()
	{
		return new VirtualCurrencyPack[] { BUY_STAR };
	}


	public VirtualCategory[] GetCategories ()
	{
		return new VirtualCategory[]{ };
	}
}
