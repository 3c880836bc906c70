/*
 * Decides from stored play counts when to offer the rate popup and opens it through
 * Notification.Notify with TYPE.RATE; Notification.Submit stores REVIEW_KEY, which stops further
 * offers.
 */
using UnityEngine;

public class RateApp : MonoBehaviour
{
    public const string REVIEW_KEY = "reviewKey"; //key set if review already submitted.
    public static bool isNeedToShow = false;
    public static int rateInterval = 30; // rate interval after individual play

    public static bool CheckForReviewApp()
    {
        if (PlayerPrefs.GetInt(REVIEW_KEY) == 0)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key. The threshold is (RateCount + 1) ×
            // 30: with RateCount 2, the popup shows at 90 games played and RateCount becomes 3,
            // which moves the next threshold to 120.
            int matchCount = PlayerPrefs.GetInt("RateCount") * rateInterval;
            matchCount += rateInterval;
            if (PlayerPrefs.GetInt("stat_GamePlayed") >= matchCount)
            {
                PlayerPrefs.SetInt("RateCount", PlayerPrefs.GetInt("RateCount") + 1);
                isNeedToShow = true;
                ShowReview();
                return true;
            }
        }
        return false;
    }

    public static void ShowReview()
    {
        Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.rate)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.enjoying_the_game)), Notification.TYPE.RATE);
    }
}
