/*
 * Keeps lifetime statistics in PlayerPrefs: games played, summed score, rubies collected and
 * seconds played, plus text helpers for the stats page. The first instance persists across scenes.
 * CountSeconds starts a per-second counter that Update advances until StopCountingSeconds, and
 * both skip while a tutorial runs.
 */
using UnityEngine;

public class Stat : MonoBehaviour
{
    public static Stat Instance;

    public const string TOTAL_SCORE = "stat_TotalScore";
    public const string GAME_PLAYED = "stat_GamePlayed";
    public const string TIME_SPENT = "stat_TimeSpent";

    public const string TOTAL_RUBY_COLLECTED = "stat_RubyCollected";
    private bool startCounting;
    private float timer;
    public bool countingSeconds;

    private void Awake()
    {
    
    }

    void Start ()
    {
        // A later instance is kept but stops its own counting, leaving the first as Instance.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        } else
        {
            StopCountingSeconds();
        }
    }

    public void GiveFreeRuby ()
    {
        // Only an empty balance triggers the gift, which sets the collected total to 2000 rather
        // than adding to it.
        if (IStore.GetBalance("vc") == 0)
        {
            PlayerPrefs.SetInt(TOTAL_RUBY_COLLECTED, 2000);
            IStore.Give("vc", 2000);
        }
        
    }
	
    public static void SetGamePlayCounts ()
    {
        int count = PlayerPrefs.GetInt(GAME_PLAYED);
        count++;
        PlayerPrefs.SetInt(GAME_PLAYED, count);
    }

    public static void SetScore ()
    {
        int total = PlayerPrefs.GetInt(TOTAL_SCORE);
        // Adds the current game's score to the running total, so calling it twice for one game
        // counts that score twice.
        PlayerPrefs.SetInt(TOTAL_SCORE, total + ScoreManager.score);
    }

    public static void SetRuby ()
    {
        int total = PlayerPrefs.GetInt(TOTAL_RUBY_COLLECTED);
        PlayerPrefs.SetInt(TOTAL_RUBY_COLLECTED, total + ScoreManager.starScore);
    }

    public static int GetRubyScore ()
    {
        return PlayerPrefs.GetInt(TOTAL_RUBY_COLLECTED);
    }

    private void Update()
    {
        if (!startCounting) return;
        if (GlobalData.isInTutorial) return;


        // Each full second adds one to the stored count, and the timer restarts from zero.
        timer += Time.deltaTime;
        if (timer >= 1)
        {
            int count = PlayerPrefs.GetInt(TIME_SPENT);
            count++;
            PlayerPrefs.SetInt(TIME_SPENT, count);
            timer = 0;
        }
    }

    public void CountSeconds ()
    {
        if (GlobalData.isInTutorial) return;
        startCounting = true;
        // Starting also counts one second at once, before Update adds any.
        int count = PlayerPrefs.GetInt(TIME_SPENT);
        count++;
        PlayerPrefs.SetInt(TIME_SPENT, count);
    }

    public void StopCountingSeconds ()
    {
        startCounting = false;
        CancelInvoke();
    }

    public static System.TimeSpan GetTotalTime ()
    {
        return System.TimeSpan.FromSeconds(PlayerPrefs.GetInt(TIME_SPENT));
    }

    public static string GetTotalGamePlayed ()
    {
        return PlayerPrefs.GetInt(GAME_PLAYED).ToString();
    }

    public static string GetBestScore ()
    {
        // The high score is read from a key outside the constants above.
        return PlayerPrefs.GetInt("key_hs").ToString();
    }

    public static int GetHighScore()
    {
        return PlayerPrefs.GetInt("key_hs");
    }

    public static string GetTotalScore ()
    {
        return PlayerPrefs.GetInt(TOTAL_SCORE).ToString();
    }

    public static string GetAVG ()
    {
        try
        {
            // Integer division: a total of 250 over 3 games gives 83. With no games played the
            // division throws and the text is 0.
            int avg = PlayerPrefs.GetInt(TOTAL_SCORE) / PlayerPrefs.GetInt(GAME_PLAYED);
            return avg.ToString();
        } catch (System.DivideByZeroException)
        {
            return 0 + string.Empty;
        }
    }

    public static string GetTimeSpent()
    {
        // For 3725 stored seconds this gives 1h 2m 5s, and for 125 it gives 2m 5s; under a minute
        // only seconds show.
        if (GetTotalTime().TotalHours >= 1)
        {
            return (int)GetTotalTime().TotalHours + "h " + GetTotalTime().Minutes + "m " + GetTotalTime().Seconds + "s";
        } else if (GetTotalTime().Minutes >= 1 && GetTotalTime().Hours < 1) {
            return GetTotalTime().Minutes + "m " + GetTotalTime().Seconds + "s";
        } else
        {
            return GetTotalTime().Seconds + "s";
        }
    }

    internal class Ins
    {
    }
}
