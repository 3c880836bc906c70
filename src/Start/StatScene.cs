/*
 * The start: the Stat scene. StatPage fills its five values from the stat_* prefs (best score,
 * games played, total score, average, time spent); Back returns home.
 */
using UnityEngine;
using static SceneKit;

public static class StatScene
{
    public static void Build()
    {
        GameObject canvas = MenuKit.Common(out Buttons buttons);
        GameObject page = Ui("StatPage", canvas);
        StatPage s = page.AddComponent<StatPage>();
        Label("StatTitle", page, "Stats");
        s.UIBestScore = Row(page, "BestScore", "Best score");
        s.UIGamePlayed = Row(page, "GamesPlayed", "Games played");
        s.UITotalScore = Row(page, "TotalScore", "Total score");
        s.UIAvg = Row(page, "Average", "Average");
        s.UITimeSpent = Row(page, "TimeSpent", "Time spent");
        MenuKit.Back(canvas, buttons);
    }

    static UnityEngine.UI.Text Row(GameObject page, string name, string caption)
    {
        GameObject row = Ui(name + "Row", page);
        Label(name + "Caption", row, caption);
        return Label(name, row);
    }
}
