/*
 * Shows the current score, best score and vc balance, and saves a new best in PlayerPrefs under
 * HighScore. Outside revival, Start copies ScoreManager.lastScore into ScoreManager.score and
 * checks for a new best. After a played game, the first branch shows live values. Otherwise, saved
 * values are shown and the celebration objects hidden. Update hides them again once
 * Manager.gameStarted is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
public class ScoreHandler : MonoBehaviour
{
    public static ScoreHandler Instance;

    public Text score;
    public Text highScore;
    public Text star;
    public Text starShadow;
    public GameObject highScoreParty;
    public GameObject bestScoreBadge;

    private Vector3 initScale;

    private void Awake()
    {
        // Each new instance replaces Instance, so the most recently awakened handler wins.
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        if (!Manager.IS_IN_REVIVAL)
        {
            ScoreManager.score = ScoreManager.lastScore;
            SetHighScore();
        }
        initScale = transform.localScale;

        if (GlobalData.GamePassed > 0 && !GlobalData.isInTutorial && !Manager.IS_IN_REVIVAL)
        {
            score.gameObject.SetActive(true);
            highScore.gameObject.SetActive(true);

            if (score != null)
            {
                score.text = ScoreManager.score.ToString();
            }

            star.text = string.Empty + IStore.GetBalance("vc");

            if (highScore != null)
            {
                highScore.text = PlayerPrefs.GetInt("HighScore").ToString();
            }

            if (Manager.Instance.isGameOver && highScoreParty != null)
            {
                SetHighScore();
            }
        }
        else
        {
            // The score texts show only once a saved best above zero exists; the badge and party
            // objects are hidden either way.
            if (PlayerPrefs.GetInt("HighScore") > 0)
            {
                score.gameObject.SetActive(true);
                highScore.gameObject.SetActive(true);
            }
            highScore.text = PlayerPrefs.GetInt("HighScore").ToString();
            score.text = ScoreManager.GetLastScore().ToString();
            bestScoreBadge.SetActive(false);
            highScoreParty.SetActive(false);
        }
    }

    /// <summary>
    /// Paired with the removals in OnDisable, so handlers are never attached twice across enable
    /// cycles.
    /// </summary>
    private void OnEnable()
    {
        Manager.scoreIncreased += ScoreIncreased;
        Manager.rubyScoreIncreased += RubyScoreIncreased;
        Buttons.fbButtonPressed += FbButtonPressed;
    }

    private void OnDisable()
    {
        Manager.scoreIncreased -= ScoreIncreased;
        Manager.rubyScoreIncreased -= RubyScoreIncreased;
        Buttons.fbButtonPressed -= FbButtonPressed;
    }

    void FbButtonPressed()
    {
        if (bestScoreBadge)
        {
            bestScoreBadge.SetActive(false);
        }
    }



    private void RubyScoreIncreased()
    {
    }

    /// <summary>
    /// Scales up by offset, waits for that zoom, then starts the zoom back to initScale; each step
    /// lasts delay seconds.
    /// </summary>
    private IEnumerator PingPongAnimation(GameObject go, float offset = 0.2F, float delay = 0.1f)
    {
        yield return
            StartCoroutine(Action2.ZoomTo(go, new Vector3(initScale.x + offset, initScale.y + offset, 1),
                delay));
        StartCoroutine(Action2.ZoomTo(go, new Vector3(initScale.x, initScale.y, 1), delay));
    }

    void ScoreIncreased()
    {
    }

    private void Update()
    {
        if (Manager.gameStarted)
        {
            bestScoreBadge.SetActive(false);
            highScoreParty.SetActive(false);
        }
    }

    public void SetHighScore()
    {
        var high = PlayerPrefs.GetInt("HighScore");

        // Only a strictly higher score is saved. The party, badge and sound play only when
        // stat_GamePlayed exceeds 1, so the first game saves quietly. Example: best 12, score 15
        // and 3 games played trigger the celebration and save 15.
        if (high < ScoreManager.score)
        {
            if (PlayerPrefs.GetInt("stat_GamePlayed") > 1)
            {
                highScoreParty.SetActive(true);
                bestScoreBadge.SetActive(true);
                SoundManager.Instance.PlaySound(SoundManager.Instance.highScore);
            }

            PlayerPrefs.SetInt("HighScore", ScoreManager.score);
        }
    }
}
