/*
 * Rewards an offer the player has completed. The caller sets CURRENT_OFFER and calls
 * DoCelebration, which records the offer as done and pays its rubies with the home screen's
 * celebration.
 */
using UnityEngine;

public class IncentiveService
{
	public enum OFFERS
	{
		FACEBOOK_INVITE
	}

	private static IncentiveService instance;

	public static IncentiveService Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new IncentiveService();
			}
			return instance;
		}
	}

	public OFFERS CURRENT_OFFER;

	public void DoCelebration()
	{
		if (CURRENT_OFFER == OFFERS.FACEBOOK_INVITE)
		{
			PlayerPrefs.SetInt(BonusCurrency.FB_INVITED, 1);
			BonusCurrency.Instance.ShowCelebration(25);
		}
	}
}
