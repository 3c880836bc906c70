/*
 * Shows a popup once per app version. Start hides everything; if the version-keyed flag is unset,
 * it sets the flag, raises GlobalData.newUpdatePending and opens the popup. Opening and closing
 * chain coroutines that lerp scale and fade each frame and run a callback at the end. The closing
 * fade's callback grants freeCoins.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NewUpdate : MonoBehaviour
{
    public static NewUpdate Instance;
    public static bool isNotificationPopUpOpen;

    [SerializeField]
    Text UITitle, UIMessage;
    [SerializeField]
    GameObject components, giftBox, background;
    [SerializeField]
    RectTransform componentRect;
    [SerializeField]
    Image blackLayerRend, lightRend;

    [SerializeField]
    int freeCoins;
    public Color invisibleColor = new Color(0f, 0f, 0f, 0f),
        visibleColor = new Color(1f, 1f, 1f, 1f);
    Vector3 zeroScale = Vector3.zero,
        oneScale = Vector3.one;

    void Awake()
    {
        // Keeps the first instance; later copies do not replace it.
        Instance = Instance == null ? this : Instance;
    }

    void Start()
    {
        DisableComponent();
        // The key includes Application.version, so each new version string shows the popup once;
        // an unset key reads 0.
        if(PlayerPrefs.GetInt("NEW_UPDATE" + Application.version) == 0)
        {
            PlayerPrefs.SetInt("NEW_UPDATE" + Application.version, 1);
            GlobalData.newUpdatePending = true;
            ShowNotification();
        }
    }

    void DisableComponent()
    {
        components.SetActive(false);
        giftBox.SetActive(false);
        componentRect.transform.localScale = Vector3.zero;
        background.SetActive(false);
        blackLayerRend.color = invisibleColor;
        // Only lightRend's alpha changes; its RGB is kept here and in DoingFade.
        lightRend.color = new Color(lightRend.color.r, lightRend.color.g, lightRend.color.b, invisibleColor.a);
    }

    public void ShowNotification()
    {
        components.SetActive(true);
        giftBox.SetActive(false);
        background.SetActive(true);
        giftBox.SetActive(true);
        OpenPopUpBox();
        isNotificationPopUpOpen = true;
    }

    public void HideNotification()
    {
        if (!isNotificationPopUpOpen) return; // already closing: the coins are given once
        ClosePopUpBox();
        GlobalData.newUpdatePending = false;
        isNotificationPopUpOpen = false;
    }

    void OpenPopUpBox()
    {
        // Scale overshoots 0 → 1.2 in 0.2 s, then settles 1.2 → 1 in 0.1 s. The 0.3 s fade runs
        // alongside, so both end together.
        DoPopUp(componentRect, zeroScale, oneScale * 1.2f, 0.2f
            , ()=>
            {
                DoPopUp(componentRect, oneScale * 1.2f, oneScale, 0.1f);
            });
        DoFade(invisibleColor, visibleColor, 0.3f, null);
    }

    void ClosePopUpBox()
    {
        // The reverse: 1 → 1.2 in 0.1 s, then 1.2 → 0 in 0.2 s, before deactivating the popup,
        // matching the 0.3 s fade.
        DoPopUp(componentRect, oneScale, oneScale * 1.2f, 0.1f
            , ()=>
            {
                DoPopUp(componentRect, oneScale * 1.2f, zeroScale, 0.2f
                    , ()=>
                    { 
                        components.SetActive(false);
                        giftBox.SetActive(false);
                    });
            });
        DoFade(visibleColor, invisibleColor, 0.3f
            , ()=>
            { 
                background.SetActive(false);
                // Coins come only after the fade ends, and only when freeCoins is positive.
                if(freeCoins > 0)
                    PurchaseAnim.Instance.GiveCurrency(freeCoins);
            });
    }

    void DoPopUp(RectTransform rect, Vector3 from, Vector3 to, float time, System.Action callback = null)
    {
        StartCoroutine(DoingPopUp(rect, from, to, time, callback));
    }

    IEnumerator DoingPopUp(RectTransform rect, Vector3 from, Vector3 to, float time, System.Action callback = null)
    {
        rect.transform.localScale = from;
        // t grows by each frame's delta, so the last loop frame usually stops short of 100%. The
        // assignment after the loop lands the exact end scale before the callback.
        for(float t = 0; t <= time; t += Time.deltaTime)
        {
            float percentage = t / time;
            rect.transform.localScale = Vector3.Lerp(from, to, percentage);
            yield return null;
        }
        rect.transform.localScale = to;
        if(callback != null)
            callback();
    }

    void DoFade(Color startColor, Color endColor, float time, System.Action callback = null)
    {
        StartCoroutine(DoingFade(startColor, endColor, time, callback));
    }

    IEnumerator DoingFade(Color startColor, Color endColor, float time, System.Action callback = null)
    {
        for(float t = 0; t <= time; t += Time.deltaTime)
        {
            float percentage = t / time;
            blackLayerRend.color = Color.Lerp(startColor, endColor, percentage);
            lightRend.color = new Color(lightRend.color.r, lightRend.color.g, lightRend.color.b, (Color.Lerp(startColor, endColor, percentage)).a);
            yield return null;
        }
        // Snaps to endColor, since the last loop frame may fall short of it.
        blackLayerRend.color = endColor;
        lightRend.color = new Color(lightRend.color.r, lightRend.color.g, lightRend.color.b, endColor.a);

        if(callback != null)
            callback();
    }
}
