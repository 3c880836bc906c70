/*
 * Runs the bonus-currency reward panel. Start dims the social buttons that are already done. It
 * then shows a free-claim button when the daily offer is due or the first bonus is unclaimed,
 * otherwise a watch-ad button if a video is available. ShowCelebration pays out through
 * PurchaseAnim or IStore and swaps in a success button. Progress lives in PlayerPrefs as 1/0 flags
 * plus a timestamp string for the daily offer. The static Instance and isNeedToShow are shared
 * with other scripts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class BonusCurrency : MonoBehaviour
{
    /// <summary>
    /// Only the first Awake sets this; later copies leave it pointing at the first.
    /// </summary>
    public static BonusCurrency Instance;
    /// <summary>
    /// Start reads this to choose between showing and hiding the incentive buttons, and
    /// ShowCelebration clears it after a payout.
    /// </summary>
    public static bool isNeedToShow;
    public GameObject watchAdButton;
    public GameObject successButton, successButton80;
    public GameObject freeButton, likeButton, shareButton;
    public GameObject characterUnlockSuccess, unlockCharacterButton;
    public Image characterImage;
    public ParticleSystem characterUnclockSuccesParticle, successParticle, successParticle80;
    public GameObject language, music;
    public Transform fbOption, settingsOption;

    /// <summary>
    /// PlayerPrefs keys: the social ones hold 1 when done, and DAILY_OFFER_TIME holds the
    /// underscore-separated text that SaveCurrentTime writes.
    /// </summary>
    public const string FB_LIKED = "FB_LIKED", FB_INVITED = "FB_INVITED", FB_SHARED = "FB_SHARED", DAILY_OFFER_TIME = "DAILY_OFFER_TIME";

    bool isOpenedFBOptions, isOpenedSettingsOptions;

    void Awake()
    { 
        if(Instance == null)
            Instance = this;    
    }

    void Start()
    {
        // Both axes pulse with the same 0.8 s period, but X starts after a random 0.3–0.8 s delay,
        // so the two axes stay out of phase.
        LeanTween.scaleY(characterImage.gameObject, 1.1f, 0.8f).setLoopPingPong();
        LeanTween.scaleX(characterImage.gameObject, 1.1f, 0.8f).setDelay(UnityEngine.Random.Range(0.3f, 0.8f)).setLoopPingPong();
        CheckFBStatus();
        if(isNeedToShow)
            ShowIncentiveIcons();
        else
            HideIncentiveIcons();
    }

	public void ShowFreeIcon()
    {
        freeButton.SetActive(true);
        watchAdButton.SetActive(false);
        successButton.SetActive(false);
        successButton80.SetActive(false);   
    }

    /// <summary>
    /// Order matters. On its very first call CheckToShowDailyOffer only stores the time and returns
    /// false, so a new player falls through to the first-time bonus. If no case applies, the
    /// buttons keep their previous state.
    /// </summary>
    public void ShowIncentiveIcons()
    {
        if(CheckToShowDailyOffer())
        {
            ShowFreeIcon();
            return;
        }
        else if(IsBonusFirstTime())
        {
            ShowFreeIcon();
            return;
        }
        else if(AdService.IsVideoAvailable() )
        {
            watchAdButton.SetActive(true);
            successButton.SetActive(false);
            freeButton.SetActive(false);
            successButton80.SetActive(false);
        }
    }

    public void HideIncentiveIcons()
    {
        successButton.SetActive(false);
        watchAdButton.SetActive(false);
        freeButton.SetActive(false);
        successButton80.SetActive(false);
    }

    public void ShowCelebration()
    {
        // The first payout is 80 and sets the flag to 1, so every later call pays 25 with the
        // normal success button.
        if(IsBonusFirstTime())
        {
            PlayerPrefs.SetInt("IsBonusFirstTime", 1);
            successButton80.SetActive(true);
            successButton.SetActive(false);
            // Stop before Play restarts the burst even if it is still playing.
            successParticle80.Stop();
            successParticle80.Play();
            PurchaseAnim.Instance.GiveCurrency(80);
        }
        else
        {
            PurchaseAnim.Instance.GiveCurrency(25);
            successButton.SetActive(true);
            successButton80.SetActive(false);
        }
        watchAdButton.SetActive(false);
        freeButton.SetActive(false);
        successParticle.Stop();
        successParticle.Play();
        SoundManager.Instance.PlaySound(SoundManager.Instance.bonusPoint);
        isNeedToShow = false;
    }

    /// <summary>
    /// Credits a caller-chosen amount straight through IStore under "vc" rather than PurchaseAnim.
    /// It always uses the normal success button and leaves the first-time flag untouched.
    /// </summary>
    public void ShowCelebration(int amount)
    { 
        IStore.Give("vc", amount);
        successButton.SetActive(true);
        successButton80.SetActive(false);
        watchAdButton.SetActive(false);
        freeButton.SetActive(false);
        successParticle.Stop();
        successParticle.Play();
        SoundManager.Instance.PlaySound(SoundManager.Instance.bonusPoint);
        isNeedToShow = false;
    }

    /// <summary>
    /// Writes the 1 or 0 that IsAlreadyDone compares against.
    /// </summary>
    public void SetStatus(bool done, string key)
    { 
        PlayerPrefs.SetInt(key, (done) ? 1 : 0);
    }

    public void CheckFBStatus()
    {
        if(IsAlreadyDone(FB_LIKED))
            DisableButton(likeButton);
        if(IsAlreadyDone(FB_INVITED))
        {
        }
        if(IsAlreadyDone(FB_SHARED))
            DisableButton(shareButton);
    }

    /// <summary>
    /// A missing key reads as 0, so anything never set counts as not done.
    /// </summary>
    public static bool IsAlreadyDone(string key)
    { 
        return (PlayerPrefs.GetInt(key) == 1) ? true : false;
    }

    /// <summary>
    /// Passes the color of the child named Image, plus 100, to Colors.Alpha. A null button or
    /// missing child is skipped.
    /// </summary>
    void DisableButton(GameObject button)
    {
        if(button)
        {
            Transform f = button.transform.Find("Image");
            if(f)
                f.gameObject.GetComponent<Image>().color = Colors.Alpha(button.transform.Find("Image").gameObject.GetComponent<Image>().color, 100);
        }
    }

    /// <summary>
    /// The flag is cleared before the 1 s slide to x = -400, so a toggle during the slide already
    /// sees the panel as closed.
    /// </summary>
    public IEnumerator HideFBOption()
    {
        if(isOpenedFBOptions)
        {
            isOpenedFBOptions = false;
            yield return StartCoroutine(Action2.MoveTo(fbOption.gameObject, new Vector3(-400, fbOption.localPosition.y, fbOption.localPosition.z), 1f));
        }
    }

    /// <summary>
    /// Only flips the flag and, when opening, activates the like and share buttons; nothing moves.
    /// </summary>
    public IEnumerator ToggleFBOption()
    {
        if(!isOpenedFBOptions)
        {
            isOpenedFBOptions = true;
            likeButton.SetActive(true);
            shareButton.SetActive(true);
        }
        else
        {
            isOpenedFBOptions = false;
        }
        yield return null;
    }

    /// <summary>
    /// Unlike HideFBOption, this clears the flag only after the slide to x = 200 finishes.
    /// </summary>
    public IEnumerator HideSettingsOption()
    {
        if(isOpenedSettingsOptions)
        {
            yield return StartCoroutine(Action2.MoveTo(settingsOption.gameObject, new Vector3(200, settingsOption.localPosition.y, settingsOption.localPosition.z), 1f));
            isOpenedSettingsOptions = false;
        }
    }

    /// <summary>
    /// Starts HideFBOption without waiting, so both panels can animate at once. Opening slides to x
    /// = 0 in 0.6 s and returns at once; closing waits out a 1 s slide back to x = 200.
    /// </summary>
    public IEnumerator ToggleSettingsOption()
    {
        StartCoroutine(HideFBOption());
        if(!isOpenedSettingsOptions)
        {
            isOpenedSettingsOptions = true;
            music.SetActive(true);
            language.SetActive(true);
            StartCoroutine(Action2.MoveTo(settingsOption.gameObject, new Vector3(0, settingsOption.localPosition.y, settingsOption.localPosition.z), 0.6f));
        }
        else
        {
            isOpenedSettingsOptions = false;
            yield return StartCoroutine(Action2.MoveTo(settingsOption.gameObject, new Vector3(200, settingsOption.localPosition.y, settingsOption.localPosition.z), 1f));
        }
    }

    /// <summary>
    /// True once at least 6 hours have passed since the stored time: 6.0 h gives true, 5 h 59 min
    /// (about 5.98) gives false. With nothing stored it saves now and returns false. On a true
    /// result this method does not refresh the stored time.
    /// </summary>
    public static bool CheckToShowDailyOffer()
    {
        string time = PlayerPrefs.GetString(DAILY_OFFER_TIME);
        if(time == string.Empty)
            SaveCurrentTime(DAILY_OFFER_TIME); //for first time 
        else
        {
            DateTime loggedInTime = GetTime(time);
            DateTime currentTime = DateTime.Now;

            if((currentTime - loggedInTime).TotalHours >= 6)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Expects the six '_'-separated integers SaveCurrentTime writes: year, month, day, hour,
    /// minute, second. Fewer parts or non-numeric text throws.
    /// </summary>
    static DateTime GetTime(string timeString)
    {
        string[] components = timeString.Split('_');
        return new DateTime(int.Parse(components[0]), int.Parse(components[1]), int.Parse(components[2]), int.Parse(components[3]), int.Parse(components[4]), int.Parse(components[5]));
    }

    public static void SaveCurrentTime(string key)
    { 
        // Local time, fields unpadded and joined by '_', in the layout GetTime parses.
        string currentTime = System.DateTime.Now.Year + "_" + System.DateTime.Now.Month + "_" + System.DateTime.Now.Day + "_" + System.DateTime.Now.Hour + "_" + System.DateTime.Now.Minute + "_" + System.DateTime.Now.Second;
        PlayerPrefs.SetString(key, currentTime);
    }

    /// <summary>
    /// Expects a GameObject with PlayerInfo. It grants one of the item named after the GameObject,
    /// spends 25, and stores the item's index under keyClockSelect for any type. Only CHARACTER
    /// items also become CURRENT_CHAR and refresh the live player.
    /// </summary>
    public void UnlockCharacter(GameObject character)
    {
        unlockCharacterButton.SetActive(false);
        characterUnlockSuccess.SetActive(true);
        characterUnclockSuccesParticle.Stop();
        characterUnclockSuccesParticle.Play();
        characterImage.sprite = character.GetComponent<PlayerInfo>().itemImage.GetComponent<Image>().sprite;
        IStore.Give(character.name, 1);
        PurchaseAnim.Instance.TakeCurrency(25);
        SoundManager.Instance.PlaySound(SoundManager.Instance.bonusPoint);
        GlobalData.lastUnlockedPlayerInfo = character.GetComponent<PlayerInfo>();

        PlayerPrefs.SetInt("keyClockSelect", character.GetComponent<PlayerInfo>().index);

        if(character.GetComponent<PlayerInfo>().myType == PlayerInfo.PType.CHARACTER)
        { 
            PlayerPrefs.SetInt("CURRENT_CHAR", character.GetComponent<PlayerInfo>().index);
            Player.instance.ChangeChar();
        }
    }

    /// <summary>
    /// True until ShowCelebration sets the key to 1; an unset key reads 0.
    /// </summary>
    public static bool IsBonusFirstTime()
    { 
        if(PlayerPrefs.GetInt("IsBonusFirstTime") == 0)
            return true;
        return false;
    }
}
