/*
 * Animates changes to the "vc" currency balance. GiveCurrency and TakeCurrency choose a pair of
 * balance labels from the active scene's name and start a coroutine on the shared Instance. That
 * coroutine changes the store balance at once. It then hides the main label and counts the shadow
 * label up or down in steps, pausing Wait.SP_04 between steps, before showing the main label
 * again. Give and Take instead apply the change to the store itself in the same steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PurchaseAnim : MonoBehaviour 
{
	public static PurchaseAnim Instance;

	/// <summary>
	/// Only the first PurchaseAnim to wake sets Instance, and later copies never replace it.
	/// </summary>
	void Awake () 
	{
		if(Instance == null)
			Instance = this;
	}

	/// <summary>
	/// Coroutines always run on Instance, whichever copy receives the call. In an unlisted scene,
	/// null labels are passed, so the balance still changes but nothing is animated.
	/// </summary>
	public void GiveCurrency(int amount) 
	{
		if (SceneManager.GetActiveScene ().name == "Gameplay")
			Instance.StartCoroutine (GiveS (amount, ScoreHandler.Instance.star, ScoreHandler.Instance.starShadow));
		else if (SceneManager.GetActiveScene ().name == "Purchase") 
			Instance.StartCoroutine (GiveS (amount, PurchasePage.Instance.UIStarBalance, PurchasePage.Instance.UIStarShadow));
        else if (SceneManager.GetActiveScene().name == "IncentiveWheel") 
            Instance.StartCoroutine(GiveS(amount, IncentiveWheel.Instance.UIBalance, IncentiveWheel.Instance.UIBalanceShadow));
        else
            Instance.StartCoroutine(GiveS(amount, null, null));
    }

    public void TakeCurrency(int amount) 
	{
		if (SceneManager.GetActiveScene ().name == "Gameplay")
			Instance.StartCoroutine (TakeS (amount, ScoreHandler.Instance.star, ScoreHandler.Instance.starShadow));
		else if (SceneManager.GetActiveScene ().name == "Purchase") 
			Instance.StartCoroutine (TakeS (amount, PurchasePage.Instance.UIStarBalance, PurchasePage.Instance.UIStarShadow));
        else if (SceneManager.GetActiveScene().name == "IncentiveWheel") 
            Instance.StartCoroutine(TakeS(amount, IncentiveWheel.Instance.UIBalance, IncentiveWheel.Instance.UIBalanceShadow));
        else
            Instance.StartCoroutine(TakeS(amount, null, null));
    }

	IEnumerator GiveS(int amount, Text main, Text shadow) 
	{
        // The balance is read before Give so that the counter starts from the old value.
        int lastBalance = IStore.GetBalance("vc");
        IStore.Give("vc", amount);

        // The store has already been updated here, so a missing label skips only the animation.
        if (!main || !shadow)
			yield break;

        if (main) 
        {
            main.gameObject.SetActive(false);
        } 

        // The shadow label takes the main label's colour, so the swap keeps the same look.
        shadow.color = main.color;

        if (shadow) 
        {
            shadow.gameObject.SetActive(true);
        } 

        // The step is amount/25 with integer division, and never less than 1. For amount 110 the
        // step is 4, so the loop shows 27 steps (108) and leaves i at 112. For amount 10 it shows
        // ten steps of 1.
        int amountToGive = amount <= 25 ? 1 : amount / 25;

        int i;
        for(i = amountToGive; i <= amount; i += amountToGive) 
        {
            lastBalance += amountToGive;

            if (shadow) 
            {
                shadow.text = string.Empty + lastBalance;
            } 

            yield return Wait.SP_04;
        }

        if (main) 
        {
            main.gameObject.SetActive(true);
        } 

        if (shadow) 
        {
            shadow.gameObject.SetActive(false);
        } 

        // The remainder is amount - i + step. For 110 that is 110 - 112 + 4 = 2, so the last text
        // is the old balance + 110. When the steps divide amount exactly, i is amount + step and
        // the remainder is 0.
        if (i > amount && shadow) {
        	shadow.text = string.Empty + (lastBalance + (amount - i + amountToGive));
        }
    }

    IEnumerator TakeS(int amount, Text main, Text shadow) 
    {
        int lastBalance = IStore.GetBalance("vc");
        IStore.Take("vc", amount);

        if (!main || !shadow)
            yield break;

        // Stepping mirrors GiveS but counts down. For amount 60 the step is 2, giving 30 steps of
        // -2.
        int amountToGive = amount <= 25 ? 1 : amount / 25;

        shadow.color = main.color;

        if (main) 
        {
            main.gameObject.SetActive(false);
        } 

        if (shadow) 
        {
            shadow.gameObject.SetActive(true);
        } 

        int i;
        for (i = amountToGive; i <= amount; i += amountToGive) 
        {
            lastBalance -= amountToGive;

            if (shadow) 
            {
                shadow.text = string.Empty + lastBalance;
            } 

            yield return Wait.SP_04;
        }

        if (main) 
        {
            main.gameObject.SetActive(true);
        } 

        if (shadow) 
        {
            shadow.gameObject.SetActive(false);
        } 

        // This subtracts the same leftover that GiveS adds. For 110, the count shows 108 taken and
        // this line takes the final 2.
        if (i > amount && shadow) {
        	shadow.text = string.Empty + (lastBalance - (amount - i + amountToGive));
        }
    }

    /// <summary>
    /// The currency is paid into the store in steps, one per Wait.SP_04. For 110 that is 27 calls
    /// of 4, then one call of 2.
    /// </summary>
    IEnumerator Give(int amount) 
	{
		int amountToGive = amount <= 25 ? 1 : amount / 25;

		int i;
		for(i = amountToGive; i <= amount; i += amountToGive) {
			IStore.Give ("vc", amountToGive);
			yield return Wait.SP_04;
		}

		if(i > amount)
			IStore.Give ("vc", amount - i + amountToGive);
	}

	/// <summary>
	/// This mirrors Give, removing the amount from the store in the same steps and then the
	/// leftover.
	/// </summary>
	IEnumerator Take(int amount) 
	{
		int amountToGive = amount <= 25 ? 1 : amount / 25;

		int i;
		for(i = amountToGive; i <= amount; i += amountToGive) {
			IStore.Take ("vc", amountToGive);
			yield return Wait.SP_04;
		}

		if(i > amount)
			IStore.Take ("vc", amount - i + amountToGive);
	}
}
