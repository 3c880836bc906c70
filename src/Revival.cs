/*
 * Drains a fill image from full to empty over five seconds while enabled, closes the pop-up
 * through Notification once it passes zero, and refills on disable.
 */
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
public class Revival : MonoBehaviour
{
    private bool isOpened;

    public Image full;

    private float fillAmount = 1f;

	void OnEnable()
	{
	    isOpened = true;
	}

    void Update()
    {
        if (isOpened)
        {
            fillAmount -= Time.deltaTime/5f;
        }

        full.fillAmount = fillAmount;

        if (fillAmount < 0 && isOpened)
        {
            isOpened = false;
            Notification.Notify.ClosePopUp();
        }

    }

    void OnDisable()
    {
        isOpened = false;
        full.fillAmount = 1f;
        fillAmount = 1f;
    }
}
