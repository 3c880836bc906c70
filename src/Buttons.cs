/*
 * Menu and in-game button handlers that hand each press to a shared singleton (Manager,
 * Navigation, IStore, SocialService, SoundManager, AdService) or load a scene by name. Play,
 * Tutorial and DoRevival all set static flags on GlobalData or Manager first and then call
 * Manager.Instance.DoPlay followed by PlayButtonPressed, so the flags are in place before play
 * begins. The PlayerPrefs key "FirstTimeTutorial" decides whether Play starts the tutorial, and
 * okay and PlayFromShop set it to 1. When PurchasePage.fromPurchase is set, Play runs
 * automatically one frame after Start.
 */
using static Notification;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Buttons : MonoBehaviour {
    public delegate void FbButtonPressed();

    public static event FbButtonPressed fbButtonPressed;
    /// <summary>
    /// Assigned in Awake without a check, so the last Buttons to wake replaces any earlier one.
    /// </summary>
    public static Buttons Instance;

    public GameObject adButton;
    private static System.Action<bool> handlePurchaseHistory = null;
    private static System.Action<bool> OnCoinPuchaseResult = null;

    private void Awake() {
        Instance = this;
    }

    private void Start() {

        if(PurchasePage.fromPurchase) {
        }
        StartCoroutine(Init());
    }

    /// <summary>
    /// Waiting until the end of the first frame lets every other object's Start run before Play
    /// touches Manager.Instance. Clearing the flag afterwards stops the next scene load from
    /// replaying.
    /// </summary>
    IEnumerator Init() {
        yield return new WaitForEndOfFrame();
        if (PurchasePage.fromPurchase) {
            Play();
            PurchasePage.fromPurchase = false;
        }
    }

    public void Achievement() {
        SocialService.ShowAchievement();
    }

    /// <summary>
    /// Invokes every handler subscribed to fbButtonPressed.
    /// </summary>
    public static void FbButtonPressedEvent() {
        if(fbButtonPressed != null)
            fbButtonPressed();
    }

    public void Back() {
        Navigation.Instance.LoadLevel("Gameplay");
    }

    public void Free1000Gift() {
        PurchaseAnim.Instance.GiveCurrency(1000);
    }

    /// <summary>
    /// After wiping all PlayerPrefs, this takes back the whole "vc" balance as GetBalance reports
    /// it. For example, a balance of 250 leads to Take("vc", 250).
    /// </summary>
    public void ClearData() {
        PlayerPrefs.DeleteAll();
        IStore.Take("vc", IStore.GetBalance("vc"));
    }

    public void PlayCharUnlockSound() {
        SoundManager.Instance.PlaySound(SoundManager.Instance.charUnlock);

    }

    public void FaceBookOptions() {
        StartCoroutine(BonusCurrency.Instance.ToggleFBOption());
    }

    public void FBLoginClick() {
    }

    public void SettingsOptions() {
        StartCoroutine(BonusCurrency.Instance.ToggleSettingsOption());
    }

    public void FreeOffer() {

        // Grants the bonus first and then stores the current time under "DAILY_OFFER_TIME" through
        // BonusCurrency.
        Manager.Instance.DoIncentiveBonus();
        BonusCurrency.SaveCurrentTime("DAILY_OFFER_TIME");
    }

    public void InviteOnFB() {
        SocialService.InviteOnFacebook((bool success) => {
            if (success == true) {
                IncentiveService.Instance.CURRENT_OFFER = IncentiveService.OFFERS.FACEBOOK_INVITE;
                IncentiveService.Instance.DoCelebration();
            }
        });

        // Closes the popup at once and does not wait for the invite callback. The celebration runs
        // only if that callback reports success.
        Notify.ClosePopUp();
    }


    public void LeaderBoard() {
        SocialService.ShowLeaderBoard();
    }

    public void UnlockRandomCharacter() {
        PlayerPurchaseManager.Instance.UnlockRandomCharacter();
    }

    public void ShowOldLB() {
    }

    public void ShowTestLB() {
    }

    public void Play() {

        // Cleared on every play, so DoRevival does nothing until something sets isPeriodicRevival
        // again.
        Manager.isPeriodicRevival = false;
        // PlayerPrefs.GetInt returns 0 when the key is missing, so a fresh install takes the
        // tutorial branch. Only the normal branch clears Manager.inHome.
        if (PlayerPrefs.GetInt("FirstTimeTutorial") == 0) {
            GlobalData.isInTutorial = true;
            GlobalData.tutoButtonPressed = true;
            Manager.Instance.DoPlay();
            Manager.Instance.PlayButtonPressed();
        }
        else {
            GlobalData.isInTutorial = false;
            GlobalData.tutoButtonPressed = false;
            Manager.inHome = false;
            Manager.Instance.DoPlay();
            Manager.Instance.PlayButtonPressed();
        }
    }

    public void PlayFromShop() {
        // Marks the tutorial as done so the next Play skips it.
        PlayerPrefs.SetInt("FirstTimeTutorial", 1);
        Navigation.Instance.LoadLevel("Gameplay");
    }

    public void Level() {
        Navigation.Instance.LoadLevel("Level");
    }

    public void Retry() {
        // Retry goes through Play, so the tutorial check applies here too.
        Play();
    }

    public void Home() {
        // Set before the scene load so the reloaded Gameplay scene can read it.
        Manager.inHome = true;
        Navigation.Instance.LoadLevel("Gameplay");
    }

    public void EnableCheatMode(Toggle toggle) {
    }

    public void DoRevival() {
        // Acts only while Manager.isPeriodicRevival is true, and Play resets that flag to false.
        if (Manager.isPeriodicRevival) {
            Manager.showPeriodicRevival = true;
            Manager.isToShowRevivalOffer = true;
            Manager.Instance.DoPlay();
            Manager.Instance.PlayButtonPressed();

        }

    }

    public void PlaySound() {
        // The null check lets this run in scenes that have no SoundManager.
        if (SoundManager.Instance) {
            SoundManager.Instance.PlaySound(SoundManager.Instance.buttonSound);
        }

    }

    public void BuyStar() {
        IStore.Buy(".1000stars");
    }

    public void Purchase() {
        Navigation.Instance.LoadLevel("Purchase");
    }

    public void Rate() {
        // Stores "reviewKey" as 1 before opening the store page.
        PlayerPrefs.SetInt("reviewKey", 1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.thecyravan.swing");
    }

    public void PauseGame() {
        // SendMessage finds DoPause by name on the Manager's GameObject, so renaming that method
        // breaks pausing silently.
        Manager.Instance.SendMessage("DoPause");
    }

    public void StatPressed() {
        Navigation.Instance.LoadLevel("Stat");
    }

    public void Share() {
        ListButton.Instance.ValueChange();
        // The panel toggle starts a 0.7 s slide, and the permission request follows 0.35 s later.
        // CallIt is invoked by its name as a string.
        Invoke("CallIt", 0.35f);
    }

    void CallIt() {
        Permission.Instance.AskWritePermission();
    }

    public void ScoreShare() {
        SocialService.ShareScoreOnFB((bool success) => {
            if (success == true) {
            }
        });
    }

    public void ShareScoreOnFB() {
        Notify.ClosePopUp();
    }

    public void HasVideoAd() {
        // The ad button is shown exactly while a video is available.
        if (AdService.IsVideoAvailable()) {
            adButton.SetActive(true);
        }
        else {
            adButton.SetActive(false);
        }
    }

    public void ShowVideoAd() {
    }

    public void Tutorial() {
        GlobalData.isInTutorial = true;
        GlobalData.tutoButtonPressed = true;

        Manager.Instance.DoPlay();
        Manager.Instance.PlayButtonPressed();
    }

    public void okay() {

        // Leaves the tutorial, marks it done if it was still 0, and reloads Gameplay.
        GlobalData.isInTutorial = false;
        GlobalData.tutoButtonPressed = false;
        if (PlayerPrefs.GetInt("FirstTimeTutorial") == 0) {
            PlayerPrefs.SetInt("FirstTimeTutorial", 1);
        }
        Navigation.Instance.LoadLevel("Gameplay");
    }

    public void Resume() {
    }

    public void ExitTutorial() {
        GlobalData.isInTutorial = false;
        GlobalData.isInGamePlay = false;
        Manager.gameStarted = false;
        Navigation.Instance.LoadLevel("Gameplay");
    }

    public void ToggleSound() {

        // The button sound plays only when the toggle turns sound on, so switching it off stays
        // silent.
        SoundManager.Instance.ToggleSound((bool isSoundOn) => {
            if (isSoundOn) {
                PlaySound();
            }
        });
    }

    public void Language() {
        Navigation.Instance.LoadLevel("Language");
    }

    public void Like() {
        Application.OpenURL("https://www.facebook.com/TheCyravan");
    }

    /// <summary>
    /// Uses JNI to fetch the current activity's PackageManager and walks the list of installed
    /// packages, comparing each packageName ordinally with package. It returns true on the first
    /// match and false if none match. This only works on Android.
    /// </summary>
    private bool checkPackageAppIsPresent(string package) {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject installedPackages = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);

        int packageCount = installedPackages.Call<int>("size");
        for (int i = 0; i < packageCount; i++) {
            AndroidJavaObject packageInfo = installedPackages.Call<AndroidJavaObject>("get", i);
            string tempPackageName = packageInfo.Get<string>("packageName");
            if (tempPackageName.CompareTo(package) == 0) {
                return true;
            }
        }
        return false;
    }

    public void More() {
        CrossPromotion.ShowMoreGames();
    }

    public void GoFortuneWheel() {
        Navigation.Instance.LoadLevel("IncentiveWheel");
    }

    public void RemoveAD() {
        IStore.Buy(".removead");
    }

    public void RestorePurchase() {
        IStore.Restore();
    }

    public void WatchAd() {
    }
}
