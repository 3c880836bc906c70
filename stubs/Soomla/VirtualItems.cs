// Stand-in for the Soomla store's item model (namespace Soomla.Store): virtual items with their
// balances kept in Soomla.KeyValueStorage, the currency (every change fires
// StoreEvents.OnCurrencyBalanceChanged), currency packs, lifetime goods (balance 0 or 1), and the
// two ways to pay: with a virtual item (really takes the price, throws InsufficientFundsException
// when short) and with the market (real money, handed to SoomlaStore.BuyMarketItem).
using System;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string lookupBy, string lookupVal)
			: base("Virtual item was not found when searching with " + lookupBy + "=" + lookupVal) { }
	}

	public class InsufficientFundsException : Exception
	{
		public InsufficientFundsException(string itemId)
			: base("You tried to buy with itemId: " + itemId + " but you don't have enough funds to buy it.") { }
	}

	public abstract class VirtualItem : SoomlaEntity
	{
		protected VirtualItem(string name, string description, string itemId)
			: base(name, description, itemId) { }

		public virtual int GetBalance()
		{
			int balance;
			return int.TryParse(KeyValueStorage.GetValue("balance." + ID), out balance) ? balance : 0;
		}

		public virtual int Give(int amount) { return ChangeBalance(amount); }

		public virtual int Take(int amount) { return ChangeBalance(-amount); }

		// Balances never go below zero; the change actually made is reported.
		protected int ChangeBalance(int delta)
		{
			int old = GetBalance();
			int balance = Math.Max(0, old + delta);
			KeyValueStorage.SetValue("balance." + ID, balance.ToString());
			BalanceChanged(balance, balance - old);
			return balance;
		}

		protected virtual void BalanceChanged(int balance, int amountAdded) { }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId)
			: base(name, description, itemId) { }

		protected override void BalanceChanged(int balance, int amountAdded)
		{
			StoreEvents.OnCurrencyBalanceChanged(this, balance, amountAdded);
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
			PurchaseType.AssociatedItem = this;
		}

		public void Buy(string payload)
		{
			if (!CanBuy()) return;
			PurchaseType.Buy(payload);
		}

		protected virtual bool CanBuy() { return true; }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount,
			string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}

		// A pack has no balance of its own: giving or taking it moves its currency.
		public override int GetBalance() { return 0; }

		public override int Give(int amount)
		{
			return StoreInfo.GetItemByItemId(CurrencyItemId).Give(CurrencyAmount * amount);
		}

		public override int Take(int amount)
		{
			return StoreInfo.GetItemByItemId(CurrencyItemId).Take(CurrencyAmount * amount);
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	// Owned once and for ever: the balance is 0 or 1, and an owned one can't be bought again.
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }

		public override int Give(int amount)
		{
			return amount > 0 && GetBalance() < 1 ? ChangeBalance(1) : GetBalance();
		}

		public override int Take(int amount)
		{
			return amount > 0 && GetBalance() > 0 ? ChangeBalance(-GetBalance()) : GetBalance();
		}

		protected override bool CanBuy() { return GetBalance() < 1; }
	}

	// The game declares no categories; only the type is needed.
	public class VirtualCategory
	{
	}

	public abstract class PurchaseType
	{
		public PurchasableVirtualItem AssociatedItem;

		public abstract void Buy(string payload);
	}

	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string TargetItemId;
		public int Amount;

		public PurchaseWithVirtualItem(string targetItemId, int amount)
		{
			TargetItemId = targetItemId;
			Amount = amount;
		}

		public override void Buy(string payload)
		{
			StoreEvents.OnItemPurchaseStarted(AssociatedItem);
			VirtualItem item = StoreInfo.GetItemByItemId(TargetItemId);
			if (item.GetBalance() < Amount)
			{
				throw new InsufficientFundsException(TargetItemId);
			}
			item.Take(Amount);
			AssociatedItem.Give(1);
			StoreEvents.OnItemPurchased(AssociatedItem, payload);
		}
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public string ProductId;

		public PurchaseWithMarket(string productId, double price)
		{
			ProductId = productId;
		}

		public override void Buy(string payload)
		{
			StoreEvents.OnItemPurchaseStarted(AssociatedItem);
			SoomlaStore.BuyMarketItem(ProductId, payload);
		}
	}
}
