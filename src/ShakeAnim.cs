/*
 * Shakes this object whenever PlayerInfo.onNotEnoughMoney fires, subscribing only while enabled.
 * It plays the Animation directly, or first scales up with LeanTween when isScale is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShakeAnim : MonoBehaviour 
{
	Animation anim;
	public bool isScale = false;

	void Start ()
	{
		anim = GetComponent<Animation> ();
	}

	void OnEnable() 
	{
		PlayerInfo.onNotEnoughMoney += NotEnoughMoney;
	}

	void OnDisable() 
	{
		PlayerInfo.onNotEnoughMoney -= NotEnoughMoney;
	}

	void NotEnoughMoney() 
	{
        SoundManager.Instance.PlaySound(SoundManager.Instance.notEnoughCurrency);

        // The sound plays on every event, even when a shake already running causes an early
        // return.
        if (anim.isPlaying)
			return;

		if(isScale) 
		{
			StartCoroutine (PlayAnim ());
		} 
		else 
		{
			anim.Play ();
		}
	}

	/// <summary>
	/// Grows to 1.7 over 0.1s, plays the animation, and after 0.7s shrinks back to 1 and puts local
	/// position back at zero.
	/// </summary>
	IEnumerator PlayAnim() 
	{
		LeanTween.scale (gameObject, new Vector3 (1.7f, 1.7f, 1f), 0.1f);
		yield return new WaitForSeconds (0.1f);
		anim.Play ();
		yield return new WaitForSeconds (0.7f);
		LeanTween.scale (gameObject, new Vector3 (1f, 1f, 1f), 0.1f);
		transform.localPosition = Vector3.zero;
		yield return null;
	}

	void ResetScale() 
	{
	}
}
