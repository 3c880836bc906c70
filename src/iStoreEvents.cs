/*
 * Subscribes to Soomla store events in Start, before initializing the store with IStoreCredits, so
 * the initialized handler is attached when it fires. The handlers drive notifications: the
 * progress bar appears when the remove-ads purchase or a restore starts and hides on purchase,
 * cancel, error or restore end, followed by a localized popup. Initialization also starts ads
 * unless removed and asks PlayerPurchaseManager to check its player. Restore handlers are attached
 * separately through InitializeRestoreTransactionEvents, which IStore.Restore calls.
 */
using System.Collections;
using Soomla.Store;
using UnityEngine;
public class IStoreEvents : MonoBehaviour
{
	/// <summary>
	/// Static, so the restore handlers are attached once across all instances; attaching them twice
	/// would run each popup twice.
	/// </summary>
	private static bool isRestoreTransactionInitialized = false;
	private void Start ()
	{
		StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
		StoreEvents.OnItemPurchaseStarted += OnItemPurchaseStarted;
		StoreEvents.OnItemPurchased += OnItemPurchased;
		StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
		StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;

		StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;

		if ( !SoomlaStore.Initialized ) {
			SoomlaStore.Initialize ( new IStoreCredits() );
		}
	}

	private IEnumerator InitStuffs () 
	{
		yield return new WaitForEndOfFrame ();
	}

	public void InitializeRestoreTransactionEvents ()
	{
		if ( !isRestoreTransactionInitialized )
		{
			isRestoreTransactionInitialized = true;
			StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
			StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
		}
	}

	void OnSoomlaStoreInitialized ()
	{
		// Ads are initialized only while they have not been removed.
		if ( !GlobalData.IsAdRemoved () ) {
			AdService.Init ();
		}

		if ( PlayerPurchaseManager.Instance != null )
		{
			PlayerPurchaseManager.Instance.CheckToShowPlayer ();
		}
	}

	void OnItemPurchaseStarted ( PurchasableVirtualItem pv )
	{
		// Only the remove-ads purchase shows the progress bar; pack and virtual-currency purchases
		// do not.
		if ( pv.ID == IStoreIDS.REMOVE_AD )
		{
			Notification.Notify.ShowProgressBar ( ( bool isShowing ) =>
				{ }
			);
		}
	}

	void OnItemPurchased ( PurchasableVirtualItem pv, string s )
	{
		// Hidden for every purchase, including those that never showed the bar.
		Notification.Notify.HideProgressBar ();
		if ( pv.ID == IStoreIDS.REMOVE_AD )
		{
			GlobalData.CheckToRemoveAd ();
			Notification.Notify.OpenPopUp (
				Localize.Instance.GetTextValue ( Localize.GetMemberName ( () => Messages.congratulation ) ),
				Localize.Instance.GetTextValue ( Localize.GetMemberName ( () => Messages.removed_all_ad ) ),
				Notification.TYPE.SUCCESS );
		}
		else
		{
			if ( pv.ID == IStoreIDS.BUY_1000_STAR )
			{
			}
			Notification.Notify.OpenPopUp (
				Localize.Instance.GetTextValue ( Localize.GetMemberName ( () => Messages.congratulation ) ),
				Localize.Instance.GetTextValue ( Localize.GetMemberName ( () => Messages.successfully_purchased ) ),
				Notification.TYPE.SUCCESS );
		}
	}

	void OnRestoreTransactionsStarted ()
	{
		Notification.Notify.ShowProgressBar ( ( bool isShowing ) =>
			{ }
		);
	}

	void OnMarketPurchaseCancelled ( PurchasableVirtualItem pv )
	{
		Notification.Notify.HideProgressBar ();
		// Same message pair as the one shown by IStore.Buy when BuyItem throws.
		Notification.Notify.OpenPopUp (
			Localize.Instance.GetTextValue ( Localize.GetMemberName ( () => Messages.oops ) ),
			Localize.Instance.GetTextValue ( Localize.GetMemberName ( () => Messages.there_was_a_problem_during_purchase ) ),
			Notification.TYPE.ERROR );
	}

	void OnRestoreTransactionsFinished ( bool success )
	{
		Notification.Notify.HideProgressBar ();
		// The flag chooses between the restored-items popup and the restore-problem popup.
		if ( success )
		{
			Notification.Notify.OpenPopUp (
				Localize.Instance.GetTextValue ( Localize.GetMemberName ( () => Messages.congratulation ) ),
				Localize.Instance.GetTextValue ( Localize.GetMemberName ( () => Messages.restored_all_items ) ),
				Notification.TYPE.SUCCESS );
		}
		else
		{
			Notification.Notify.OpenPopUp (
				Localize.Instance.GetTextValue ( Localize.GetMemberName ( () => Messages.oops ) ),
				Localize.Instance.GetTextValue ( Localize.GetMemberName ( () => Messages.there_was_a_problem_during_restore_purchase ) ),
				Notification.TYPE.ERROR );
		}
	}

	void OnUnexpectedStoreError ( int error )
	{
		Notification.Notify.HideProgressBar ();
		// Any store error code gets the same purchase-problem popup.
		Notification.Notify.OpenPopUp (
			Localize.Instance.GetTextValue ( Localize.GetMemberName ( () => Messages.oops ) ),
			Localize.Instance.GetTextValue ( Localize.GetMemberName ( () => Messages.there_was_a_problem_during_purchase ) ),
			Notification.TYPE.ERROR );
	}

	private void OnCurrencyBalanceChanged ( VirtualCurrency virtualCurrency, int balance, int amountAdded )
	{ }
}
