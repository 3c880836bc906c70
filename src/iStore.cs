/*
 * Static wrapper that routes purchases, balance reads, gives, takes and restores to the Soomla
 * store. If BuyItem throws, the progress bar is hidden and a localized error popup replaces the
 * exception.
 */
using Soomla.Store;
using System;
using UnityEngine;
using System.Linq.Expressions;
public class IStore : MonoBehaviour
{
	public static bool IsPurchased ( string id )
	{
		if ( !SoomlaStore.Initialized )
		{
			return false;
		}
		// Only a balance of exactly 1 counts as owned, and the answer is false before the store is
		// initialized; GetBalance has no such check.
		return StoreInventory.GetItemBalance ( id ) == 1 ? true : false;
	}

	public static void Buy ( string id )
	{
		try 
		{
			StoreInventory.BuyItem ( id );
		} 
		catch ( Exception ) 
		{
			Notification.Notify.HideProgressBar ();
			Notification.Notify.OpenPopUp (
				Localize.Instance.GetTextValue ( Localize.GetMemberName ( () => Messages.oops ) ),
				Localize.Instance.GetTextValue ( Localize.GetMemberName ( () => Messages.there_was_a_problem_during_purchase ) ),
				Notification.TYPE.ERROR );
		}
	}

	public static void Take ( string id, int amount )
	{
		StoreInventory.TakeItem ( id, amount );
	}

	public static void Give ( string id, int amount )
	{
		StoreInventory.GiveItem ( id, amount );
	}

	public static int GetBalance ( string id )
	{
		return StoreInventory.GetItemBalance ( id );
	}

	public static void Restore ()
	{
		// Restore event handlers are attached before the restore starts, so the started and
		// finished callbacks are in place.
		_Singleton<IStoreEvents>.Instance.InitializeRestoreTransactionEvents ();
		SoomlaStore.RestoreTransactions ();
	}
}
