/*
 * Keeps the run's score in a static field, so it outlives scene loads, and shows it along with the
 * "vc" balance on two text fields. Manager's two events, subscribed while enabled, drive
 * ScoreIncreased and RubyScoreIncreased; IncreaseScore is a second path that also raises score.
 * SaveHighScore stores the final run in PlayerPrefs and sends it to SocialService.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public static int score = 0;

    public static int highScore;
    public static int lastScore;

    private int percentProgress = 1;
    public static ScoreManager Instance;

    public Text UIGamePlayScore;

    public Text UIRubyScore;

    public static int starScore;
    private Vector3 initScale;
    public static bool isHighScore;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Start()
    {
        // Either revival flag keeps the previous score, so a revived run goes on counting from
        // where it stopped.
        if (!Manager.IS_IN_REVIVAL && !Manager.isPeriodicRevival)
            score = 0;
        if (UIRubyScore != null)
        {
            UIRubyScore.text = string.Empty + Stat.GetRubyScore();
        }
        if (UIGamePlayScore != null)
        {
            UIGamePlayScore.text = score.ToString();
        }

        // The tutorial hides both texts. Otherwise only the ruby text is switched on here, and the
        // score text keeps its scene state until EnableInGameMenu.
        if (GlobalData.isInTutorial)
        {
            UIRubyScore.gameObject.SetActive(false);
            UIGamePlayScore.gameObject.SetActive(false);
        }
        else
        {
            UIRubyScore.gameObject.SetActive(true);
        }
    }

    private void Later()
    {

    }

    public void EnableInGameMenu()
    {
        UIRubyScore.gameObject.SetActive(true);
        UIGamePlayScore.gameObject.SetActive(true);
        if (GlobalData.isInTutorial)
        {
        }
        else
        {
        }
        UIRubyScore.transform.parent.gameObject.SetActive(true);
    }

    private void StartOld()
    {
        SetHighScore();
    }

    private void OnEnable()
    {
        Manager.scoreIncreased += ScoreIncreased;
        Manager.rubyScoreIncreased += RubyScoreIncreased;
    }

    private void OnDisable()
    {
        Manager.scoreIncreased -= ScoreIncreased;
        Manager.rubyScoreIncreased -= RubyScoreIncreased;
    }

    private void RubyScoreIncreased()
    {
        if (GlobalData.isInTutorial)
        {
            return;
        }
        SoundManager.Instance.PlaySound(SoundManager.Instance.giveStar);
        // Each event gives one unit of "vc", then shows the whole balance rather than starScore.
        IStore.Give("vc", 1);
        starScore++;
        if (UIRubyScore != null)
        {
            UIRubyScore.text = string.Empty + IStore.GetBalance("vc");
        }
    }

    private IEnumerator PingPongAnimation(GameObject go, float offset = 0.2f, float delay = 0.1f)
    {
        yield return StartCoroutine(Action2.ZoomTo(go, new Vector3(1 + offset, 1 + offset, 1), delay));
        StartCoroutine(Action2.ZoomTo(go, new Vector3(1, 1, 1), delay));
    }

    private void DisablePercentage()
    {
    }

    public void ScoreIncreased()
    {
        score++;
        // The milestones are 25, 50 and 75 percent of the stored high score, with percentProgress
        // going from 1 to 4 and then stopping. Example: with a high score of 40, reaching a score
        // of 10 gives 0.25, and since 25 ≥ 25, percentProgress becomes 2 and the next milestone is
        // 20. A high score of 0 makes the float division infinite, which Clamp01 turns into 1.
        float clamped = Mathf.Clamp01((float)score / Stat.GetHighScore());
        if (clamped * 100f >= percentProgress * 25 && percentProgress < 4)
        {
            percentProgress++;

            // Cancelling and then invoking restarts the 2-second DisablePercentage timer, so only
            // the latest milestone's timer runs.
            CancelInvoke("DisablePercentage");
            Invoke("DisablePercentage", 2f);
        }

        if (UIGamePlayScore != null)
        {
            UIGamePlayScore.text = score.ToString();
        }
    }

    public void SetHighScore()
    {
        // Compares against the "HighScore" key, which is separate from the "key_hs" key used by
        // SaveHighScore and SyncScoreWithCloud.
        int localHighScore = PlayerPrefs.GetInt("HighScore");
        if (localHighScore < score)
        {
            PlayerPrefs.SetInt("HighScore", score);
        }
    }

    public void ShareScoreInFB()
    {
    }

    public void ScoreBasedAnalytics(int myScore)
    {
    }

    public void SaveHighScore()
    {
        if (GlobalData.isInTutorial)
        {
            return;
        }
        if (UIGamePlayScore != null)
        {
            UIGamePlayScore.text = score.ToString();
        }
        int local = PlayerPrefs.GetInt("key_hs");
        // The score goes to SocialService on every call, whether or not it beats the stored best;
        // this is the only place isHighScore is set, and only ever to true.
        SocialService.SetScore(score);

        ScoreBasedAnalytics(score);
        lastScore = score;
        if (score > local)
        {
            PlayerPrefs.SetInt("key_hs", score);
            local = score;
            isHighScore = true;
        }
    }

    public void SetScoreToGameOverUI()
    {
    }


    public void IncreaseScore()
    {
        StartCoroutine(IncreasingScore());
    }

    public void HideScore()
    {
        StartCoroutine(Action2.ZoomTo(UIGamePlayScore.gameObject, PV.VECTOR_0, 0.2f));
    }

    public void ResetScore()
    {
        UIGamePlayScore.text = 0.ToString("00");
        UIGamePlayScore.gameObject.transform.localScale = Vector3.zero;
    }

    public void SyncScoreWithCloud()
    {
        SocialService.SetScore(PlayerPrefs.GetInt("key_hs"));
    }

    public static void SaveLastScore()
    {
        PlayerPrefs.SetInt("lastScore", score);
    }

    public static int GetLastScore()
    {
        return PlayerPrefs.GetInt("lastScore");
    }

    public void GiveStar()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.giveStar);
        if (GlobalData.isInTutorial)
        {
        }
        else
        {
            IStore.Give("vc", 1);
        }
    }
    private IEnumerator IncreasingScore()
    {
        score++;
        // Adds to the same static score as ScoreIncreased but formats it with two digits, so 7
        // shows as "07", and skips the milestone check.
        UIGamePlayScore.text = score.ToString("00");
        SoundManager.Instance.PlaySound(SoundManager.Instance.scoreCollect);
        yield return PV.WAIT_FOR_P2;
    }
}
