/*
 * Holds game-wide state in static fields that outlive scene loads, along with string constants and
 * checks for the ad-removal purchase. Once that product is owned, CheckToRemoveAd hides the banner
 * and the purchase page's remove-ads button.
 */
using UnityEngine;

public class GlobalData : MonoBehaviour
{
    public static int highScore;
    public static int scoreTop, scoreBottom;

    public static bool isInGamePlay;
    public static bool isInPause;
    public static bool isGameOver;
    public static bool isInTutorial;
    public static bool tutoButtonPressed;
    public static bool backFromTutorial;
    public static bool playFromPurchase;

    public static string Out_Camera_Collider_Tag = "Main Camera";
    public const string LVL_LEVEL = "Level";
    public const string LVL_PAUSE = "Pause";
    public const string LVL_GAME = "Gameplay";
    public const string LVL_SHOP = "Purchase";
    public const string LVL_FW = "IncentiveWheel";
    public const string LVL_GAMEOVER = "Gameover";
    public const string LVL_FACEBOOK = "Gameplay-1";
    public const string First_Tutorial = "FirstTutorial";
    public static bool hasGameStarted = true;
    public static bool isInHouseAd;

    public static int GamePassed = 0, RevivalCounter = 0;
    /// <summary>
    /// Unlike the LVL_ constants, this is a settable field; it starts with the same value as
    /// LVL_GAME.
    /// </summary>
    public static string LVL_MENU = "Gameplay";

    public static bool newUpdatePending;

    public static PlayerInfo lastUnlockedPlayerInfo = null;

    public static bool IsAdRemoved()
    {
        // Both checks use the same ".removead" product id, so they always agree.
        return IStore.IsPurchased(".removead");
    }

    public static void CheckToRemoveAd()
    {
        if (IStore.IsPurchased(".removead"))
        {
            AdService.HideBannerAd();
            // The purchase page may not exist in the current scene, so the button is hidden only
            // when it does.
            if (PurchasePage.Instance != null)
            {
                PurchasePage.Instance.removeADButton.SetActive(false);
            }
        }
    }
}
