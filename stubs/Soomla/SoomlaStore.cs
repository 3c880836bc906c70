// Stand-in for the Soomla store's front (namespace Soomla.Store): SoomlaStore (initialising with
// the game's IStoreAssets, the market, restoring), StoreInfo (the items by id), StoreInventory
// (balances, giving, taking, buying) and StoreEvents. There is no market here: a real-money
// purchase answers unpaid, so it is cancelled, and restoring finds nothing paid. The market's
// answers come 1 s (unscaled) later, as after the market's own dialog.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action OnRestoreTransactionsStarted = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
		public static Action<int> OnUnexpectedStoreError = delegate { };
	}

	public static class StoreInfo
	{
		static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
		static readonly Dictionary<string, PurchasableVirtualItem> byProductId = new Dictionary<string, PurchasableVirtualItem>();

		internal static void SetStoreAssets(IStoreAssets assets)
		{
			items.Clear();
			byProductId.Clear();
			foreach (VirtualCurrency c in assets.GetCurrencies()) items[c.ID] = c;
			foreach (VirtualCurrencyPack p in assets.GetCurrencyPacks()) Add(p);
			foreach (VirtualGood g in assets.GetGoods()) Add(g);
		}

		static void Add(PurchasableVirtualItem item)
		{
			items[item.ID] = item;
			PurchaseWithMarket market = item.PurchaseType as PurchaseWithMarket;
			if (market != null) byProductId[market.ProductId] = item;
		}

		public static VirtualItem GetItemByItemId(string itemId)
		{
			VirtualItem item;
			if (itemId != null && items.TryGetValue(itemId, out item)) return item;
			throw new VirtualItemNotFoundException("itemId", itemId);
		}

		internal static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
		{
			PurchasableVirtualItem item;
			if (productId != null && byProductId.TryGetValue(productId, out item)) return item;
			throw new VirtualItemNotFoundException("productId", productId);
		}
	}

	public static class StoreInventory
	{
		public static int GetItemBalance(string itemId)
		{
			return StoreInfo.GetItemByItemId(itemId).GetBalance();
		}

		public static void GiveItem(string itemId, int amount)
		{
			StoreInfo.GetItemByItemId(itemId).Give(amount);
		}

		public static void TakeItem(string itemId, int amount)
		{
			StoreInfo.GetItemByItemId(itemId).Take(amount);
		}

		public static void BuyItem(string itemId)
		{
			BuyItem(itemId, string.Empty);
		}

		public static void BuyItem(string itemId, string payload)
		{
			PurchasableVirtualItem item = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);
			item.Buy(payload);
		}
	}

	public static class SoomlaStore
	{
		public static bool Initialized { get; private set; }

		public static bool Initialize(IStoreAssets storeAssets)
		{
			if (Initialized)
			{
				Debug.Log("SoomlaStore is already initialized.");
				return false;
			}
			StoreInfo.SetStoreAssets(storeAssets);
			Initialized = true;
			StoreEvents.OnSoomlaStoreInitialized();
			return true;
		}

		// The market finds no payment: the purchase is cancelled.
		public static void BuyMarketItem(string productId, string payload)
		{
			PurchasableVirtualItem item = StoreInfo.GetPurchasableItemWithProductId(productId);
			Debug.Log("Market: purchase of " + productId + " not paid");
			MarketAnswer.Later(() =>
			{
				Debug.Log("Market: purchase of " + productId + " cancelled");
				StoreEvents.OnMarketPurchaseCancelled(item);
			});
		}

		// The market holds no paid purchase, so there is nothing to restore; the query itself works.
		public static void RestoreTransactions()
		{
			StoreEvents.OnRestoreTransactionsStarted();
			MarketAnswer.Later(() =>
			{
				Debug.Log("Market: no purchases to restore");
				StoreEvents.OnRestoreTransactionsFinished(true);
			});
		}
	}

	// The hidden object that delivers the market's answers after its delay.
	class MarketAnswer : MonoBehaviour
	{
		const float Delay = 1f;
		static MarketAnswer runner;
		readonly List<KeyValuePair<float, Action>> pending = new List<KeyValuePair<float, Action>>();

		public static void Later(Action answer)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("SoomlaMarket");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<MarketAnswer>();
			}
			runner.pending.Add(new KeyValuePair<float, Action>(Delay, answer));
		}

		void Update()
		{
			for (int i = 0; i < pending.Count; i++)
			{
				pending[i] = new KeyValuePair<float, Action>(pending[i].Key - Time.unscaledDeltaTime, pending[i].Value);
			}
			List<KeyValuePair<float, Action>> due = pending.FindAll(p => p.Key <= 0f);
			pending.RemoveAll(p => p.Key <= 0f);
			foreach (KeyValuePair<float, Action> p in due) p.Value();
		}
	}
}
